using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.VisualBasic.CompilerServices;

namespace ADP1047_Project
{
    /// <summary>
    /// Interaction logic for BridgelessSetupControl.xaml
    /// </summary>
    public partial class BridgelessSetupControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// This field hides FrameworkElement.Name and serves as the board column index into the
        /// md_Declarations arrays, so it must parse as an integer. Its initializer runs before the
        /// constructor body, so the constructor always works on column 0.
        /// </summary>
        public string Name = "0";
        private double currentLeft;
        private double currentTop;
        private TabItem _tabUserPage;
        public BridgelessSetupControl()
        {
            InitializeComponent();

            // EEPROM is read only while Load_Board_47 is false for this column. Board must be
            // filled before the display and scaling steps below.
            if (!md_Declarations.Load_Board_47[Conversions.ToInteger(Name)])
                md_Load_Save.Load_Board_EEPROM(Conversions.ToInteger(Name));

            // On ADP1048, Form_Setup may already have swapped this page out of the tab before the
            // scaling steps run.
            Form_Setup();
            VIN_Setup();
            VOUT_Setup();
            IIN_Sense();
        }

        public void Form_Setup()
        {
            md_Conversion.Get_Val("ILIM Sense", Conversions.ToInteger(Name));

            // This covers board indices 0 to 20. Index 13 is never shown, and index 14 is treated
            // as the topology flag.
            for (int i = 0; i <= 20; i++)
            {
                // Math.Round rounds halves to even, so a value of 2.5 is shown as 2.
                float x = (int)Math.Round(md_Conversion.Board_Conversion("Dis", i, md_Declarations.Board[i, Conversions.ToInteger(Name)]));

                if (md_Declarations.Dev_Type == "ADP1048")
                {
                    switch (i)
                    {
                        case 13:
                            //do nothing
                            break;
                        case 14:
                            // Any value above 1 ends up as 0, because 0 AND anything is 0, so it
                            // takes the replacement branch below.
                            if (x > 1)
                                x = 0 & Conversions.ToInteger(md_Declarations.Board[i, Conversions.ToInteger(Name)] == 0);
                            // On ADP1048, when index 14 is 0, the tab's content is replaced by
                            // SetupControl. When this runs from the constructor, the loop still
                            // fills this control's text blocks, and the scaling setup still runs
                            // on it afterwards.
                            if (x.ToString() == "0")
                            {
                                var mainWindows = Application.Current.MainWindow;
                                ((MainWindow)mainWindows).MainTab.Items.Clear();
                                var control = new SetupControl();
                                _tabUserPage = new TabItem() { Content = control };
                                ((MainWindow)mainWindows).MainTab.Items.Add(_tabUserPage);
                                ((MainWindow)mainWindows).MainTab.Items.Refresh();
                                ((MainWindow)mainWindows).BridgelessSetup(control);
                                ((MainWindow)mainWindows).previousUserControls.Pop();
                                ((MainWindow)mainWindows).previousUserControls.Push(control);
                            }
                            break;
                        default:
                            string textBlockName = "Board" + i;
                            TextBlock textBlock = (TextBlock)this.FindName(textBlockName);

                            // Indices with no matching Board text block in the XAML are skipped
                            // here.
                            if (textBlock != null)
                            {
                                // Change the displayed integer here
                                textBlock.Text = x.ToString();
                            }
                            break;
                    }
                }
                else
                {
                    switch (i)
                    {
                        case 13:
                            //do nothing
                            break;
                        case 14:
                            break;
                        default:
                            string textBlockName = "Board" + i;
                            TextBlock textBlock = (TextBlock)this.FindName(textBlockName);

                            if (textBlock != null)
                            {
                                // Change the displayed integer here
                                textBlock.Text = x.ToString();
                            }
                            break;
                    }
                }
            }
        }

        private void MouseEnter(object sender, MouseEventArgs e)
        {
            if (sender is System.Windows.Controls.Border border)
            {
                // An alpha of 80 out of 255 gives a translucent blue highlight over the
                // transparent border.
                Color color = Color.FromArgb(80, 0, 0, 180);
                border.Background = new SolidColorBrush(color);
            }
        }

