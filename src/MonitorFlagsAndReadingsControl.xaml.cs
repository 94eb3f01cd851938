using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;


using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using static ADP1047_Project.md_Conversion;



namespace ADP1047_Project
{
    /// <summary>
    /// Interaction logic for MonitorFlagsAndReadingsControl.xaml
    /// </summary>
    public partial class MonitorFlagsAndReadingsControl : UserControl
    {
        /// <summary>
        /// Every table lookup parses this as the device index, so it must stay an integer string;
        /// ToInteger throws on text such as "abc". This field hides the inherited element Name.
        /// </summary>
        public string Name = "0";

        private int mode = 0;

        private readonly DispatcherTimer timer;

    
        public MonitorFlagsAndReadingsControl()
        {
            this.InitializeComponent();
            this.Form_Setup();
            this.Get_Value();
            // Form_Setup has already filled the bars; these fixed values overwrite them. Until the
            // first tick, one second later, the bars show 170.854 V, 4.59 A, 784.179 W, 385 V, and
            // zero frequency and period, while the text fields keep what Form_Setup wrote.
            this.IPV_Nom.Value = 170.854;
            this.IPI_Nom.Value = 4.59;
            this.IPP_Nom.Value = 784.179;

            this.OPV_Nom.Value = 385f;

            this.Freq_Nom.Value = 0d;

            this.Period_Nom.Value = 0d;


            this.timer = new DispatcherTimer();
            this.timer.Interval = TimeSpan.FromSeconds(1.0); // Set interval to 1 second
            this.timer.Tick += Timer_Tick;

            timer.Start(); // Start the timer here
        }


        /// <summary>
        /// Reads the first flag for this device and shows the resulting First_Flag text.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            md_Conversion.Get_Val("First_Flag", Conversions.ToInteger(this.Name));
            this.flag_status_tb.Text = md_Declarations.First_Flag[Conversions.ToInteger(this.Name)]; // Display the value in the UI as needed
        }

        /// <summary>
        /// Reads the same six quantities as the tick, without flags, so the tables hold a reading
        /// before the timer first fires.
        /// </summary>
        private void Get_Value()
        {
            string text = "0";
            md_Conversion.Get_Val("IPI", Conversions.ToInteger(text));
            md_Conversion.Get_Val("IPV", Conversions.ToInteger(text));
            md_Conversion.Get_Val("OPV", Conversions.ToInteger(text));
            md_Conversion.Get_Val("IPP", Conversions.ToInteger(text));
            md_Conversion.Get_Val("IPFreq", Conversions.ToInteger(text));
            md_Conversion.Get_Val("SwitchFreq", Conversions.ToInteger(text));

        }



        /// <summary>
        /// The text fields show row 1 of the nominal tables for device 0; a simulation refresh
        /// later uses row 0.
        /// </summary>
        private void Readings_Setup()
        {
            string text = "0";
            md_Conversion.Cal_Nom(Conversions.ToInteger(text));
            this.mode = Conversions.ToInteger(Interaction.IIf(md_Declarations.Simulation_Mode, 1, 0));
            this.IPV_Nom.Value = Math.Round(Conversions.ToDouble(md_Declarations.IPV_Nom[1, Conversions.ToInteger(text)]), 3);
            this.input_vol.Text = Math.Round(Conversions.ToDouble(md_Declarations.IPV_Nom[1, Conversions.ToInteger(text)]), 3) + "V";
            this.IPI_Nom.Value = Math.Round(Conversions.ToDouble(md_Declarations.IPI_Val[Conversions.ToInteger(text)]), 3);
            this.inputCur_tb.Text = Math.Round(Conversions.ToDouble(md_Declarations.IPI_Nom[1, Conversions.ToInteger(text)]), 3) + "A";
            this.IPP_Nom.Value = Math.Round(Conversions.ToDouble(md_Declarations.IPP_Val[Conversions.ToInteger(text)]), 3);
            this.inputPow_tb.Text = Math.Round(Conversions.ToDouble(md_Declarations.IPP_Nom[1, Conversions.ToInteger(text)]), 3) + "W";
            this.OPV_Nom.Value = Math.Round(Conversions.ToDouble(md_Declarations.OPV_Val[Conversions.ToInteger(text)]), 3);
            this.outputVol_tb.Text = Math.Round(Conversions.ToDouble(md_Declarations.OPV_Nom[1, Conversions.ToInteger(text)]), 3) + "V";
            this.Freq_Nom.Value = Math.Round(Conversions.ToDouble(md_Declarations.Freq_Nom[1, Conversions.ToInteger(text)]), 3);
            this.LineFreq_tb.Text = Conversions.ToString(Math.Round(Conversions.ToDouble(md_Declarations.Freq_Nom[1, Conversions.ToInteger(text)]), 3)) + "Hz";
            this.Period_Nom.Value = Math.Round(Conversions.ToDouble(md_Declarations.Period_Nom[1, Conversions.ToInteger(text)]), 3);
            this.LinePer_tb.Text = Conversions.ToString(Math.Round(Conversions.ToDouble(md_Declarations.Period_Nom[1, Conversions.ToInteger(text)]), 3)) + "ms";
        }

