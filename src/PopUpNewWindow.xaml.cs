using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace ADP1047_Project
{
    public partial class PopUpNewWindow : System.Windows.Window
    {

        /// <summary>
        /// This is the window form of the device picker. AddDevices runs from the constructor, so
        /// the hardware scan finishes before the window is shown.
        /// </summary>
        public PopUpNewWindow()
        {
            InitializeComponent();

            AddDevices();
        }

        // Define the OKButtonClick event
        public static readonly RoutedEvent OKButtonClickEvent = EventManager.RegisterRoutedEvent("OKButtonClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PopUpNewWindow));

        // Expose the OKButtonClick event
        public event RoutedEventHandler OKButtonClick
        {
            add
            {
                AddHandler(OKButtonClickEvent, value);
            }
            remove
            {
                RemoveHandler(OKButtonClickEvent, value);
            }
        }

        /// <summary>
        /// This is wired to the window's KeyDown in XAML, so Enter pressed in any focused child
        /// finishes the dialog like the Finish button. ButtonOK_Click never reads the null sender
        /// and arguments.
        /// </summary>
        private void UserControl_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ButtonOK_Click(null, null);
            }
        }



        /// <summary>
        /// Rows 0 to 7 of Device_Address_Temp are scanned. Column 1 nonzero marks a found device,
        /// columns 2 to 9 are its addresses shown in hex (72 as " - 48h"), and column 10 is the
        /// selection flag, -1 for ticked and 0 for not.
        /// </summary>
        void AddDevices()
        {

            md_Aardvark_RALDAREN.Find_Devices();

            // List Devices
            var Loop_C = default(int);
            var Loop_R = default(int);
            int Loop_A;
            int Num_Dev = 0;


            for (Loop_C = 0; Loop_C <= 7; Loop_C++)
            {

                if (md_Declarations.Device_Address_Temp[Loop_C, 1] != 0)
                {
                    md_Declarations.IsConnected = true;


                    // Add CheckBox
                    var newCheckBox = new CheckBox();
                    // The name carries the row index, and ckbx_Changed reads it back from the text
                    // after "_a".
                    string controlName = "_a" + Loop_C.ToString();
                    newCheckBox.Name = controlName;
                    newCheckBox.Content = " " + md_Declarations.Device_Address_Temp[Loop_C, 1].ToString();
                    newCheckBox.Height = 80;
                    newCheckBox.Width = 100;
                    newCheckBox.Foreground = System.Windows.Media.Brushes.White;

                    for (Loop_A = 0; Loop_A <= (md_Declarations.No_of_Aardvark - 1); Loop_A++)
                    {

                        if (md_Declarations.Device_Address_Temp[Loop_C, 1] == md_Declarations.Device_Address[Loop_A, 1])
                        {
                            newCheckBox.IsChecked = true;
                            md_Declarations.Device_Address_Temp[Loop_C, 10] = -1;
                        }
                    }

                    if (md_Declarations.Num_Dev_SUP == 1)
                    {
                        newCheckBox.IsChecked = true;
                        md_Declarations.Device_Address_Temp[Loop_C, 10] = -1;
                    }

                    // These are attached after the presets, so the preset ticks raise no change
                    // events. Column 10 is set directly for them instead.
                    newCheckBox.Checked += ckbx_Changed;
                    newCheckBox.Unchecked += ckbx_Changed;

                    HWgrid.Children.Add(newCheckBox);

                    // Add Label
                    var newLabel = new Label();
                    newLabel.Name = "lbl_Device" + Num_Dev.ToString();
                    newLabel.Content = "       ";
                    newLabel.Height = 50;
                    newLabel.Width = 100;
                    newLabel.Foreground = System.Windows.Media.Brushes.White;

                    for (Loop_R = 2; Loop_R <= 9; Loop_R++)
                    {
                        if (md_Declarations.Device_Address_Temp[Loop_C, Loop_R] != 0)
                        {
                            newLabel.Content += " - " + Conversion.Hex(md_Declarations.Device_Address_Temp[Loop_C, Loop_R]) + "h";
                        }
                    }

                    HWgrid.Children.Add(newLabel);
                    Num_Dev = Num_Dev + 1;
                }
                lbl_update.Text = "Please Select the devices you want to communicate with using this GUI.";

            }

            // No device means simulation mode. The radio buttons appear, and this message replaces
            // the one set in the loop.
            if (Num_Dev == 0)
            {
                md_Declarations.IsConnected = false;
                lbl_update.Text = "No device found, please select one of the following and click on 'Finish' to continue in Simulation Mode";
                radioButtonOption1.Visibility = Visibility.Visible;
                radioButtonOption2.Visibility = Visibility.Visible;
            }
        }

        private void ckbx_Changed(object sender, System.EventArgs e)
        {
            if (sender is CheckBox)
            {
                // Conversions.ToInteger gives -1 for true and 0 for false, the same flag values as
                // the presets.
                md_Declarations.Device_Address_Temp[(int)System.Math.Round(Conversion.Val(((CheckBox)sender).Name.Substring(2))), 10] = Conversions.ToInteger(((CheckBox)sender).IsChecked);
            }

        }



        private void ButtonOK_Click(object sender, RoutedEventArgs e)

        {
            md_Load_Save.Load_Reg_Map();
            md_Aardvark_RALDAREN.Add_Devices(); // gets all the checkmarks again after the settings are loaded again
            MainWindow ParentWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
            int updateValue;

            // 0 means hardware mode, and 1 or 2 means the simulated type. 0 is also sent when
            // nothing is picked.
            if (md_Declarations.IsConnected == true)
            {
                updateValue = 0;
            }
            else if (radioButtonOption1.IsChecked == true)
            {
                updateValue = 1;
            }
            else if (radioButtonOption2.IsChecked == true)
            {
                updateValue = 2;
            }
            else
            {
                updateValue = 0;
            }

            ParentWindow.PopUpControl_OKButtonClick(updateValue); // Trigger PopUpControl_OKButtonClick event handler in parent window and pass the value.

            // The window closes only after the main window's handler returns, so that handler runs
            // while this window is still open.
            this.Close();
        }

        // Radio button event handler
        private void radioButtonOption1_Checked(object sender, RoutedEventArgs e)
        {
            // Both radio buttons share this handler. Dev_Type takes the button text.
            if (sender is System.Windows.Controls.RadioButton radioButton)
            {
                if (radioButton.IsChecked == true)
                    md_Declarations.Dev_Type = radioButton.Content.ToString();
            }
        }

    }

}