        private void MouseLeave(object sender, MouseEventArgs e)
        {
            if (sender is System.Windows.Controls.Border border)
            {
                border.Background = System.Windows.Media.Brushes.Transparent;
            }
        }

        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            if (sender is System.Windows.Controls.Button button)
            {
                button.Cursor = System.Windows.Input.Cursors.Hand;
            }
            if (sender is System.Windows.Controls.Border border_btn)
            {
                border_btn.Cursor = System.Windows.Input.Cursors.Hand;

                // Get current position
                float top = -3;
                float left = -3;
                // Canvas.GetLeft returns NaN when Canvas.Left is unset, so every border using this
                // handler needs Canvas.Left and Canvas.Top in the XAML. The saved position is
                // shared by all buttons and relies on each leave firing before the next enter.
                currentLeft = System.Windows.Controls.Canvas.GetLeft(border_btn);
                currentTop = System.Windows.Controls.Canvas.GetTop(border_btn);

                double newLeft = currentLeft + left;
                double newTop = currentTop + top;
                System.Windows.Controls.Canvas.SetLeft(border_btn, newLeft);
                System.Windows.Controls.Canvas.SetTop(border_btn, newTop);

                BrushConverter bc = new BrushConverter();
                Brush mybrush = (Brush)bc.ConvertFromString("#FF2C2C2C");
                border_btn.Background = mybrush;

            }
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            if (sender is System.Windows.Controls.Button button)
            {
                button.Cursor = System.Windows.Input.Cursors.Arrow;
            }
            if (sender is System.Windows.Controls.Border border_btn)
            {
                border_btn.Cursor = System.Windows.Input.Cursors.Arrow;

                // Restore previous position
                System.Windows.Controls.Canvas.SetLeft(border_btn, currentLeft);
                System.Windows.Controls.Canvas.SetTop(border_btn, currentTop);

                BrushConverter bc = new BrushConverter();
                // This must match the Background set on these borders in the XAML so that leaving
                // restores the original look.
                Brush mybrush = (Brush)bc.ConvertFromString("#FF085E80");
                border_btn.Background = mybrush;

            }
        }

        // Handle the click event for the border here
        private void BridgeBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Create and show the dialog
            TopologyInputWindow inputWindow = new TopologyInputWindow();
            if (inputWindow.ShowDialog() == true)
            {
                string inputValue = inputWindow.SelectedOption;
                if (inputValue == "Interleaved")
                {
                    // Only Yes writes index 14 and Topo and swaps the page below for
                    // SetupControl, and No only refreshes the display.
                    var interleaveResult = System.Windows.MessageBox.Show("Changing the topology will change the PWM settings, Do you want to proceed?", "Warning", MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
                    switch (interleaveResult)
                    {
                        case MessageBoxResult.Yes:
                            md_Declarations.Board[14, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 14, 0f);
                            md_Declarations.Topo[Conversions.ToInteger(Name)] = 0;
                            var mainWindows = Application.Current.MainWindow;
                            ((MainWindow)mainWindows).MainTab.Items.Clear();
                            var control = new SetupControl();
                            _tabUserPage = new TabItem() { Content = control };
                            ((MainWindow)mainWindows).MainTab.Items.Add(_tabUserPage);
                            ((MainWindow)mainWindows).MainTab.Items.Refresh();
                            ((MainWindow)mainWindows).BridgelessSetup(control);
                            ((MainWindow)mainWindows).previousUserControls.Pop();
                            ((MainWindow)mainWindows).previousUserControls.Push(control);
                            break;
                        case MessageBoxResult.No:
                            Form_Setup();
                            break;
                    }
                }
                else if (md_Declarations.Dev_Type == "ADP1048")
                {
                    // Picking anything other than Interleaved sets index 14 to 1 on ADP1048 only.
                    // Other devices keep their value.
                    md_Declarations.Board[14, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 14, 1f);
                }
            }
        }

        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is System.Windows.Controls.Border border)
            {
                ResistorInputWindow inputWindow = new ResistorInputWindow();
                string data = null;

                // Check which border was clicked
                if (border == Border_Register1)
                {
                    // Handle the click on Border_Register1 here
                    inputWindow.Value = Board7.Text;
                    inputWindow.CSTrim_frm = OhmTextBlock.Text;
                    if (inputWindow.ShowDialog() == true)
                    {
                        data = inputWindow.UserInput;
                        // The text shows the rounded value, but Board gets the unrounded input.
                        // For example, entering 4.7 shows 5 while 4.7 is converted.
                        Board7.Text = Math.Round(Convert.ToDouble(data)).ToString();
                    }
                    // data stays null when the dialog is cancelled, which leaves Board unchanged.
                    if (data != null)
                        md_Declarations.Board[7, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 7, Conversions.ToSingle(data));
                }
                else if (border == Border_Register2)
                {
                    inputWindow.Value = Board6.Text;
                    inputWindow.CSTrim_frm = MOhmTextBlock.Text;
                    if (inputWindow.ShowDialog() == true)
                    {
                        data = inputWindow.UserInput;
                        Board6.Text = Math.Round(Convert.ToDouble(data)).ToString();
                    }
                    if (data != null)
                        md_Declarations.Board[6, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 6, Conversions.ToSingle(data));
                    // The IIN scaling is recomputed even after a cancel.
                    IIN_Sense();
                }
                else if (border == Border_Register3)
                {
                    inputWindow.Value = Board5.Text;
                    inputWindow.CSTrim_frm = KOhmTextBlock.Text;
                    if (inputWindow.ShowDialog() == true)
                    {
                        data = inputWindow.UserInput;
                        Board5.Text = Math.Round(Convert.ToDouble(data)).ToString();
                    }
                    if (data != null)
                        md_Declarations.Board[5, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 5, Conversions.ToSingle(data));

                }
                else if (border == Border_Register4)
                {
                    inputWindow.Value = Board3.Text;
                    inputWindow.CSTrim_frm = KOhmTextBlock.Text;
                    if (inputWindow.ShowDialog() == true)
                    {
                        data = inputWindow.UserInput;
                        Board3.Text = Math.Round(Convert.ToDouble(data)).ToString();
                    }
                    if (data != null)
                        md_Declarations.Board[3, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 3, Conversions.ToSingle(data));
                    // Indices 3 and 4 form the VOUT divider, so editing either one needs the VOUT
                    // scaling recomputed.
                    VOUT_Setup();
                }
                else if (border == Border_Register5)
                {
                    inputWindow.Value = Board4.Text;
                    inputWindow.CSTrim_frm = KOhmTextBlock.Text;
                    if (inputWindow.ShowDialog() == true)
                    {
                        data = inputWindow.UserInput;
                        Board4.Text = Math.Round(Convert.ToDouble(data)).ToString();
                    }
                    if (data != null)
                        md_Declarations.Board[4, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 4, Conversions.ToSingle(data));
                    VOUT_Setup();
                }
                else if (border == Border_Register6)
                {
                    inputWindow.Value = Board1.Text;
                    inputWindow.CSTrim_frm = KOhmTextBlock.Text;
                    if (inputWindow.ShowDialog() == true)
                    {
                        data = inputWindow.UserInput;
                        Board1.Text = Math.Round(Convert.ToDouble(data)).ToString();
                    }
                    if (data != null)
                        md_Declarations.Board[1, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 1, Conversions.ToSingle(data));
                    // Indices 1 and 2 form the VIN divider, so editing either one needs the VIN
                    // scaling recomputed.
                    VIN_Setup();
                }
                else if (border == Border_Register7)
                {
                    inputWindow.Value = Board2.Text;
                    inputWindow.CSTrim_frm = KOhmTextBlock.Text;
                    if (inputWindow.ShowDialog() == true)
                    {
                        data = inputWindow.UserInput;
                        Board2.Text = Math.Round(Convert.ToDouble(data)).ToString();
                    }
                    if (data != null)
                        md_Declarations.Board[2, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 2, Conversions.ToSingle(data));
                    VIN_Setup();
                }
            }
        }

        private void BorderInductor_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is System.Windows.Controls.Border border)
            {
                InductorInputWindow inputWindow = new InductorInputWindow();
                inputWindow.L1Value = Board8.Text;
                inputWindow.ESRValue = Board9.Text;
                if (inputWindow.ShowDialog() == true)
                {
                    // Unlike the resistor dialogs, the rounded values are what get stored.
                    string data1 = Math.Round(Convert.ToDouble(inputWindow.L1UserInput)).ToString();
                    string data2 = Math.Round(Convert.ToDouble(inputWindow.ESRUserInput)).ToString();
                    if (border == Border_Inductor)
                    {
                        Board8.Text = data1;
                        Board9.Text = data2;
                    }
                    // Board is written even when the sender is not Border_Inductor. Only the text
                    // update depends on that check.
                    md_Declarations.Board[8, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 8, Conversions.ToSingle(data1));
                    md_Declarations.Board[9, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 9, Conversions.ToSingle(data2));
                }
            }
        }

        private void Turns_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TurnsInputWindow inputWindow = new TurnsInputWindow();
            inputWindow.Value = Board15.Text;
            string data = null;
            if (inputWindow.ShowDialog() == true)
            {
                data = inputWindow.UserInput;
                Board15.Text = Math.Round(Convert.ToDouble(data)).ToString();
            }
            if (data != null)
                md_Declarations.Board[15, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 15, Conversions.ToSingle(data));
            // The IIN scaling is redone after every click, cancelled or not. The turns count feeds
            // the turns ratio there.
            IIN_Sense();
        }

        private void BorderCapacitor_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is System.Windows.Controls.Border border)
            {
                CapacitorInputWindow inputWindow = new CapacitorInputWindow();
                inputWindow.CValue = Board18.Text;
                inputWindow.ESRValue = Board19.Text;
                if (inputWindow.ShowDialog() == true)
                {
                    string data1 = Math.Round(Convert.ToDouble(inputWindow.CUserInput)).ToString();
                    string data2 = Math.Round(Convert.ToDouble(inputWindow.ESRUserInput)).ToString();
                    if (border == Border_Capacitor)
                    {
                        Board18.Text = data1;
                        Board19.Text = data2;
                    }
                    md_Declarations.Board[18, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 18, Conversions.ToSingle(data1));
                    md_Declarations.Board[19, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 19, Conversions.ToSingle(data2));
                }
            }
        }

        private void CloseButton(object sender, RoutedEventArgs e)
        {
            // Handle the click event for the close button here

            // Set the Visibility property to Collapsed
            this.Visibility = Visibility.Collapsed;

            var mainWindows = System.Windows.Application.Current.MainWindow;
            ((MainWindow)mainWindows).FooterButtonRemove((sender as System.Windows.Controls.Button).Name.ToString());
        }

        public void VIN_Setup()
        {
            float tempVIN;
            // The gain is (index 1 + index 2) / index 2, and the stored mantissa times 2 to the
            // stored exponent gives it back. For example, 99 and 1 give a gain of 100.
            float VIN_ConvGain = (md_Declarations.Board[1, Conversions.ToInteger(Name)] + md_Declarations.Board[2, Conversions.ToInteger(Name)]) / md_Declarations.Board[2, Conversions.ToInteger(Name)];
            tempVIN = md_Conversion.EXP_Select(VIN_ConvGain, 1024);
            md_Declarations.VIN_Scale_Exponent[Conversions.ToInteger(Name)] = tempVIN;
            md_Declarations.VIN_Scale_Mantissa[Conversions.ToInteger(Name)] = (float)(VIN_ConvGain / Math.Pow(2d, tempVIN));
            md_Conversion.Set_Val("VIN_Settings", Conversions.ToInteger(Name));
        }

        public void IIN_Sense()
        {
            float tempIIN;
            float tempRatio;
            // ADP1047 picks the turns-ratio path from board index 14, and every other device type
            // picks it from Topo. The turns path uses turns (index 15) over the sense value (index
            // 6). The other path uses 1 over the sense value.
            if (md_Declarations.Dev_Type == "ADP1047")
            {
                if (md_Declarations.Board[14, Conversions.ToInteger(Name)] == 1f)
                {
                    tempRatio = md_Declarations.Board[15, Conversions.ToInteger(Name)] / md_Declarations.Board[6, Conversions.ToInteger(Name)];
                }
                else
                {
                    // A zero sense value makes this ratio infinite, so it falls through to
                    // exponent -2 with an infinite mantissa.
                    tempRatio = 1f / md_Declarations.Board[6, Conversions.ToInteger(Name)];
                }
            }
            else if (md_Declarations.Topo[Conversions.ToInteger(Name)] == 1)
            {
                tempRatio = md_Declarations.Board[15, Conversions.ToInteger(Name)] / md_Declarations.Board[6, Conversions.ToInteger(Name)];
            }
            else
            {
                tempRatio = 1f / md_Declarations.Board[6, Conversions.ToInteger(Name)];
            }
            // Set tempIIN and variables in md_Declarations
            if (tempRatio < 1f)
            {
                tempIIN = -10f;
            }
            else if (tempRatio < 2f)
            {
                tempIIN = -9f;
            }
            else if (tempRatio < 4f)
            {
                tempIIN = -8f;
            }
            else if (tempRatio < 8f)
            {
                tempIIN = -7f;
            }
            else if (tempRatio < 16f)
            {
                tempIIN = -6f;
            }
            else if (tempRatio < 32f)
            {
                tempIIN = -5f;
            }
            else if (tempRatio < 64f)
            {
                tempIIN = -4f;
            }
            else if (tempRatio < 128f)
            {
                tempIIN = -3f;
            }
            else
            {
                tempIIN = -2f;
            }
            md_Declarations.IIN_Sense_Exponent[Conversions.ToInteger(Name)] = tempIIN;
            md_Declarations.IIN_Sense_Mantissa[Conversions.ToInteger(Name)] = (float)(tempRatio / Math.Pow(2d, tempIIN));
            md_Conversion.Set_Val("IIN Sense", Conversions.ToInteger(Name));
            md_Conversion.Get_Val("CS Range", Conversions.ToInteger(Name));
            md_Declarations.IIN_Settings_Exponent[Conversions.ToInteger(Name)] = md_Conversion.IIN_Settings(md_Declarations.CS_Range_Val[Conversions.ToInteger(Name)]);
            md_Conversion.Set_Val("IIN Settings", Conversions.ToInteger(Name));
        }

        public void VOUT_Setup()
        {
            float tempVOUT;
            float VOUT_ConvGain = (md_Declarations.Board[3, Conversions.ToInteger(Name)] + md_Declarations.Board[4, Conversions.ToInteger(Name)]) / md_Declarations.Board[4, Conversions.ToInteger(Name)];
            // VOUT_ConvGain is (index 3 + index 4) / index 4. For example, a gain of 10 is below
            // 65, so the exponent is -4 and the M mantissa is 10 × 16 = 160.
            if (VOUT_ConvGain < 65f)
            {
                tempVOUT = -4f;
            }
            else if (VOUT_ConvGain < 129f)
            {
                tempVOUT = -3f;
            }
            else if (VOUT_ConvGain < 257f)
            {
                tempVOUT = -2f;
            }
            else if (VOUT_ConvGain < 513f)
            {
                tempVOUT = -1f;
            }
            else
            {
                tempVOUT = 0f;
            }
            md_Declarations.VOUT_Scale_Exponent_M[Conversions.ToInteger(Name)] = tempVOUT;
            md_Declarations.VOUT_Scale_Mantissa_M[Conversions.ToInteger(Name)] = (float)(VOUT_ConvGain / Math.Pow(2d, tempVOUT));
            // The M exponent and mantissa must be stored before this line, because from here on
            // VOUT_ConvGain holds the reciprocal used only for the L pair.
            VOUT_ConvGain = 1f / VOUT_ConvGain;
            // These bands keep the L mantissa in (512, 1024] for gains from 1 to 64. For example,
            // gain 10 gives 0.1, exponent -13 and mantissa 0.1 × 8192 = 819.2.
            if (VOUT_ConvGain <= 1f / 64f)
            {
                tempVOUT = -16f;
            }
            else if (VOUT_ConvGain <= 0.03125f)
            {
                tempVOUT = -15f;
            }
            else if (VOUT_ConvGain <= 0.0625f)
            {
                tempVOUT = -14f;
            }
            else if (VOUT_ConvGain <= 0.125f)
            {
                tempVOUT = -13f;
            }
            else if (VOUT_ConvGain <= 0.25f)
            {
                tempVOUT = -12f;
            }
            else if (VOUT_ConvGain <= 0.5f)
            {
                tempVOUT = -11f;
            }
            else
            {
                tempVOUT = -10f;
            }
            md_Declarations.VOUT_Scale_Exponent_L[Conversions.ToInteger(Name)] = tempVOUT;
            md_Declarations.VOUT_Scale_Mantissa_L[Conversions.ToInteger(Name)] = (float)(VOUT_ConvGain / Math.Pow(2d, tempVOUT));
            md_Conversion.Set_Val("VOUT_Settings", Conversions.ToInteger(Name));
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var mainWindows = Application.Current.MainWindow;
            ((MainWindow)mainWindows).CommonCode(sender, e);
            ((MainWindow)mainWindows).FooterButtonAdd(sender, e);
        }
    }
}