        private void Form_Setup()
        {
            this.Readings_Setup();
            this.Flags_Setup();
            // Zero makes the first tick read flags with "Flagsi".
            md_Declarations.FlagsType[Conversions.ToInteger(this.Name)] = 0;
        }

        /// <summary>
        /// Runs once a second on the UI thread for device 0. Reads come before the repaint so the
        /// display shows this tick's values.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            int text = 0;
            string Name = "0";
            if (text == 0)
            {
                // FlagsType 0, set in Form_Setup, selects the "Flagsi" read; any other value
                // selects "Flags".
                if (md_Declarations.FlagsType[Conversions.ToInteger(Name)] == 0)
                {
                    md_Conversion.Get_Val("Flagsi", Conversions.ToInteger(Name));
                }
                else
                {
                    md_Conversion.Get_Val("Flags", Conversions.ToInteger(Name));
                }
                md_Conversion.Get_Val("IPI", Conversions.ToInteger(Name));
                md_Conversion.Get_Val("IPV", Conversions.ToInteger(Name));
                md_Conversion.Get_Val("OPV", Conversions.ToInteger(Name));
                md_Conversion.Get_Val("IPP", Conversions.ToInteger(Name));
                md_Conversion.Get_Val("IPFreq", Conversions.ToInteger(Name));
                md_Conversion.Get_Val("SwitchFreq", Conversions.ToInteger(Name));
            }

