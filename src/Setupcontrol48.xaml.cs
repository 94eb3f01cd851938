/*
 * Shows a board schematic whose labels hold component values, lets the user edit those values
 * through dialogs, and turns them into device scaling settings. Form_Setup reads
 * md_Declarations.Board for the index parsed from Name, converts each entry with
 * Board_Conversion("Dis", …) and writes it into the matching Board{i} text block. Click handlers
 * convert user input back with "Val" and store it, then rerun VIN_Setup, VOUT_Setup or IIN_Sense.
 * Those methods split a ratio into an exponent and a mantissa and write it through Set_Val. Shared
 * state includes the per-board arrays, the static sense/source flags, the drawn source lines and a
 * topology switch that swaps the main tab for the bridgeless control.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Point = System.Windows.Point;
using Border = System.Windows.Controls.Border;
using Color = System.Windows.Media.Color;
using Brushes = System.Windows.Media.Brushes;
using UserControl = System.Windows.Controls.UserControl;
using MessageBox = System.Windows.MessageBox;
using Application = System.Windows.Application;
using Window = System.Windows.Window;
using Button = System.Windows.Controls.Button;

namespace ADP1047_Project
{
    /// <summary>
    /// Interaction logic for SetupControl48.xaml
    /// </summary>
    public partial class SetupControl48 : UserControl
    {
        private DispatcherTimer _timer;

        /// <summary>
        /// Static, so every instance of this control shares one pair. They are held as the strings
        /// "True"/"False" because that is the form the ILIM dialog takes, and Form_Setup and
        /// ILIMBorder_MouseLeftButtonUp always set them to opposite values.
        /// </summary>
        static string SenseSelected = "True";
        static string SourceSelected = "False";

        /// <summary>
        /// Position saved by Button_MouseEnter and restored by Button_MouseLeave; one pair serves
        /// every hovered border, so it relies on enter and leave arriving for one border at a time.
        /// </summary>
        double currentLeft;
        double currentTop;



        /// <summary>
        /// Extra wiring drawn on circuitCanvas in source mode. Both are null when nothing is drawn
        /// and both are set when it is, so null checks on the pair decide whether to draw or
        /// remove.
        /// </summary>
        private Line line1 = null, line2 = null;
        Image registerImage = null;
        Border Border_ILIM_Resistor = null;
        TextBlock ILIM_TextBlock = null, textBlock2 = null;

        /// <summary>
        /// This field hides the inherited element Name, so every Conversions.ToInteger(Name) in
        /// this class reads this string; "0" gives index 0 into the per-board arrays.
        /// </summary>
        public string Name = "0";

       
        /// <summary>
        /// Holds the tab built for the bridgeless control when the topology switches.
        /// </summary>
        TabItem _tabUserPage;

        /// <summary>
        /// Construction order matters: values are loaded, shown, turned into scaling settings and
        /// only then summarised in the labels.
        /// </summary>
        public SetupControl48()
        {
            InitializeComponent();

            // Loads the board values from EEPROM only when the flag for this index is false, so
            // Form_Setup and the scaling methods below work on loaded data.
            if (md_Declarations.Load_Board_47[Conversions.ToInteger(Name)] == false)
                md_Load_Save.Load_Board_EEPROM(Conversions.ToInteger(Name));
            // Form_Setup fills the text blocks, including Board7, which UpdateLabel later parses.
            // The three scaling methods read md_Declarations.Board directly, not the text.
            Form_Setup();
            VIN_Setup();
            VOUT_Setup();
            IIN_Sense();

            // The second inductor's labels start as copies so both inductor symbols show one value
            // pair.
            Board8_1.Text = Board8.Text;
            Board9_1.Text = Board9.Text;

            sourceellipse.Visibility = System.Windows.Visibility.Visible;
            sourcerect.Visibility = System.Windows.Visibility.Visible;

            // Must follow Form_Setup, because float.Parse(Board7.Text) needs the text that
            // Form_Setup wrote.
            UpdateLabel();
            // Set up the timer to trigger events every 100 ms
            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromSeconds(0.1); // Set the interval to 0.1 second
            _timer.Tick += Timer_Tick; // Hook up the event handler
            _timer.Start(); // Start the timer

            // The main window's title and its save, load and scan tooltips are replaced each time
            // one of these controls is constructed.
            md_Declarations.mainWindow.Title = " Contoso Electronics, Inc. - ADP1048 - Digital Power Factor Correction - Version : 3. 0. 1";
            md_Declarations.mainWindow.saveregister.ToolTip = "Save Register and Board Settings from ADP1048 to a '.48d' file";
            md_Declarations.mainWindow.loadregister.ToolTip = "Load Register and Board Settings from ADP1048 to a '.48d' file";
            md_Declarations.mainWindow.scanButton.ToolTip = "Scan for ADP1048";

            // Focus on load lets the KeyDown handler receive Enter without the user clicking
            // first.
            Loaded += (sender, e) => Focus();
            KeyDown += OnKeyDownHandler;
        }
 
        /// <summary>
        /// Any mouse press refreshes the summary labels from the current register values.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            UpdateLabel();
        }
        private void Timer_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each Get_Val call refreshes the md_Declarations array that the following line reads, so
        /// each read must stay after its Get_Val.
        /// </summary>
        private void UpdateLabel()
        {
            // Update the labels with the current register values
            md_Conversion.Get_Val("vinon thresh", Conversions.ToInteger(Name));
            // In WPF label content a single underscore marks an access key, so the doubled
            // underscore is what displays one literal underscore.
            VinOn_lbl.Content = "VIN__ON = " + md_Declarations.VINON[Conversions.ToInteger(Name)] + "Vrms";

            md_Conversion.Get_Val("vinovf thresh", Conversions.ToInteger(Name));
            VinOV_lbl.Content = "VIN__OV = " + md_Declarations.VINOVF[Conversions.ToInteger(Name)] + "Vrms";

            md_Conversion.Get_Val("VOUT_Set", Conversions.ToInteger(Name));
            Vout_lbl.Content = "VOUT = " + md_Declarations.VOUT_Set[Conversions.ToInteger(Name)] + "V";

            md_Conversion.Get_Val("low p thresh", Conversions.ToInteger(Name));
            // POUT = VOUT² / Board7 (in ohms), rounded to an integer; e.g. 380 V into 1000 Ω gives
            // 144.4, shown as 144 W. float.Parse uses the current culture and throws on empty or
            // non-numeric text. A zero load gives infinity, which is shown as it is.
            double Po = Math.Round(md_Declarations.VOUT_Set[Conversions.ToInteger(Name)] * md_Declarations.VOUT_Set[Conversions.ToInteger(Name)] / float.Parse(Board7.Text));
            Pout_lbl.Content = "POUT = " + Po.ToString() + "W"; ;
        }
        
        /// <summary>
        /// Returns the shared static flag, so the answer reflects the last choice made in any
        /// instance.
        /// </summary>
        public string IsSourceSelected()
        {
            return SourceSelected;
        }
        /// <summary>
        /// Enter recomputes the labels, for example after a dialog has changed Board7; marking the
        /// event handled stops it from bubbling further.
        /// </summary>
        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                UpdateLabel();
                e.Handled = true; // Mark the event as handled to prevent further processing
            }
        }
        /// <summary>
        /// Runs from the constructor and again when the topology prompt is answered "No", so
        /// everything it draws must tolerate being repeated.
        /// </summary>
        public void Form_Setup()
        {
            if(md_Declarations.Dev_Type == "ADP1048")
            {
                // Reads the topology register for the device type tested here, before the loop
                // checks entry 14.
                md_Conversion.Get_Val("Topo", Conversions.ToInteger(Name));

            }

            // Calls Get_Val again for every device type and writes its return value to the
            // console.
            Console.WriteLine(md_Conversion.Get_Val("Topo", Conversions.ToInteger(Name)));

            md_Conversion.Get_Val("ILIM Sense", Conversions.ToInteger(Name));
            // Converted to a string so the check below can compare it with "1".
            string ILIMSense = md_Declarations.ILIM_Sense[Conversions.ToInteger(Name)].ToString();

            // Covers entries 0 to 20 inclusive, 21 in all.
            for (int i = 0; i <= 20; i++)
            {
                float Result;
                // Converts the stored value to display form, rounded to one decimal.
                Result = (float)Math.Round(md_Conversion.Board_Conversion("Dis", i, md_Declarations.Board[i, Conversions.ToInteger(Name)]), 1);
                if(md_Declarations.Dev_Type == "ADP1048")
                {
                    if (i == 14)
                    {
                        // The right side is 0 & an integer, which is always 0, so any display
                        // value above 1 becomes 0. For example, 3.0 is shown as 0 and does not
                        // trigger the bridgeless page.
                        if (Result > 1) Result = 0 & Conversions.ToInteger(md_Declarations.Board[i, Conversions.ToInteger(Name)] == 0);
                        // Only a value that rounds to exactly 1 matches. For example, 0.96 rounds
                        // to 1.0, prints as "1", and switches to the bridgeless control.
                        if (Result.ToString() == "1")
                        {
                            // Replaces every tab in MainTab with the bridgeless control; this
                            // control still finishes the loop and the rest of its setup.
                            Window mainWindow = Application.Current.MainWindow;
                            (mainWindow as MainWindow).MainTab.Items.Clear();
                            BridgelessSetupControl48 userControl = new BridgelessSetupControl48();
                            // Create a new TabItem
                            _tabUserPage = new TabItem
                            {
                                Content = userControl
                            };

                            // Add the new TabItem to the TabControl

                            (mainWindow as MainWindow).MainTab.Items.Add(_tabUserPage);
                            (mainWindow as MainWindow).MainTab.Items.Refresh();
                            (mainWindow as MainWindow).BridgelessSetup(userControl);
                        }
                        // Entry 14 is never written to a text block for this device type.
                        continue;
                    }
                    string textBlockName = "Board" + i.ToString();
                    // Entries with no text block of that name are skipped silently.
                    TextBlock textBlock = (TextBlock)this.FindName(textBlockName);
                    if (textBlock != null)
                    {
                        textBlock.Text = Result.ToString();
                    }


                   
                }
                else
                {
                    // For other device types, entries 13 and 14 are left undisplayed.
                    switch(i)
                    {
                        case 13:
                            break;
                        case 14:
                            break;
                        default:
                            string textBlockName = "Board" + i.ToString();
                            TextBlock textBlock = (TextBlock)this.FindName(textBlockName);
                            if (textBlock != null)
                            {
                                textBlock.Text = Result.ToString();
                            }
                            break;
                    }
                    
                }
               
            }

           
            // ILIM sense "1" means source mode: the flags flip and the extra wiring is drawn.
            if (ILIMSense == "1")
            {
                SourceSelected = "True";
                SenseSelected = "False";
                // The null check stops a second pair of lines being added when Form_Setup runs
                // again.
                if(line1 == null && line2 == null)
                {
                    Sourceellip48.Visibility = System.Windows.Visibility.Visible;
                    // A vertical segment at x 302 from y 150 up to 92.5, then a horizontal one at
                    // y 92.5 to x 500; ILIMBorder_MouseLeftButtonUp draws the same geometry.
                    Point p1 = new Point(302, 150);
                    Point p2 = new Point(302, 92.5);
                    Point p3 = new Point(302, 92.5);
                    Point p4 = new Point(500, 92.5);
                    BrushConverter brushConverter = new BrushConverter();
                    Brush brush = (Brush)brushConverter.ConvertFromString("#FF9D9D9D");
                    line1 = new Line
                    {
                        X1 = p1.X,
                        Y1 = p1.Y,
                        X2 = p2.X,
                        Y2 = p2.Y
                    };
                    line1.Stroke = brush;
                    line1.StrokeThickness = 1.5;
                    line2 = new Line
                    {
                        X1 = p3.X,
                        Y1 = p3.Y,
                        X2 = p4.X,
                        Y2 = p4.Y
                    };
                    line2.Stroke = brush;
                    line2.StrokeThickness = 1.5;
                    circuitCanvas.Children.Add(line1);
                    circuitCanvas.Children.Add(line2);
                }
            }
        }
        /// <summary>
        /// The sender must be a Border; any other sender leaves border null and the next line
        /// throws. Alpha 0x50 (80 of 255) gives a translucent blue highlight.
        /// </summary>
        private void MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Border border = sender as Border;
            Color customColor = Color.FromArgb(0x50, 0x00, 0x00, 0xB4);

            // Apply the color to the border background
            border.Background = new SolidColorBrush(customColor);
            border.Cursor = Cursors.Hand;
        }
        private void MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Border border = sender as Border;
            // Clear the border background
            border.Background = Brushes.Transparent;
            border.Cursor = Cursors.Arrow;
            // Leaving a hover border copies every value label into Declaration.Board.
            SaveData();
        }
        /// <summary>
        /// Buttons only get a hand cursor. Borders are nudged up and left and darkened, and their
        /// original position is kept for Button_MouseLeave.
        /// </summary>
        private void Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (sender is Button button)
            {
                button.Cursor = Cursors.Hand;
            }
            if (sender is Border border)
            {
                border.Cursor = Cursors.Hand;
                // With Left 100 and Top 40, the border moves to 97 and 37 and returns to 100 and
                // 40 on leave.
                long verticalBias = -3;  // Adjust this value to control the upward bias
                long horizontalBias = -3;  // Adjust this value to control the horizontal bias
                                           // Store the current position of the border
                currentLeft = Canvas.GetLeft(border);
                currentTop = Canvas.GetTop(border);

                // Apply the upward bias and horizontal bias to the border's position
                double newLeft = currentLeft + horizontalBias;
                double newTop = currentTop + verticalBias;
                Canvas.SetLeft(border, newLeft);
                Canvas.SetTop(border, newTop);
                BrushConverter converter = new BrushConverter();
                Brush brush = (Brush)converter.ConvertFromString("#FF2C2C2C");

                border.Background = brush;
            }
        }
        /// <summary>
        /// Restores the position saved on enter; the background is always set to this fixed colour,
        /// whatever it was before the hover.
        /// </summary>
        private void Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (sender is Button button)
            {
                button.Cursor = Cursors.Arrow;
            }

            if (sender is Border border)
            {
                border.Cursor = Cursors.Arrow;
                Canvas.SetLeft(border, currentLeft);
                Canvas.SetTop(border, currentTop);
                BrushConverter converter = new BrushConverter();
                Brush brush = (Brush)converter.ConvertFromString("#FF085E80");

                border.Background = brush;

            }
        }

        /// <summary>
        /// Asks for a topology. "Bridgeless" needs a confirmation because it changes the PWM
        /// settings; any other choice only resets entry 14.
        /// </summary>
        private void BridgeBorder_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Open the input dialog window
            var inputWindow = new TopologyInputWindow();

            bool samePage = false;
            if (inputWindow.ShowDialog() == true)
            {
                // Retrieve the selected option from the input window
                string userInput = inputWindow.SelectedOption;
                if (userInput == "Bridgeless")
                {
                    Window mainWindow = Application.Current.MainWindow;
                    MessageBoxResult result = MessageBox.Show("Changing the topology will change the PWM settings, Do you want to proceed?", "Warning",
                        MessageBoxButton.YesNoCancel, MessageBoxImage.Warning, MessageBoxResult.None);
                    switch (result)
                    {
                        // Yes sets entry 14 and Topo to 1, writes Topo to the device, replaces the
                        // tab content with the bridgeless control, and replaces the top of
                        // previousUserControls with it so navigation returns to the new page.
                        case MessageBoxResult.Yes:
                            md_Declarations.Board[14, Conversions.ToInteger(Name)] = 1f;
                            md_Declarations.Topo[Conversions.ToInteger(Name)] = 1;
                            md_Conversion.Set_Val("Topo", Conversions.ToInteger(Name));
                            (mainWindow as MainWindow).MainTab.Items.Clear();
                            BridgelessSetupControl48 userControl = new BridgelessSetupControl48();
                            // Create a new TabItem
                            _tabUserPage = new TabItem
                            {
                                Content = userControl
                            };

                            // Add the new TabItem to the TabControl

                            (mainWindow as MainWindow).MainTab.Items.Add(_tabUserPage);
                            (mainWindow as MainWindow).MainTab.Items.Refresh();
                            (mainWindow as MainWindow).BridgelessSetup(userControl);
                            (mainWindow as MainWindow).previousUserControls.Pop();
                            (mainWindow as MainWindow).previousUserControls.Push(userControl);
                            break;
                        // No reruns Form_Setup to redisplay the current values; Cancel changes
                        // nothing.
                        case MessageBoxResult.No:
                            Form_Setup();
                            break;
                    }
                }
                else
                {
                    // For the device type tested here, a non-bridgeless choice stores the "Val"
                    // form of 0 in entry 14, so the next Form_Setup will not switch pages. No
                    // Set_Val follows here.
                    if (md_Declarations.Dev_Type == "ADP1048")
                        md_Declarations.Board[14, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 14, 0f);
                }
            }
        }
        /// <summary>
        /// Edits entry 5 and the ILIM mode. The dialog receives the current text and the shared
        /// flags, and the value is stored whatever mode is picked.
        /// </summary>
        private void ILIMBorder_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Open the input dialog window
            var inputWindow = new ILIM_InputWindow
            {
                // Pass the current value as the default value
                Value = Board5.Text,
                CSTrim_frm = KOhmTextBlock.Text,
                Sense = SenseSelected,
                Source = SourceSelected
            };


            if (inputWindow.ShowDialog() == true)
            {
                // Retrieve the selected option from the input window
                string selectedOption = inputWindow.SelectedOption;
                // Retrieve the user input from the input window
                string userInput = inputWindow.UserInput;

                // Update the register value and label with the user input
                Board5.Text = userInput;

                // Board_Conversion with "Val" turns the entered display value into stored form,
                // the direction opposite to "Dis" in Form_Setup. Non-numeric input never gets
                // here: the dialog closes as a cancel on it.
                md_Declarations.Board[5, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 5, Conversions.ToSingle(userInput));
                // Source mode shows all three source shapes, writes ILIM sense 1 to the device and
                // draws the wiring if it is absent.
                if (selectedOption == "Source")
                {
                    Sourceellip48.Visibility = System.Windows.Visibility.Visible;
                    sourceellipse.Visibility = System.Windows.Visibility.Visible;
                    sourcerect.Visibility = System.Windows.Visibility.Visible;
                    md_Declarations.ILIM_Sense[Conversions.ToInteger(Name)] = 1;
                    md_Conversion.Set_Val("ILIM Sense", Conversions.ToInteger(Name));
                    SourceSelected = "True";
                    SenseSelected = "False";
                    if (line1 == null && line2 == null)
                    {
                        Point p1 = new Point(302, 150);
                        Point p2 = new Point(302, 92.5);
                        Point p3 = new Point(302, 92.5);
                        Point p4 = new Point(500, 92.5);
                        BrushConverter brushConverter = new BrushConverter();
                        Brush brush = (Brush)brushConverter.ConvertFromString("#FF9D9D9D");
                        line1 = new Line
                        {
                            X1 = p1.X,
                            Y1 = p1.Y,
                            X2 = p2.X,
                            Y2 = p2.Y
                        };
                        line1.Stroke = brush;
                        line1.StrokeThickness = 1.5;
                        line2 = new Line
                        {
                            X1 = p3.X,
                            Y1 = p3.Y,
                            X2 = p4.X,
                            Y2 = p4.Y
                        };
                        line2.Stroke = brush;
                        line2.StrokeThickness = 1.5;
                        circuitCanvas.Children.Add(line1);
                        circuitCanvas.Children.Add(line2);
                    }

                }
                // Sense mode hides the source shapes, writes ILIM sense 0 and removes the wiring.
                // Options other than "Source" and "Sense" change only entry 5.
                if (selectedOption == "Sense")
                {
                    Sourceellip48.Visibility = System.Windows.Visibility.Hidden;
                    sourceellipse.Visibility = System.Windows.Visibility.Hidden;
                    sourcerect.Visibility = System.Windows.Visibility.Hidden;
                    md_Declarations.ILIM_Sense[Conversions.ToInteger(Name)] = 0;
                    md_Conversion.Set_Val("ILIM Sense", Conversions.ToInteger(Name));
                    SourceSelected = "False";
                    SenseSelected = "True";
                    // The lines are set back to null after removal so a later Source choice can
                    // draw them again.
                    if (line1 != null && line2 != null)
                    {
                        circuitCanvas.Children.Remove(line1);
                        circuitCanvas.Children.Remove(line2);
                        line1 = null;
                        line2 = null;
                    }
                }
            }
        }
        /// <summary>
        /// One dialog instance serves every resistor. The sender matches at most one border, so the
        /// dialog is shown at most once; each branch pairs a border with one Board entry and the
        /// scaling method that depends on it.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            var inputWindow = new ResistorInputWindow();
            string userInput = null;
            // Border_Register1 edits entry 6, in the unit shown by MOhmTextBlock.
            if (border == Border_Register1)
            {
                // Open the input dialog window

                // Pass the current value as the default value
                inputWindow.Value = Board6.Text;
                inputWindow.CSTrim_frm = MOhmTextBlock.Text;

                if (inputWindow.ShowDialog() == true)
                {
                    // Retrieve the user input from the input window
                    userInput = inputWindow.UserInput;

                    // Update the register value and label with the user input
                    Board6.Text = userInput;

                    md_Declarations.Board[6, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 6, Conversions.ToSingle(userInput));
                    // A new sense resistor always recomputes the current scaling.
                    IIN_Sense();
                }
            }
            // Entry 12 is stored without any scaling recomputation.
            if (border == Border_Resistor12)
            {
                // Open the input dialog window

                // Pass the current value as the default value
                inputWindow.Value = Board12.Text;
                inputWindow.CSTrim_frm = MOhmTextBlock.Text;


                if (inputWindow.ShowDialog() == true)
                {
                    // Retrieve the user input from the input window
                    userInput = inputWindow.UserInput;

                    // Update the register value and label with the user input
                    Board12.Text = userInput;


                    md_Declarations.Board[12, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 12, Conversions.ToSingle(userInput));
                }
            }
            // Entry 1 is the numerator term of the VIN ratio, so VIN_Setup reruns.
            if (border == Border_Register3)
            {
                // Open the input dialog window

                // Pass the current value as the default value
                inputWindow.Value = Board1.Text;
                inputWindow.CSTrim_frm = KOhmTextBlock.Text;


                if (inputWindow.ShowDialog() == true)
                {
                    // Retrieve the user input from the input window
                    userInput = inputWindow.UserInput;

                    // Update the register value and label with the user input
                    Board1.Text = userInput;


                    md_Declarations.Board[1, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 1, Conversions.ToSingle(userInput));
                    VIN_Setup();
                }
            }
            // Entry 2 is both numerator and denominator of the VIN ratio, so VIN_Setup reruns.
            if (border == Border_Register4)
            {
                // Open the input dialog window

                // Pass the current value as the default value
                inputWindow.Value = Board2.Text;
                inputWindow.CSTrim_frm = KOhmTextBlock.Text;

                if (inputWindow.ShowDialog() == true)
                {
                    // Retrieve the user input from the input window
                    userInput = inputWindow.UserInput;

                    // Update the register value and label with the user input
                    Board2.Text = userInput;


                    md_Declarations.Board[2, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 2, Conversions.ToSingle(userInput));
                    VIN_Setup();
                }
            }
            // Entry 3 feeds the VOUT ratio, so VOUT_Setup reruns.
            if (border == Border_Register5)
            {
                // Open the input dialog window

                // Pass the current value as the default value
                inputWindow.Value = Board3.Text;
                inputWindow.CSTrim_frm = KOhmTextBlock.Text;

                if (inputWindow.ShowDialog() == true)
                {
                    // Retrieve the user input from the input window
                    userInput = inputWindow.UserInput;

                    // Update the register value and label with the user input
                    Board3.Text = userInput;


                    md_Declarations.Board[3, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 3, Conversions.ToSingle(userInput));
                    VOUT_Setup();
                }
            }
            // Entry 4 is both numerator and denominator of the VOUT ratio, so VOUT_Setup reruns.
            if (border == Border_Register6)
            {
                // Open the input dialog window

                // Pass the current value as the default value
                inputWindow.Value = Board4.Text;
                inputWindow.CSTrim_frm = KOhmTextBlock.Text;

                if (inputWindow.ShowDialog() == true)
                {
                    // Retrieve the user input from the input window
                    userInput = inputWindow.UserInput;

                    // Update the register value and label with the user input
                    Board4.Text = userInput;


                    md_Declarations.Board[4, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 4, Conversions.ToSingle(userInput));
                    VOUT_Setup();
                }
            }
            // Entry 7 is the load used for POUT in UpdateLabel; the label updates on the next
            // refresh, such as Enter or a mouse press.
            if (border == Border_Register7)
            {
                // Open the input dialog window

                // Pass the current value as the default value
                inputWindow.Value = Board7.Text;
                inputWindow.CSTrim_frm = OhmTextBlock.Text;

                if (inputWindow.ShowDialog() == true)
                {
                    // Retrieve the user input from the input window
                    userInput = inputWindow.UserInput;

                    // Update the register value and label with the user input
                    Board7.Text = userInput;


                    md_Declarations.Board[7, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 7, Conversions.ToSingle(userInput));
                }
            }
        }
        /// <summary>
        /// Edits the inductance (entry 8) and its ESR (entry 9). Both inductor symbols share these
        /// values, so the labels of either border are copied to the other.
        /// </summary>
        private void BorderInductor_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            // Open the input dialog window
            var inputWindow = new InductorInputWindow();
            // Pass the current value as the default value
            inputWindow.L1Value = Board8.Text;
            // The later assignments win, so the dialog starts from the Board8_1 and Board9_1 text,
            // which is kept equal to Board8 and Board9.
            inputWindow.L1Value = Board8_1.Text;
            inputWindow.ESRValue = Board9.Text;
            inputWindow.ESRValue = Board9_1.Text;

            if (inputWindow.ShowDialog() == true)
            {
                // Retrieve the user input from the input window
                string L1_userInput = inputWindow.L1UserInput;
                string ESR_userInput = inputWindow.ESRUserInput;
                // Whichever border was clicked, both label pairs end up with the entered text.
                if (border == Border_Inductor_1)
                {
                    Board8.Text = L1_userInput;
                    Board9.Text = ESR_userInput;
                    Board8_1.Text = Board8.Text;
                    Board9_1.Text = Board9.Text;
                }
                if (border == Border_Inductor_2)
                {
                    Board8_1.Text = L1_userInput;
                    Board9_1.Text = ESR_userInput;
                    Board8.Text = Board8_1.Text;
                    Board9.Text = Board9_1.Text;
                }
                // The stored entries are updated even if the sender matches neither inductor
                // border.
                md_Declarations.Board[8, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 8, Conversions.ToSingle(L1_userInput));
                md_Declarations.Board[9, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 9, Conversions.ToSingle(ESR_userInput));
            }
        }
        /// <summary>
        /// Edits the capacitance (entry 18) and its ESR (entry 19) through the capacitor dialog.
        /// </summary>
        private void BorderCapacitor_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            // Open the input dialog window
            var inputWindow = new CapacitorInputWindow
            {
                // Pass the current value as the default value
                CValue = Board18.Text,
                ESRValue = Board19.Text

            };

            if (inputWindow.ShowDialog() == true)
            {
                // Retrieve the user input from the input window
                string C_userInput = inputWindow.CUserInput;
                string ESR_userInput = inputWindow.ESRUserInput;
                if (border == Border_Capacitor)
                {
                    Board18.Text = C_userInput;
                    Board19.Text = ESR_userInput;


                }
                // Stored whether or not the sender is Border_Capacitor; only the label update
                // depends on it.
                md_Declarations.Board[18, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 18, Conversions.ToSingle(C_userInput));
                md_Declarations.Board[19, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 19, Conversions.ToSingle(ESR_userInput));
            }
        }
        /// <summary>
        /// Copies the label text, not the converted values, into the separate one-dimensional
        /// Declaration.Board store, indexed by Board entry number.
        /// </summary>
        private void SaveData()
        {
            Declaration.Board[3] = Board3.Text;
            Declaration.Board[4] = Board4.Text;
            Declaration.Board[5] = Board5.Text;
            Declaration.Board[6] = Board6.Text;
            Declaration.Board[7] = Board7.Text;
            Declaration.Board[8] = Board8.Text;
            // Entries 8 and 9 take the second inductor's text, since it is assigned last; the
            // inductor handler keeps both texts equal.
            Declaration.Board[8] = Board8_1.Text;
            Declaration.Board[9] = Board9.Text;
            Declaration.Board[9] = Board9_1.Text;
            Declaration.Board[1] = Board1.Text;
            Declaration.Board[2] = Board2.Text;
            Declaration.Board[18] = Board18.Text;
            Declaration.Board[19] = Board19.Text;
        }
        /// <summary>
        /// Hides this control and asks the main window to remove the footer button named after the
        /// sender, which must be a Button.
        /// </summary>
        private void CloseButton(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            Window mainWindow = Application.Current.MainWindow;
            (mainWindow as MainWindow).FooterButtonRemove((sender as Button).Name.ToString());
        }
        /// <summary>
        /// Uses the capacitor dialog and writes entries 18 and 19, the same as
        /// BorderCapacitor_MouseLeftButtonUp.
        /// </summary>
        private void Border_ResistorNew_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            // Open the input dialog window
            var inputWindow = new CapacitorInputWindow
            {
                // Pass the current value as the default value
                CValue = Board18.Text,
                ESRValue = Board19.Text

            };

            if (inputWindow.ShowDialog() == true)
            {
                // Retrieve the user input from the input window
                string C_userInput = inputWindow.CUserInput;
                string ESR_userInput = inputWindow.ESRUserInput;
                if (border == Border_Capacitor)
                {
                    Board18.Text = C_userInput;
                    Board19.Text = ESR_userInput;


                }
                md_Declarations.Board[18, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 18, Conversions.ToSingle(C_userInput));
                md_Declarations.Board[19, Conversions.ToInteger(Name)] = md_Conversion.Board_Conversion("Val", 19, Conversions.ToSingle(ESR_userInput));
            }
        }

        /// <summary>
        /// Refreshes the labels once the control is loaded.
        /// </summary>
        private void UserControl1_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateLabel();
        }
        /// <summary>
        /// Turns the entry 1 and entry 2 ratio into the VIN scale exponent and mantissa and writes
        /// them to the device.
        /// </summary>
        public void VIN_Setup()
        {
            float Scale;
            float VIN_Scale;
            // (Board1 + Board2) / Board2; for example, 1000 and 1 give 1001. Float division by a
            // zero entry 2 yields infinity or NaN rather than throwing.
            VIN_Scale = (md_Declarations.Board[1, Conversions.ToInteger(Name)] + md_Declarations.Board[2, Conversions.ToInteger(Name)]) / md_Declarations.Board[2, Conversions.ToInteger(Name)];

            Scale = md_Conversion.EXP_Select(VIN_Scale, 1024);

            md_Declarations.VIN_Scale_Exponent[Conversions.ToInteger(Name)] = Scale;

            // The mantissa is the ratio divided by 2^exponent, so mantissa × 2^exponent reproduces
            // the ratio.
            md_Declarations.VIN_Scale_Mantissa[Conversions.ToInteger(Name)] = (float)(VIN_Scale / Math.Pow(2, Scale));

            md_Conversion.Set_Val("VIN_Settings", Conversions.ToInteger(Name));
        }
        /// <summary>
        /// Builds the current-sense scaling from the sense resistor (entry 6), writes it, then
        /// reads the CS range to derive the IIN settings exponent.
        /// </summary>
        public void IIN_Sense()
        {
            float Sense_exp, IIN_Scale;
            // For this device type the bridge flag in entry 14 picks the formula; for any other
            // device type, Topo does. Both bridgeless cases use entry 15 / entry 6, and the others
            // use 1 / entry 6.
            if (md_Declarations.Dev_Type == "ADP1047")
            {
                if (md_Declarations.Board[14, Conversions.ToInteger(Name)] == 1)
                {
                    IIN_Scale = md_Declarations.Board[15, Conversions.ToInteger(Name)] / md_Declarations.Board[6, Conversions.ToInteger(Name)];
                }
                else
                {
                    IIN_Scale = 1 / md_Declarations.Board[6, Conversions.ToInteger(Name)];
                }
            }
            else if(md_Declarations.Topo[Conversions.ToInteger(Name)] == 1)
            {
                IIN_Scale = md_Declarations.Board[15, Conversions.ToInteger(Name)] / md_Declarations.Board[6, Conversions.ToInteger(Name)];
            }
            else
            {
                IIN_Scale = 1 / md_Declarations.Board[6, Conversions.ToInteger(Name)];
            }

            // The ladder picks exponent k − 9 for a scale in [2^k, 2^(k+1)) with k from 0 to 6,
            // which puts the mantissa in [512, 1024). Scales below 1 use −10, and 128 or more use
            // −2.
            if (IIN_Scale < 1)
            {
                Sense_exp = -10;
            }
            else if (IIN_Scale < 2)
            {
                Sense_exp = -9;
            }
            else if (IIN_Scale < 4)
            {
                Sense_exp = -8;
            }
            else if (IIN_Scale < 8)
            {
                Sense_exp = -7;
            }
            else if (IIN_Scale < 16)
            {
                Sense_exp = -6;
            }
            else if (IIN_Scale < 32)
            {
                Sense_exp = -5;
            }
            else if (IIN_Scale < 64)
            {
                Sense_exp = -4;
            }
            else if (IIN_Scale < 128)
            {
                Sense_exp = -3;
            }
            else
            {
                Sense_exp = -2;
            }
            md_Declarations.IIN_Sense_Exponent[Conversions.ToInteger(Name)] = Sense_exp;

            // For example, entry 6 of 0.1 gives a scale of 10, exponent −6 and mantissa 10 × 64 =
            // 640. A zero entry 6 gives an infinite scale, exponent −2 and an infinite mantissa.
            md_Declarations.IIN_Sense_Mantissa[Conversions.ToInteger(Name)] = (float)(IIN_Scale / Math.Pow(2, Sense_exp));



            // The sense values are written first. "CS Range" must be read next because
            // IIN_Settings uses CS_Range_Val, which that read fills.
            md_Conversion.Set_Val("IIN Sense", Conversions.ToInteger(Name));
            md_Conversion.Get_Val("CS Range", Conversions.ToInteger(Name));


            md_Declarations.IIN_Settings_Exponent[Conversions.ToInteger(Name)] = md_Conversion.IIN_Settings(md_Declarations.CS_Range_Val[Conversions.ToInteger(Name)]);

            md_Conversion.Set_Val("IIN Settings", Conversions.ToInteger(Name));

        }
        /// <summary>
        /// Derives two exponent/mantissa pairs from the entry 3 and entry 4 ratio, one for the
        /// ratio (M) and one for its inverse (L), and writes both.
        /// </summary>
        public void VOUT_Setup()
        {
            float Exponent1, Exponent2;
            float Sense1, Sense2;
            // (Board3 + Board4) / Board4; for example, 99 and 1 give 100.
            Sense1 = (md_Declarations.Board[3, Conversions.ToInteger(Name)] + md_Declarations.Board[4, Conversions.ToInteger(Name)]) / md_Declarations.Board[4, Conversions.ToInteger(Name)];
            // Each step doubles the threshold. A ratio of 100 falls below 129, so the exponent is
            // −3 and the mantissa is 100 × 8 = 800.
            if (Sense1 < 65)
            {
                Exponent1 = -4;
            }
            else if (Sense1 < 129)
            {
                Exponent1 = -3;
            }
            else if (Sense1 < 257)
            {
                Exponent1 = -2;
            }
            else if (Sense1 < 513)
            {
                Exponent1 = -1;
            }
            else
            {
                Exponent1 = 0;
            }


            md_Declarations.VOUT_Scale_Exponent_M[Conversions.ToInteger(Name)] = Exponent1;

            md_Declarations.VOUT_Scale_Mantissa_M[Conversions.ToInteger(Name)] = (float)(Sense1 / Math.Pow(2, Exponent1));

            // The inverse ratio; 100 gives 0.01.
            Sense2 = 1 / Sense1;
            // The thresholds are 2^−6 through 2^−1. 0.01 is at most 0.015625, so the exponent is
            // −16.
            if (Sense2 <= 0.015625f)
            {
                Exponent2 = -16;
            }
            else if (Sense2 <= 0.03125f)
            {
                Exponent2 = -15;
            }
            else if (Sense2 <= 0.0625f)
            {
                Exponent2 = -14;
            }
            else if (Sense2 <= 0.125)
            {
                Exponent2 = -13;
            }
            else if (Sense2 <= 0.25f)
            {
                Exponent2 = -12;
            }
            else if (Sense2 <= 0.5f)
            {
                Exponent2 = -11;
            }
            else
            {
                Exponent2 = -10;
            }
            md_Declarations.VOUT_Scale_Exponent_L[Conversions.ToInteger(Name)] = Exponent2;

            // For 0.01 at exponent −16 the mantissa is 0.01 × 65536 = 655.36.
            md_Declarations.VOUT_Scale_Mantissa_L[Conversions.ToInteger(Name)] = (float)(Sense2 / Math.Pow(2, Exponent2));

            // Writes both pairs set above in one call, so both must be computed first.
            md_Conversion.Set_Val("VOUT_Settings", Conversions.ToInteger(Name));

        }
        /// <summary>
        /// Forwards the click to the main window's shared handler, then adds its footer button, in
        /// that order.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Window mainWindow = Application.Current.MainWindow;
            (mainWindow as MainWindow).CommonCode(sender, e);
            (mainWindow as MainWindow).FooterButtonAdd(sender, e);
        }
    }
}
