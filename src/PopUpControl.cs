using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace ADP1047_Project
{
    public partial class PopUpControl : UserControl
    {

        /// <summary>
        /// Hosts the device picker as a user control. It lists found chips as check boxes and, when
        /// none is found, offers a device type for simulation.
        /// </summary>
        public PopUpControl()
        {
            // InitializeComponent must run first, because AddDevices fills HWgrid, lbl_update and
            // the radio buttons created from the XAML.
            InitializeComponent();
            AddDevices();
            Loaded += PopUpControl_Loaded;
            KeyDown += OnKeyDownHandler;
        }

        // Define the OKButtonClick event
        public static readonly RoutedEvent OKButtonClickEvent = EventManager.RegisterRoutedEvent("OKButtonClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PopUpControl));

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
        /// Focus is requested on Loaded, once the control is in the visual tree. Key presses reach
        /// OnKeyDownHandler only while focus is inside this control.
        /// </summary>
        private void PopUpControl_Loaded(object sender, RoutedEventArgs e)
        {
            Focus();
        }

        /// <summary>
        /// Enter takes the same path as the Finish button. Marking it handled keeps the key from
        /// bubbling on to the parent window.
        /// </summary>
        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ButtonOK_Click(this, new RoutedEventArgs());
                e.Handled = true;
            }
        }

        /// <summary>
        /// Rows 0 to 7 of Device_Address_Temp are scanned. Column 1 nonzero marks a found device,
        /// columns 2 to 9 hold its addresses, and column 10 is the selection flag, -1 for ticked
        /// and 0 for not.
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
                    // ckbx_Changed reads the row index back from the text after the two-character
                    // prefix, so "_a3" maps to row 3. Changing the prefix length breaks that
                    // mapping.
                    string controlName = "_a" + Loop_C.ToString();
                    newCheckBox.Name = controlName;
                    newCheckBox.Content = " " + md_Declarations.Device_Address_Temp[Loop_C, 1].ToString();
                    newCheckBox.Height = 80;
                    newCheckBox.Width = 100;
                    newCheckBox.Foreground = System.Windows.Media.Brushes.White;

                    // Devices already in the saved list, rows 0 to No_of_Aardvark - 1 of
                    // Device_Address, start ticked.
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

                    // The handlers are attached only after the presets, so setting IsChecked above
                    // raises no ckbx_Changed. Column 10 is written directly for those instead.
                    newCheckBox.Checked += ckbx_Changed;
                    newCheckBox.Unchecked += ckbx_Changed;

                    HWgrid.Children.Add(newCheckBox);

                    // Add Label
                    var newLabel = new Label();
                    // Labels are numbered by found-device count, not by row, so they run 0, 1, 2
                    // even when rows are skipped.
                    newLabel.Name = "lbl_Device" + Num_Dev.ToString();
                    newLabel.Content = "       ";
                    newLabel.Height = 50;
                    newLabel.Width = 100;
                    newLabel.Foreground = System.Windows.Media.Brushes.White;

                    for (Loop_R = 2; Loop_R <= 9; Loop_R++)
                    {
                        if (md_Declarations.Device_Address_Temp[Loop_C, Loop_R] != 0)
                        {
                            // Each nonzero address is appended in hex, so 72 shows as " - 48h".
                            newLabel.Content += " - " + Conversion.Hex(md_Declarations.Device_Address_Temp[Loop_C, Loop_R]) + "h";
                        }
                    }

                    HWgrid.Children.Add(newLabel);
                    Num_Dev = Num_Dev + 1;
                }
                lbl_update.Text = "Please Select the devices you want to communicate with using this GUI.";

            }

            // With no device found the dialog switches to simulation mode and shows the
            // device-type choices. This message replaces the one set inside the loop.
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
                // Conversions.ToInteger turns true into -1 and false into 0, matching the -1
                // preset used for ticked boxes.
                md_Declarations.Device_Address_Temp[(int)System.Math.Round( Conversion.Val(((CheckBox)sender).Name.Substring(2)) ), 10] = Conversions.ToInteger(((CheckBox)sender).IsChecked);
            }

        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)

        {
            int Expected_Topo = 0;
            bool SUCCESS = false;

            md_Load_Save.Load_Reg_Map();
            md_Aardvark_RALDAREN.Add_Devices(); // gets all the checkmarks again after the settings are loaded again

            // The cast throws InvalidCastException if the application's main window is not a
            // MainWindow.
            MainWindow ParentWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

            int updateValue;

            // 0 means hardware mode, and 1 or 2 means the simulated type picked. In simulation
            // with nothing picked, 0 is sent as well.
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

            // The topology word is read after the register map and device list are rebuilt and
            // before the main window is notified, so Topo[0] is already set when that handler
            // runs.
            SUCCESS = md_Aardvark_RALDAREN.I2C(0, 65044, "R", 4, 4, ref Expected_Topo);
            md_Declarations.Topo[0] = Expected_Topo; // assuming we're addressing controller 0 here, because it doesn't matter at this point. 

            ParentWindow.PopUpControl_OKButtonClick(updateValue); // Trigger PopUpControl_OKButtonClick event handler in parent window and pass the value.
        }

        // Radio button event handler
        private void radioButtonOption1_Checked(object sender, RoutedEventArgs e)
        {
            // Both radio buttons share this handler. Dev_Type takes the button text, "ADP1047" or
            // "ADP1048".
            if (sender is System.Windows.Controls.RadioButton radioButton)
            {
                if (radioButton.IsChecked == true)
                    md_Declarations.Dev_Type = radioButton.Content.ToString();
                // Debug.WriteLine is compiled out of release builds.
                Debug.WriteLine("Dev_Type: " + md_Declarations.Dev_Type);
            }
        }
    }

}