            // A failure in one refresh skips the refreshes after it for this tick and is dropped;
            // the next tick tries again. The reads above are outside this try.
            try
            {
                this.Indicators_Refresh();
                this.Flag_Refresh();
                this.Flags_Update();

            }
            catch (Exception)
            {
            }
        }

        private void Flags_Setup()
        {
            md_Declarations.Flags_Name[0] = "OT WARN";
            md_Declarations.Flags_Name[1] = "AC OK";
            md_Declarations.Flags_Name[2] = "EEPROM UNLOCKED";
            md_Declarations.Flags_Name[3] = "EEPROM CRC";
            md_Declarations.Flags_Name[4] = "I2C Address";
            md_Declarations.Flags_Name[5] = "FAST LOOP";
            md_Declarations.Flags_Name[6] = "MAX MODULATION";
            md_Declarations.Flags_Name[7] = "MIN MODULATION";
            md_Declarations.Flags_Name[8] = "SOFT START";
            md_Declarations.Flags_Name[9] = "SYNC LOCK";
            md_Declarations.Flags_Name[10] = "VIN LOW";
            md_Declarations.Flags_Name[11] = "VIN UV WARN";
            md_Declarations.Flags_Name[12] = "LOW LINE";
            md_Declarations.Flags_Name[13] = "BROWN OUT";
            md_Declarations.Flags_Name[14] = "VCORE_OV";
            md_Declarations.Flags_Name[15] = "PIN_OP_WARN";
            md_Declarations.Flags_Name[16] = "AC_PERIOD";
            md_Declarations.Flags_Name[17] = "IIN_OC_WARN";
            md_Declarations.Flags_Name[18] = "VOUT_UV_WARN";
            md_Declarations.Flags_Name[19] = "VOUT_OV_WARN";
            md_Declarations.Flags_Name[20] = "LOW_POWER";
            md_Declarations.Flags_Name[21] = "INRUSH";




            // Names must be filled before this call, since it copies them into the labels.
            Flags_Update();

        }

        /// <summary>
        /// Packs the 22 flags into slots ind0..ind21 and statusFlag0..21. Every flag equal to 1 is
        /// drawn first in maroon, then every flag equal to 0 in green, so set flags always take the
        /// lowest slots. Slots run across rows, so ind0, ind1 and ind2 share the first row. For
        /// example, if only flags 3 and 10 are set, slot 0 shows EEPROM CRC, slot 1 shows VIN LOW,
        /// and slot 2 onward shows the clear flags starting from OT WARN. A flag holding any other
        /// value takes no slot, so the last slots keep their previous colour and text.
        /// </summary>
        private void Flags_Update()
        {
            int num;
            int n;
            n = 0;
            num = 0;
            while (num <= 21)
            {
                if (md_Declarations.Flags[num, Conversions.ToInteger(this.Name)] == 1)
                {
                    Rectangle bk = FindName("ind" + n) as Rectangle;
                    TextBlock bl = FindName("statusFlag" + n) as TextBlock;
                    if (bk != null)
                    {
                        bk.Fill = Brushes.Maroon;
                        bl.Text = md_Declarations.Flags_Name[num];
                        n++;
                    }

                }
                num++;
            }
            // n is not reset, so clear flags continue from the slot after the last set one.
            num = 0;
            while (num <= 21)
            {
                if (md_Declarations.Flags[num, Conversions.ToInteger(this.Name)] == 0)
                {
                    Rectangle bk = FindName("ind" + n) as Rectangle;
                    TextBlock bl = FindName("statusFlag" + n) as TextBlock;
                    if (bk != null)
                    {
                        bk.Fill = Brushes.Green;
                        bl.Text = md_Declarations.Flags_Name[num];
                        n++;
                    }

                }
                num++;
            }

        }

        /// <summary>
        /// Status bits 0..15 and fault bits 0..10 turn maroon when equal to 1 and green for any
        /// other value. The three status loops follow the three XAML columns: column 0 holds bits
        /// 0,3,...,15 (six), column 1 holds bits 1..13 and column 2 holds bits 2..14 (five each).
        /// </summary>
        public void Flag_Refresh()
        {
            for (int n = 0; n <= 5; n = n + 1)
            {
                int num = n * 3;
                if (md_Declarations.Status_Word[num, Conversions.ToInteger(this.Name)] == 1)
                {
                    Rectangle bk = FindName("StatusWord" + num) as Rectangle;
                    if (bk != null)
                    {
                        bk.Fill = Brushes.Maroon;
                    }
                }
                else
                {
                    Rectangle bk = FindName("StatusWord" + num) as Rectangle;
                    if (bk != null)
                    {
                        bk.Fill = Brushes.Green;
                    }
                }
            }
            for (int n = 0; n <= 4; n = n + 1)
            {
                int num = n * 3 + 1;
                if (md_Declarations.Status_Word[num, Conversions.ToInteger(this.Name)] == 1)
                {
                    Rectangle bk = FindName("StatusWord" + num) as Rectangle;
                    if (bk != null)
                    {
                        bk.Fill = Brushes.Maroon;
                    }
                }
                else
                {
                    Rectangle bk = FindName("StatusWord" + num) as Rectangle;
                    if (bk != null)
                    {
                        bk.Fill = Brushes.Green;
                    }
                }
            }
            for (int n = 0; n <= 4; n = n + 1)
            {
                int num = n * 3 + 2;
                if (md_Declarations.Status_Word[num, Conversions.ToInteger(this.Name)] == 1)
                {
                    Rectangle bk = FindName("StatusWord" + num) as Rectangle;
                    if (bk != null)
                    {
                        bk.Fill = Brushes.Maroon;
                    }
                }
                else
                {
                    Rectangle bk = FindName("StatusWord" + num) as Rectangle;
                    if (bk != null)
                    {
                        bk.Fill = Brushes.Green;
                    }
                }
            }
            for (int n = 0; n <= 10; n = n + 1) // 11 is the amount of indicators
            {
                if (md_Declarations.Fault_Flags[n, Conversions.ToInteger(this.Name)] == 1)
                {
                    Rectangle bk = FindName("Fault_flag" + n) as Rectangle;
                    if (bk != null)
                    {
                        bk.Fill = Brushes.Maroon;
                    }
                }
                else
                {
                    Rectangle bk = FindName("Fault_flag" + n) as Rectangle;
                    if (bk != null)
                    {
                        bk.Fill = Brushes.Green;
                    }
                }
            }
            Flags_Update();

        }

        private void ProgressBar_ValueChanged_1(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }

        private void ProgressBar_ValueChanged_2(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }

        private void outputVol_progBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }

        public void Indicators_Refresh()
        {
            // Live readings come from the *_Val tables, and simulation shows row 0 of the *_Nom
            // tables. ProgressBar clamps Value to its Maximum, so an input above 300 V fills the
            // bar while the text still shows the full number.
            if (md_Declarations.Simulation_Mode == false)
            {
                this.IPV_Nom.Value = Math.Round(Conversions.ToDouble(md_Declarations.IPV_Val[Conversions.ToInteger(this.Name)]), 3);
                this.input_vol.Text = Conversions.ToString(Math.Round(Conversions.ToDouble(md_Declarations.IPV_Val[Conversions.ToInteger(this.Name)]), 3)) + "V";
                this.IPI_Nom.Value = Math.Round(Conversions.ToDouble(md_Declarations.IPI_Val[Conversions.ToInteger(this.Name)]), 3);
                this.inputCur_tb.Text = Conversions.ToString(Math.Round(Conversions.ToDouble(md_Declarations.IPI_Val[Conversions.ToInteger(this.Name)]), 3)) + "A";
                this.IPP_Nom.Value = Math.Round(Conversions.ToDouble(md_Declarations.IPP_Val[Conversions.ToInteger(this.Name)]), 3);
                this.inputPow_tb.Text = Conversions.ToString(Math.Round(Conversions.ToDouble(md_Declarations.IPP_Val[Conversions.ToInteger(this.Name)]), 3)) + "W";
                this.OPV_Nom.Value = Math.Round(Conversions.ToDouble(md_Declarations.OPV_Val[Conversions.ToInteger(this.Name)]), 3);
                this.outputVol_tb.Text = Conversions.ToString(Math.Round(Conversions.ToDouble(md_Declarations.OPV_Val[Conversions.ToInteger(this.Name)]), 3)) + "V";
                this.Freq_Nom.Value = Math.Round(Conversions.ToDouble(md_Declarations.IPFreq_Val[Conversions.ToInteger(this.Name)]), 3);
                this.LineFreq_tb.Text = Conversions.ToString(Math.Round(Conversions.ToDouble(md_Declarations.IPFreq_Val[Conversions.ToInteger(this.Name)]), 3)) + "Hz";
                this.Period_Nom.Value = Math.Round(Conversions.ToDouble(md_Declarations.IPPeriod_val[Conversions.ToInteger(this.Name)]), 3);
                this.LinePer_tb.Text = Conversions.ToString(Math.Round(Conversions.ToDouble(md_Declarations.IPPeriod_val[Conversions.ToInteger(this.Name)]), 3)) + "ms";
            }
            else
            {
                this.IPV_Nom.Value = Math.Round(md_Declarations.IPV_Nom[0, Conversions.ToInteger(this.Name)], 3);
                this.input_vol.Text = Conversions.ToString(Math.Round(md_Declarations.IPV_Nom[0, Conversions.ToInteger(this.Name)], 3)) + "V";
                this.IPI_Nom.Value = Math.Round(md_Declarations.IPI_Nom[0, Conversions.ToInteger(this.Name)], 3);
                this.inputCur_tb.Text = Conversions.ToString(Math.Round(md_Declarations.IPI_Nom[0, Conversions.ToInteger(this.Name)], 3)) + "A";
                this.IPP_Nom.Value = Math.Round(md_Declarations.IPP_Nom[0, Conversions.ToInteger(this.Name)], 3);
                this.inputPow_tb.Text = Conversions.ToString(Math.Round(md_Declarations.IPP_Nom[0, Conversions.ToInteger(this.Name)], 3)) + "W";
                this.OPV_Nom.Value = Math.Round(md_Declarations.OPV_Nom[0, Conversions.ToInteger(this.Name)], 3);
                this.outputVol_tb.Text = Conversions.ToString(Math.Round(md_Declarations.OPV_Nom[0, Conversions.ToInteger(this.Name)], 3)) + "V";
                this.Freq_Nom.Value = Math.Round(md_Declarations.Freq_Nom[0, Conversions.ToInteger(this.Name)], 3);
                this.LineFreq_tb.Text = Conversions.ToString(Math.Round(md_Declarations.Freq_Nom[0, Conversions.ToInteger(this.Name)], 3)) + "Hz";
                this.Period_Nom.Value = Math.Round(md_Declarations.Period_Nom[0, Conversions.ToInteger(this.Name)], 3);
                this.LinePer_tb.Text = Conversions.ToString(Math.Round(md_Declarations.Period_Nom[0, Conversions.ToInteger(this.Name)], 3)) + "ms";
            }
            Flags_Update();
        }

        /// <summary>
        /// Collapsing does not raise Unloaded, so the timer is stopped here; it starts again only
        /// on a later Loaded. The footer entry is removed by the button's element name,
        /// "FlagsAndReadings", not by the Name field.
        /// </summary>
        private void CloseButton(object sender, RoutedEventArgs e)
        {
            this.timer.Stop();
            this.Visibility = Visibility.Collapsed;
            // The cast throws InvalidCastException unless the application's main window is a
            // MainWindow.
            Window mainWindow = Application.Current.MainWindow; // Get the current instance of the MainWindow
            ((MainWindow)mainWindow).FooterButtonRemove(Conversions.ToString(((Button)sender).Name));

        }
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            // Name here is the field, so faults are cleared on device 0. The lamps repaint only on
            // the next tick.
            md_Conversion.Set_Val("Clear Faults", Conversions.ToInteger(Name));

        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stop the timer when the control is unloaded
            this.timer.Stop();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Start the timer when the control is loaded
            this.timer.Start();
        }

    }
}
