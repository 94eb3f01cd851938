using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace ADP1047_Project
{
    public partial class GeneralSettingsControl : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        public GeneralSettingsControl()
        {
            InitializeComponent();
            // The switches and combo boxes are first read on Loaded, after callers have assigned Name.
        }

        private bool switchesInitialised = false;

        /// <summary>
        /// This field hides the inherited FrameworkElement.Name. Every use here parses it with
        /// Convert.ToInt32 to get the second index into the md_Declarations arrays. It must hold an
        /// integer string or Convert.ToInt32 throws FormatException.
        /// </summary>
        public string Name = "0";

        void GeneralUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded reads the combo box values again, using whatever Name holds at that point.
            // The switch drawings are made once, on the first Loaded, and are not redrawn after that.
            if (!switchesInitialised)
            {
                switchesInitialised = true;
                InitialiseSwitches();
            }
            Get_Values();
        }

        void Get_Values()
        {
            #region Switch Masks

            // In each pair, Get_Val for a key is called before the matching md_Declarations entry
            // is read, so the selection is taken from the array after the call.
            md_Conversion.Get_Val("PGOOD Deb", Convert.ToInt32(Name));
            // If this assignment changes the selection, it raises the SelectionChanged handler,
            // which copies the index back and calls Set_Val. Loading a value can therefore also
            // write it.
            comboBox_Debounce1.SelectedIndex = md_Declarations.PGOOD_Deb[Convert.ToInt32(Name)];

            md_Conversion.Get_Val("ACOK Deb", Convert.ToInt32(Name));
            comboBox_Debounce2.SelectedIndex = md_Declarations.ACOK_Deb[Convert.ToInt32(Name)];

            
            md_Conversion.Get_Val("PSON Del", Convert.ToInt32(Name));
            comboBox_PSON_Delay.SelectedIndex = md_Declarations.PSON_Del[Convert.ToInt32(Name)];

            md_Conversion.Get_Val("PSOFF Del", Convert.ToInt32(Name));
            comboBox_PSOFF_Delay.SelectedIndex = md_Declarations.PSOFF_Del[Convert.ToInt32(Name)];

            
            md_Conversion.Get_Val("RUR", Convert.ToInt32(Name));
            comboBox_Read_Update_Rate.SelectedIndex = md_Declarations.RUR[Convert.ToInt32(Name)];
            #endregion

        }

        void InitialiseSwitches()
        {
            #region Gate1
            md_Conversion.Get_Val("PGOOD IP", Convert.ToInt32(Name));
            // There are eight switches per gate. Array index i maps to the drawn name Switch(i+1),
            // so index 0 is Line_Switch1_Gate1.
            var i = 0;
            while (i <= 7)
            {

                int val = md_Declarations.PGOOD_IP[i, Convert.ToInt32(Name)];
                // A stored 0 draws the switch tilted and a 1 leaves it flat. Example:
                // Line_Switch1_Gate1 ends at (50,40) when flat and at (48,32) when tilted.
                int on = Convert.ToInt32(val == 0 ? 1 : 0);
                string lineName = "Line_Switch" + (i+1).ToString() + "_Gate1";
                // FindName with "as Line" gives null if no element with this name exists, so the
                // line names must match the XAML exactly.
                var line2 = circuitCanvas.FindName(lineName) as Line;
                if (on == 1)
                {
                    line2.Y2 -= 8;
                    line2.X2 -= 2;
                }
                i++;
            }

            #endregion
            #region Gate2
            md_Conversion.Get_Val("ACOK IP", Convert.ToInt32(Name));
            i = 0;
            while (i <= 7)
            {

                int val = md_Declarations.ACOK_IP[i, Convert.ToInt32(Name)];
                int on = Convert.ToInt32(val == 0 ? 1 : 0);
                string lineName = "Line_Switch" + (i+1).ToString() + "_Gate2";
                var line2 = circuitCanvas.FindName(lineName) as Line;
                if (on == 1)
                {
                    line2.Y2 -= 8;
                    line2.X2 -= 2;
                }
                i++;
            }
            #endregion
            #region Switch Masks

            md_Conversion.Get_Val("PGOOD Deb", Convert.ToInt32(Name));
            comboBox_Debounce1.SelectedIndex = md_Declarations.PGOOD_Deb[Convert.ToInt32(Name)];

            md_Conversion.Get_Val("ACOK Deb", Convert.ToInt32(Name));
            comboBox_Debounce2.SelectedIndex = md_Declarations.ACOK_Deb[Convert.ToInt32(Name)];

            
            md_Conversion.Get_Val("PSON Del", Convert.ToInt32(Name));
            comboBox_PSON_Delay.SelectedIndex = md_Declarations.PSON_Del[Convert.ToInt32(Name)];

            md_Conversion.Get_Val("PSOFF Del", Convert.ToInt32(Name));
            comboBox_PSOFF_Delay.SelectedIndex = md_Declarations.PSOFF_Del[Convert.ToInt32(Name)];

            
            md_Conversion.Get_Val("RUR", Convert.ToInt32(Name));

            comboBox_Read_Update_Rate.SelectedIndex = md_Declarations.RUR[Convert.ToInt32(Name)];
            #endregion

            md_Conversion.Get_Val("PSON Pol", Convert.ToInt32(Name));
            // Polarity 1 raises the end from Y2=188 to 172. The click handler later tells the two
            // positions apart by checking Y1 == Y2 + 8 (180 == 172 + 8).
            if (md_Declarations.PSON_Pol[Convert.ToInt32(Name)] == 1)
            {
                string lineName = "Line_PSOn";
                var line2 = circuitCanvas.FindName(lineName) as Line;
                line2.Y2 -= 16;
            }

            md_Conversion.Get_Val("PSON SWS", Convert.ToInt32(Name));
            // Software control 1 makes the line flat (Y2 192 to 180). The click handler treats a
            // flat line as state 1.
            if (md_Declarations.PSON_SWS[Convert.ToInt32(Name)] == 1)
            {
                string lineName = "Line_Software_PSOn";
                var line2 = circuitCanvas.FindName(lineName) as Line;
                line2.Y2 -= 12;
                line2.X2 += 2;
            }

            md_Conversion.Get_Val("PSON Type", Convert.ToInt32(Name));
            // Types 0 to 3 show Line_Hardware_PSOn1 to 4, whose ends sit at Y2 172, 180, 188 and
            // 196. Any other value leaves the XAML default, with PSOn1 visible.
            if (md_Declarations.PSON_Type[Convert.ToInt32(Name)] == 0)
            {
                Line_Hardware_PSOn1.Visibility = Visibility.Visible;
                Line_Hardware_PSOn2.Visibility = Visibility.Hidden;
                Line_Hardware_PSOn3.Visibility = Visibility.Hidden;
                Line_Hardware_PSOn4.Visibility = Visibility.Hidden;
            }
            else if (md_Declarations.PSON_Type[Convert.ToInt32(Name)] == 1)
            {
                Line_Hardware_PSOn1.Visibility = Visibility.Hidden;
                Line_Hardware_PSOn2.Visibility = Visibility.Visible;
                Line_Hardware_PSOn3.Visibility = Visibility.Hidden;
                Line_Hardware_PSOn4.Visibility = Visibility.Hidden;
            }
            else if (md_Declarations.PSON_Type[Convert.ToInt32(Name)] == 2)
            {
                Line_Hardware_PSOn1.Visibility = Visibility.Hidden;
                Line_Hardware_PSOn2.Visibility = Visibility.Hidden;
                Line_Hardware_PSOn3.Visibility = Visibility.Visible;
                Line_Hardware_PSOn4.Visibility = Visibility.Hidden;
            }
            else if (md_Declarations.PSON_Type[Convert.ToInt32(Name)] == 3)
            {
                Line_Hardware_PSOn1.Visibility = Visibility.Hidden;
                Line_Hardware_PSOn2.Visibility = Visibility.Hidden;
                Line_Hardware_PSOn3.Visibility = Visibility.Hidden;
                Line_Hardware_PSOn4.Visibility = Visibility.Visible;
            }
        }

        #region Switch Chnaging
        void MouseEnter(object sender, MouseEventArgs e)
        {
            // Ensure the sender is a Border
            if (sender is not Border border)
                return;

            // Create a semi-transparent dark blue color
            var semiTransparentDarkBlue = Color.FromArgb(80, 0, 0, 180);

            // Apply the semi-transparent color as the background
            border.Background = new SolidColorBrush(semiTransparentDarkBlue);
            border.Cursor = Cursors.Hand;
        }

        void MouseLeave(object sender, MouseEventArgs e)
        {
            // Ensure the sender is a Border
            if (sender is not Border border)
                return;

            // Reset the background to transparent
            border.Background = Brushes.Transparent;
            border.Cursor = Cursors.Arrow;
        }

        #endregion


        #region Comboboxes
        void comboBox_Debounce1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and that value is stored and sent
            // unchanged.
            md_Declarations.PGOOD_Deb[Convert.ToInt32(Name)] = comboBox_Debounce1.SelectedIndex;
            bool ok = md_Conversion.Set_Val("PGOOD Deb", Convert.ToInt32(Name));
        }
        void comboBox_Debounce2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            md_Declarations.ACOK_Deb[Convert.ToInt32(Name)] = comboBox_Debounce2.SelectedIndex;
            bool ok = md_Conversion.Set_Val("ACOK Deb", Convert.ToInt32(Name));
        }

        void comboBox_PSON_Delay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            md_Declarations.PSON_Del[Convert.ToInt32(Name)] = comboBox_PSON_Delay.SelectedIndex;
            bool ok = md_Conversion.Set_Val("PSON Del", Convert.ToInt32(Name));
        }

        void comboBox_PSOFF_Delay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            md_Declarations.PSOFF_Del[Convert.ToInt32(Name)] = comboBox_PSOFF_Delay.SelectedIndex;
            bool ok = md_Conversion.Set_Val("PSOFF Del", Convert.ToInt32(Name));
        }

        void comboBox_Read_Update_Rate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            md_Declarations.RUR[Convert.ToInt32(Name)] = comboBox_Read_Update_Rate.SelectedIndex;
            bool ok = md_Conversion.Set_Val("RUR", Convert.ToInt32(Name));
        }
        #endregion

        /// <summary>
        /// Everything up to the first underscore is replaced by "Line". For example,
        /// "Border_Switch3_Gate1" becomes "Line_Switch3_Gate1" and "Border_PSOn" becomes
        /// "Line_PSOn". A name without an underscore is returned unchanged. Each Border name must
        /// therefore share its suffix with a Line name.
        /// </summary>
        public static string BorderToLineName(string input)
        {

            int underscoreIndex = input.IndexOf('_');
            if (underscoreIndex >= 0)
            {
                input = "Line" + input.Substring(underscoreIndex);

            }
            return input;
        }

        /// <summary>
        /// The state is judged only by whether the line is flat. Flat becomes tilted by (-2,-8),
        /// and tilted goes back by (+2,+8), so repeated clicks alternate between the same two ends.
        /// </summary>
        private void SwitchLines(Line line)
        {
            if (line.Y1 == line.Y2)
            {
                line.Y2 -= 8;
                line.X2 -= 2;
            }
            else
            {
                line.Y2 += 8;
                line.X2 += 2;
            }
        }

        void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var border = sender as Border;
            string name = border.Name;
            string lineName = BorderToLineName(name);
            var line = circuitCanvas.FindName(lineName) as Line;
            // In every branch, the new value is chosen from the current drawing, written to
            // md_Declarations and sent with Set_Val. The drawing is then moved to match it.
            if (lineName == "Line_Software_PSOn")
            {
                // Only Y2 decides the state here. X2 moves by 3 on a click but by 2 when drawn at
                // start-up, so it can differ from the XAML position by a pixel without changing
                // the test.
                if (line.Y1 == line.Y2)
                {
                    md_Declarations.PSON_SWS[Convert.ToInt32(Name)] = 0;
                    line.Y2 += 12;
                    line.X2 -= 3;
                }
                else
                {
                    md_Declarations.PSON_SWS[Convert.ToInt32(Name)] = 1;
                    line.Y2 -= 12;
                    line.X2 += 3;
                }

                bool ok = md_Conversion.Set_Val("PSON SWS", Convert.ToInt32(Name));
            }
            else if (lineName == "Line_PSOn")
            {
                // 180 == 172 + 8 means polarity is currently 1. The click stores 0 and moves Y2
                // back to 188. From Y2=188 it stores 1 and moves Y2 to 172.
                if (line.Y1 == line.Y2 + 8)
                {
                    md_Declarations.PSON_Pol[Convert.ToInt32(Name)] = 0;
                    line.Y2 += 16;
                }
                else
                {
                    md_Declarations.PSON_Pol[Convert.ToInt32(Name)] = 1;
                    line.Y2 -= 16;
                }
                bool ok = md_Conversion.Set_Val("PSON Pol", Convert.ToInt32(Name));
            }
            else if (lineName == "Line_Hardware_PSOn")
            {
                // Each click steps the type 0 → 1 → 2 → 3 → 0. The type is read from which line is
                // visible, not from md_Declarations. The new type is sent before the visible line
                // changes.
                if (Line_Hardware_PSOn1.Visibility == Visibility.Visible)
                {
                    md_Declarations.PSON_Type[Convert.ToInt32(Name)] = 1;
                    bool ok = md_Conversion.Set_Val("PSON Type", Convert.ToInt32(Name));
                    Line_Hardware_PSOn1.Visibility = Visibility.Hidden;
                    Line_Hardware_PSOn2.Visibility = Visibility.Visible;
                }
                else if (Line_Hardware_PSOn2.Visibility == Visibility.Visible)
                {
                    md_Declarations.PSON_Type[Convert.ToInt32(Name)] = 2;
                    bool ok = md_Conversion.Set_Val("PSON Type", Convert.ToInt32(Name));
                    Line_Hardware_PSOn2.Visibility = Visibility.Hidden;
                    Line_Hardware_PSOn3.Visibility = Visibility.Visible;
                }
                else if (Line_Hardware_PSOn3.Visibility == Visibility.Visible)
                {
                    md_Declarations.PSON_Type[Convert.ToInt32(Name)] = 3;
                    bool ok = md_Conversion.Set_Val("PSON Type", Convert.ToInt32(Name));
                    Line_Hardware_PSOn3.Visibility = Visibility.Hidden;
                    Line_Hardware_PSOn4.Visibility = Visibility.Visible;
                }
                else
                {
                    md_Declarations.PSON_Type[Convert.ToInt32(Name)] = 0;
                    bool ok = md_Conversion.Set_Val("PSON Type", Convert.ToInt32(Name));
                    Line_Hardware_PSOn4.Visibility = Visibility.Hidden;
                    Line_Hardware_PSOn1.Visibility = Visibility.Visible;
                }
            }
            else
            {
                switch (lineName)
                {
                    #region Gate1
                    // The value comes from the drawing before SwitchLines moves it. Flat stores 0,
                    // and after the move the line is tilted, which matches the start-up rule that
                    // 0 is drawn tilted.
                    case "Line_Switch1_Gate1":
                        if (line.Y1 == line.Y2)
                        {
                            md_Declarations.PGOOD_IP[0, Convert.ToInt32(Name)] = 0;
                        }
                        else
                        {
                            md_Declarations.PGOOD_IP[0, Convert.ToInt32(Name)] = 1;
                        }
                        // ok is declared in this first case and reused by the later cases, because
                        // all sections of one switch statement share a single scope. Removing or
                        // moving this case breaks the later assignments.
                        bool ok = md_Conversion.Set_Val("PGOOD IP", Convert.ToInt32(Name));
                        break;

                    case "Line_Switch2_Gate1":
                        if (line.Y1 == line.Y2)
                        {
                            md_Declarations.PGOOD_IP[1, Convert.ToInt32(Name)] = 0;
                        }
                        else
                        {
                            md_Declarations.PGOOD_IP[1, Convert.ToInt32(Name)] = 1;
                        }
                        // Set_Val is keyed by the group name, not by the switch. The first array
                        // index only selects which of the eight entries changed.
                        ok = md_Conversion.Set_Val("PGOOD IP", Convert.ToInt32(Name));
                        break;

                    case "Line_Switch3_Gate1":
                        if (line.Y1 == line.Y2)
                        {
                            md_Declarations.PGOOD_IP[2, Convert.ToInt32(Name)] = 0;
                        }
                        else
                        {
                            md_Declarations.PGOOD_IP[2, Convert.ToInt32(Name)] = 1;
                        }
                        ok = md_Conversion.Set_Val("PGOOD IP", Convert.ToInt32(Name));
                        break;

                    case "Line_Switch4_Gate1":
                        if (line.Y1 == line.Y2)
                        {
                            md_Declarations.PGOOD_IP[3, Convert.ToInt32(Name)] = 0;
                        }
                        else
                        {
                            md_Declarations.PGOOD_IP[3, Convert.ToInt32(Name)] = 1;
                        }
                        ok = md_Conversion.Set_Val("PGOOD IP", Convert.ToInt32(Name));
                        break;

                    case "Line_Switch5_Gate1":
                        if (line.Y1 == line.Y2)
                        {
                            md_Declarations.PGOOD_IP[4, Convert.ToInt32(Name)] = 0;
                        }
                        else
                        {
                            md_Declarations.PGOOD_IP[4, Convert.ToInt32(Name)] = 1;
                        }
                        ok = md_Conversion.Set_Val("PGOOD IP", Convert.ToInt32(Name));
                        break;

                    case "Line_Switch6_Gate1":
                        if (line.Y1 == line.Y2)
                        {
                            md_Declarations.PGOOD_IP[5, Convert.ToInt32(Name)] = 0;
                        }
                        else
                        {
                            md_Declarations.PGOOD_IP[5, Convert.ToInt32(Name)] = 1;
                        }
                        ok = md_Conversion.Set_Val("PGOOD IP", Convert.ToInt32(Name));
                        break;

                    case "Line_Switch7_Gate1":
                        if (line.Y1 == line.Y2)
                        {
                            md_Declarations.PGOOD_IP[6, Convert.ToInt32(Name)] = 0;
                        }
                        else
                        {
                            md_Declarations.PGOOD_IP[6, Convert.ToInt32(Name)] = 1;
                        }
                        ok = md_Conversion.Set_Val("PGOOD IP", Convert.ToInt32(Name));
                        break;

                    case "Line_Switch8_Gate1":
                        if (line.Y1 == line.Y2)
                        {
                            md_Declarations.PGOOD_IP[7, Convert.ToInt32(Name)] = 0;
                        }
                        else
                        {
                            md_Declarations.PGOOD_IP[7, Convert.ToInt32(Name)] = 1;
                        }
                        ok = md_Conversion.Set_Val("PGOOD IP", Convert.ToInt32(Name));
                        break;
                    #endregion
                    #region Gate2
                    case "Line_Switch1_Gate2":
                        if (line.Y1 == line.Y2)
                        {
                            md_Declarations.ACOK_IP[0, Convert.ToInt32(Name)] = 0;
                        }
                        else
                        {
                            md_Declarations.ACOK_IP[0, Convert.ToInt32(Name)] = 1;
                        }
                        ok = md_Conversion.Set_Val("ACOK IP", Convert.ToInt32(Name));
                        break;

                    case "Line_Switch2_Gate2":
                        if (line.Y1 == line.Y2)
                        {
                            md_Declarations.ACOK_IP[1, Convert.ToInt32(Name)] = 0;
                        }
                        else
                        {
                            md_Declarations.ACOK_IP[1, Convert.ToInt32(Name)] = 1;
                        }
                        ok = md_Conversion.Set_Val("ACOK IP", Convert.ToInt32(Name));
                        break;

                    case "Line_Switch3_Gate2":
                        if (line.Y1 == line.Y2)
                        {
                            md_Declarations.ACOK_IP[2, Convert.ToInt32(Name)] = 0;
                        }
                        else
                        {
                            md_Declarations.ACOK_IP[2, Convert.ToInt32(Name)] = 1;
                        }
                        ok = md_Conversion.Set_Val("ACOK IP", Convert.ToInt32(Name));
                        break;

                    case "Line_Switch4_Gate2":
                        if (line.Y1 == line.Y2)
                        {
                            md_Declarations.ACOK_IP[3, Convert.ToInt32(Name)] = 0;
                        }
                        else
                        {
                            md_Declarations.ACOK_IP[3, Convert.ToInt32(Name)] = 1;
                        }
                        ok = md_Conversion.Set_Val("ACOK IP", Convert.ToInt32(Name));
                        break;

                    case "Line_Switch5_Gate2":
                        if (line.Y1 == line.Y2)
                        {
                            md_Declarations.ACOK_IP[4, Convert.ToInt32(Name)] = 0;
                        }
                        else
                        {
                            md_Declarations.ACOK_IP[4, Convert.ToInt32(Name)] = 1;
                        }
                        ok = md_Conversion.Set_Val("ACOK IP", Convert.ToInt32(Name));
                        break;

                    case "Line_Switch6_Gate2":
                        if (line.Y1 == line.Y2)
                        {
                            md_Declarations.ACOK_IP[5, Convert.ToInt32(Name)] = 0;
                        }
                        else
                        {
                            md_Declarations.ACOK_IP[5, Convert.ToInt32(Name)] = 1;
                        }
                        ok = md_Conversion.Set_Val("ACOK IP", Convert.ToInt32(Name));
                        break;

                    case "Line_Switch7_Gate2":
                        if (line.Y1 == line.Y2)
                        {
                            md_Declarations.ACOK_IP[6, Convert.ToInt32(Name)] = 0;
                        }
                        else
                        {
                            md_Declarations.ACOK_IP[6, Convert.ToInt32(Name)] = 1;
                        }
                        ok = md_Conversion.Set_Val("ACOK IP", Convert.ToInt32(Name));
                        break;

                    case "Line_Switch8_Gate2":
                        if (line.Y1 == line.Y2)
                        {
                            md_Declarations.ACOK_IP[7, Convert.ToInt32(Name)] = 0;
                        }
                        else
                        {
                            md_Declarations.ACOK_IP[7, Convert.ToInt32(Name)] = 1;
                        }
                        ok = md_Conversion.Set_Val("ACOK IP", Convert.ToInt32(Name));
                        break;
                    #endregion
                }

                // SwitchLines also runs for any name not matched above, so every other Border
                // toggles its line even when no value is stored.
                SwitchLines(line);


            }
        }

        /// <summary>
        /// Only the five combo box values are written again here. The switch, polarity, software
        /// and type settings were already sent when they were clicked.
        /// </summary>
        private void apply_changes()
        {
            bool ok = false;
            #region Switch Masks
            md_Declarations.RUR[Convert.ToInt32(Name)] = Convert.ToInt32(comboBox_Read_Update_Rate.SelectedIndex);
            ok = md_Conversion.Set_Val("RUR", Convert.ToInt32(Name));


            md_Declarations.PSOFF_Del[Convert.ToInt32(Name)] = Convert.ToInt32(comboBox_PSOFF_Delay.SelectedIndex);
            ok = md_Conversion.Set_Val("PSOFF Del", Convert.ToInt32(Name));

            md_Declarations.PSON_Del[Convert.ToInt32(Name)] = Convert.ToInt32(comboBox_PSON_Delay.SelectedIndex);
            ok = md_Conversion.Set_Val("PSON Del", Convert.ToInt32(Name));



            md_Declarations.ACOK_Deb[Convert.ToInt32(Name)] = Convert.ToInt32(comboBox_Debounce2.SelectedIndex);
            ok = md_Conversion.Set_Val("ACOK Deb", Convert.ToInt32(Name));

            md_Declarations.PGOOD_Deb[Convert.ToInt32(Name)] = Convert.ToInt32(comboBox_Debounce1.SelectedIndex);
            ok = md_Conversion.Set_Val("PGOOD Deb", Convert.ToInt32(Name));
            #endregion

        }

        void CloseButton(object sender, RoutedEventArgs e)
        {
            // Values are written before the control is collapsed and its footer button is removed.
            apply_changes();
            Visibility = Visibility.Collapsed;
            Window mainWindow = Application.Current.MainWindow;
            (mainWindow as MainWindow)?.FooterButtonRemove((sender as Button).Name.ToString());
        }
    }
}
