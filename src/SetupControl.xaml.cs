/*
 * Code-behind for a setup panel that shows board component values on a circuit drawing, lets the
 * user edit them through dialogs, and turns them into scale exponent and mantissa pairs for the
 * board picked by the Name index. The constructor calls md_Load_Save.Load_Board_EEPROM unless the
 * Load_Board_47 flag is already set. It then fills the Board TextBlocks in Form_Setup, computes
 * the input voltage, output voltage and input current scales, and refreshes the summary labels.
 * Each edit dialog writes its text back to a TextBlock, stores the converted value in
 * md_Declarations.Board, and reruns the matching scale method, which sends its results out through
 * md_Conversion.Set_Val. A current-limit resistor drawing is added to circuitCanvas while Source
 * is chosen and removed for Sense, with the choice kept in two static string flags shared by all
 * instances.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using Application = System.Windows.Application;
using Line = System.Windows.Shapes.Line;
using TextBox = System.Windows.Controls.TextBox;
using Button = System.Windows.Controls.Button;
using Brush = System.Windows.Media.Brush;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using Point = System.Windows.Point;
using ToolTip = System.Windows.Controls.ToolTip;

namespace ADP1047_Project
{
    /// <summary>
    /// Interaction logic for SetupControl.xaml
    /// </summary>
    public partial class SetupControl : System.Windows.Controls.UserControl

    {
        /// <summary>
        /// Canvas position of the border under the mouse, saved by Button_MouseEnter before it
        /// moves the border and restored by Button_MouseLeave. There is one shared pair, so it
        /// holds the position of the last border entered.
        /// </summary>
        private double currentLeft;
        private double currentTop;
        /// <summary>
        /// Parts of the current-limit resistor overlay, all null while Sense is chosen. Form_Setup
        /// and ILIMBorder_MouseLeftButtonUp test all three to decide whether to build the overlay
        /// or tear it down.
        /// </summary>
        private System.Windows.Shapes.Line line1 = null;
        private System.Windows.Shapes.Line line2 = null;
        private System.Windows.Controls.Image registerImage = null;
        private Border Border_ILIM_Resistor = null;
        /// <summary>
        /// Value text beside the overlay resistor. Unlike the other overlay fields it is not set
        /// back to null when the overlay is removed, so a later rebuild reuses this block and its
        /// text instead of reading Board[12] again.
        /// </summary>
        private TextBlock ILIM_TextBlock = null;
        private System.Windows.Controls.TextBlock textBlock2 = null;
        /// <summary>
        /// A DispatcherTimer raises Tick on the UI thread, here every 100 ms.
        /// </summary>
        private DispatcherTimer _timer;
        /// <summary>
        /// Tab created when the view switches to the bridgeless setup.
        /// </summary>
        private System.Windows.Controls.TabItem _tabUserPage = null;
        /// <summary>
        /// Static, so every SetupControl instance shares one Sense/Source choice. The values are
        /// the strings "True" and "False", passed to ILIM_InputWindow as they are and flipped
        /// together whenever the choice changes.
        /// </summary>
        private static string SenseSelected = "True";
        private static string SourceSelected = "False";
        /// <summary>
        /// Index into every per-board array in md_Declarations, parsed with Convert.ToInt32 at each
        /// use, so text that is not an integer throws. It is still "0" inside the constructor
        /// because field initializers run before the constructor body. As a field it hides the
        /// inherited Name property instead of setting the element name.
        /// </summary>
        public string Name = "0";

        /// <summary>
        /// Returns the shared Source flag as "True" or "False".
        /// </summary>
        public string IsSourceSelected()
        {
            return SourceSelected;
        }
        public SetupControl()
        {
            InitializeComponent();

            // Loads the board data for this index only when its Load_Board_47 flag is false, so
            // the steps below read filled Board values.
            if (!md_Declarations.Load_Board_47[Convert.ToInt32(Name)])
                md_Load_Save.Load_Board_EEPROM(Convert.ToInt32(Name));

            // Shown by default; ILIMBorder_MouseLeftButtonUp hides them for Sense and shows them
            // again for Source.
            sourceellipse.Visibility = Visibility.Visible;
            sourcerect.Visibility = Visibility.Visible;

            // Order matters. Form_Setup fills the Board TextBlocks, including Board7, which
            // UpdateLabel parses for the power figure. The three scale methods read
            // md_Declarations.Board and write their results before the labels are built.
            Form_Setup();
            VIN_Setup();
            VOUT_Setup();
            IIN_Sense();
            UpdateLabel();

            // Create a timer that ticks every 0.1 second
            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromSeconds(0.1);
            _timer.Tick += Timer_Tick;
            _timer.Start();
            // Sets the main window title and the tooltips of its save, load and scan buttons each
            // time a SetupControl is built.
            md_Declarations.mainWindow.Title = " Northwind Electronics - ADP1047 - Digital Power Factor Correction - Version : 3. 0. 1";
            md_Declarations.mainWindow.saveregister.ToolTip = new ToolTip { Content = "Save Register and Board Settings from ADP1048 to a '.47d' file", FontSize = 12 };
            md_Declarations.mainWindow.loadregister.ToolTip = new ToolTip { Content = "Load Register and Board Settings from ADP1048 to a '.47d' file", FontSize = 12 };
            md_Declarations.mainWindow.scanButton.ToolTip = new ToolTip { Content = "Scan for ADP1047", FontSize = 12 };
            // Takes keyboard focus once loaded. KeyDown on this control only fires while focus is
            // inside it, so this lets Enter refresh the labels.
            Loaded += (s, e) => Focus();
            this.KeyDown += new System.Windows.Input.KeyEventHandler(OnKeyDownHandler);
        }

        /// <summary>
        /// Recomputes the labels on any mouse press routed to this handler.
        /// </summary>
        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            UpdateLabel();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Refreshes the four summary labels. Each Get_Val call fills the md_Declarations value for
        /// this index just before its label reads it.
        /// </summary>
        private void UpdateLabel()
        {
            md_Conversion.Get_Val("vinon thresh", Convert.ToInt32(Name));
            VinOn_lbl.Content = "VIN__ON = " + md_Declarations.VINON[Convert.ToInt32(Name)].ToString() + "Vrms";
            md_Conversion.Get_Val("vinovf thresh", Convert.ToInt32(Name));
            VinOV_lbl.Content = "VIN__OV = " + md_Declarations.VINOVF[Convert.ToInt32(Name)].ToString() + "Vrms";
            md_Conversion.Get_Val("VOUT_Set", Convert.ToInt32(Name));
            Vout_lbl.Content = "VOUT = " + md_Declarations.VOUT_Set[Convert.ToInt32(Name)].ToString() + "V";
            md_Conversion.Get_Val("low p thresh", Convert.ToInt32(Name));
            // Output power is VOUT squared over the resistance shown in Board7. For example, 390 V
            // and 300 Ω give 152100 / 300 = 507 W. Math.Round rounds to the nearest whole watt. A
            // zero in Board7 gives Infinity, which is shown as it is. Text that float.Parse cannot
            // read throws.
            double pout = Math.Round(md_Declarations.VOUT_Set[Convert.ToInt32(Name)] * md_Declarations.VOUT_Set[Convert.ToInt32(Name)] / float.Parse(Board7.Text));
            Pout_lbl.Content = "POUT = " + pout.ToString() + "W";
        }


        /// <summary>
        /// Enter refreshes the labels and is marked handled, so it does not travel further up the
        /// element tree.
        /// </summary>
        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                UpdateLabel();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Copies board values into the TextBlocks named Board0 to Board20 and restores the
        /// current-limit overlay when ILIM Sense reads 1.
        /// </summary>
        public void Form_Setup()
        {
            // Load Data from Source to Controls_ Default Value and Limits based on types
            md_Conversion.Get_Val("ILIM Sense", Convert.ToInt32(Name));
            // Kept as text and compared with "1" below; any other value leaves the overlay unbuilt
            // and the static flags unchanged.
            string new_sense = md_Declarations.ILIM_Sense[Convert.ToInt32(Name)].ToString();



            // Covers indices 0 to 20 inclusive, which is 21 entries.
            for (int i = 0; i <= 20; i++)
            {
                // Board_Conversion with "Dis" turns the stored value at index i into its display
                // form, rounded to one decimal; for example 12.34 becomes 12.3.
                float board_i = (float)Math.Round(md_Conversion.Board_Conversion("Dis", i, md_Declarations.Board[i, Convert.ToInt32(Name)]), 1);
                // For this device type, index 14 is the topology flag rather than a shown value;
                // for other types, indices 13 and 14 are skipped.
                if (md_Declarations.Dev_Type == "ADP1047")
                {
                    switch (i)
                    {
                        case 14:
                            // Any value above 1 is treated as 0, so only exactly 1 selects the
                            // bridgeless view.
                            if (board_i > 1)
                                board_i = 0;

                            // A value of 1 replaces the main tab's content with a new
                            // BridgelessSetupControl while this control is still being built. The
                            // loop then goes on filling this control's TextBlocks.
                            if (board_i.ToString() == "1")
                            {
                                Window window = Application.Current.MainWindow;
                                (window as MainWindow).MainTab.Items.Clear();
                                BridgelessSetupControl chanel_A = new BridgelessSetupControl();
                                _tabUserPage = new TabItem() { Content = chanel_A };
                                (window as MainWindow).MainTab.Items.Add(_tabUserPage);
                                (window as MainWindow).MainTab.Items.Refresh();
                                (window as MainWindow).BridgelessSetup(chanel_A);
                            }
                            break;
                        default:
                            string boardname = "Board" + i.ToString();
                            // FindName returns null for names not declared in the XAML, so missing
                            // Board TextBlocks are skipped; a found element that is not a
                            // TextBlock makes the cast throw.
                            TextBlock board = (TextBlock)FindName(boardname);
                            if (board != null)
                            {
                                board.Text = board_i.ToString();
                            }
                            break;
                    }

                }
                else
                {
                    switch (i)
                    {
                        case 13:
                            break;
                        case 14:
                            break;
                        default:
                            string boardname = "Board" + i.ToString();
                            TextBlock board = (TextBlock)FindName(boardname);
                            if (board != null)
                            {
                                board.Text = board_i.ToString();
                            }
                            break;
                    }
                }

            }

            if (new_sense == "1")
            {
                // Writes the ILIM_Sense value for this index out through Set_Val, then marks
                // Source as the shared choice.
                md_Conversion.Set_Val("ILIM Sense", Convert.ToInt32(Name));
                SourceSelected = "True";
                SenseSelected = "False";
                // Builds the overlay only when none of its parts exist, so repeated calls add no
                // duplicates to the canvas.
                if (line1 == null && line2 == null && registerImage == null)
                {
                    // line1 runs up from (303,150) to (303,100), and line2 runs right from there
                    // to (545,100), ending inside the resistor image that spans x 519 to 569.
                    Point startPoint = new Point(303, 150);
                    Point endPoint = new Point(303, 100);
                    Point endPoint1 = new Point(303, 100);
                    Point endPoint2 = new Point(545, 100);

                    BrushConverter converter = new BrushConverter();
                    Brush newColor1 = (Brush)converter.ConvertFromString("#FF9D9D9D");
                    line1 = new System.Windows.Shapes.Line { X1 = startPoint.X, Y1 = startPoint.Y, X2 = endPoint.X, Y2 = endPoint.Y, Stroke = newColor1, StrokeThickness = 1.5 };
                    line2 = new System.Windows.Shapes.Line { X1 = endPoint1.X, Y1 = endPoint1.Y, X2 = endPoint2.X, Y2 = endPoint2.Y, Stroke = newColor1, StrokeThickness = 1.5 };
                    registerImage = new System.Windows.Controls.Image
                    {
                        Source = new BitmapImage(new Uri("Images/resistor.PNG", UriKind.Relative)),
                        Width = 50,
                        Height = 50
                    };
                    // A Transparent rather than null background lets the border take mouse hits
                    // over its whole area; clicks open the resistor dialog through
                    // Border_MouseLeftButtonUp.
                    Border_ILIM_Resistor = new Border
                    {
                        Width = 45,
                        Height = 56,
                        BorderThickness = new System.Windows.Thickness(1),
                        CornerRadius = new System.Windows.CornerRadius(10),
                        Background = System.Windows.Media.Brushes.Transparent

                    };
                    Border_ILIM_Resistor.MouseEnter += MouseEnter;
                    Border_ILIM_Resistor.MouseLeave += MouseLeave;
                    Border_ILIM_Resistor.MouseLeftButtonUp += Border_MouseLeftButtonUp;


                    BrushConverter converter_1 = new BrushConverter();
                    Brush newColor = (Brush)converter_1.ConvertFromString("#FF9C0707");
                    // Built only when missing; a block kept from an earlier overlay keeps its
                    // existing text.
                    if (ILIM_TextBlock == null)
                    {
                        // Reads index 12 in display form, then converts it back with "Val" and
                        // stores it. Here the text is not rounded, while the dialog path rounds it
                        // to a whole number.
                        float board_19 = md_Conversion.Board_Conversion("Dis", 12, md_Declarations.Board[12, Convert.ToInt32(Name)]);

                        ILIM_TextBlock = new TextBlock
                        {
                            Text = board_19.ToString(),
                            FontSize = 11,
                            Foreground = newColor,
                            FontWeight = FontWeights.Bold
                        };
                        md_Declarations.Board[12, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 12, Convert.ToSingle(board_19));
                    }

                    textBlock2 = new TextBlock
                    {
                        Text = "mΩ",
                        FontSize = 11,
                        Foreground = newColor,
                        FontWeight = FontWeights.Bold
                    };
                    // Fixed canvas positions: value text at (550,110), unit text 15 lower at
                    // (550,125), clickable border at (530,100) and image at (519,97).
                    Canvas.SetLeft(ILIM_TextBlock, 550);
                    Canvas.SetTop(ILIM_TextBlock, 110);
                    Canvas.SetLeft(textBlock2, 550);
                    Canvas.SetTop(textBlock2, 125);
                    Canvas.SetLeft(Border_ILIM_Resistor, 530);
                    Canvas.SetTop(Border_ILIM_Resistor, 100);
                    Canvas.SetLeft(registerImage, 519);
                    Canvas.SetTop(registerImage, 97);
                    // Later children are drawn on top, so adding the image first puts the border
                    // and texts above it and the lines.
                    circuitCanvas.Children.Add(registerImage);
                    circuitCanvas.Children.Add(line1);
                    circuitCanvas.Children.Add(line2);
                    circuitCanvas.Children.Add(Border_ILIM_Resistor);
                    circuitCanvas.Children.Add(ILIM_TextBlock);
                    circuitCanvas.Children.Add(textBlock2);
                }
            }
        }
        /// <summary>
        /// Hover highlight for the overlay resistor border. The tint is ARGB 80,0,0,180, blue at
        /// about 31% opacity, and the cursor becomes a hand.
        /// </summary>
        private void MouseEnter(object sender, MouseEventArgs e)
        {
            Border? border = sender as Border;
            System.Windows.Media.Color overlayColor = System.Windows.Media.Color.FromArgb(80, 0, 0, 180);
            border.Background = new System.Windows.Media.SolidColorBrush(overlayColor);
            border.Cursor = System.Windows.Input.Cursors.Hand;
            
        }
        /// <summary>
        /// Clears the tint and also calls SaveData, so leaving the resistor copies the Board texts
        /// into Declaration.Board.
        /// </summary>
        private void MouseLeave(object sender, MouseEventArgs e)
        {
            Border? border = sender as Border;
            border.Background = System.Windows.Media.Brushes.Transparent;
            border.Cursor = System.Windows.Input.Cursors.Arrow;
            SaveData();
        }


        /// <summary>
        /// Shared hover handler for Buttons and Borders. A Border is moved 3 pixels up and left and
        /// gets a dark background; for example, a border at (100,50) moves to (97,47), and (100,50)
        /// is kept in currentLeft and currentTop.
        /// </summary>
        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            // Perform any actions you need when the mouse enters the border
            Button? button = sender as Button;
            if (button != null)
            {
                button.Cursor = System.Windows.Input.Cursors.Hand;
            }

            Border? border = sender as Border;
            if (border != null)
            {
                border.Cursor = System.Windows.Input.Cursors.Hand;
                // Offset values
                double offsetX = -3;
                double offsetY = -3;

                // Store current positions
                currentLeft = Canvas.GetLeft(border);
                currentTop = Canvas.GetTop(border);

                // Calculate new positions
                double newLeft = currentLeft + offsetX;
                double newTop = currentTop + offsetY;

                // Set new positions
                Canvas.SetLeft(border, newLeft);
                Canvas.SetTop(border, newTop);
                BrushConverter converter = new BrushConverter();
                Brush newColor = (Brush)converter.ConvertFromString("#FF2C2C2C");
                border.Background = newColor;
            }
        }

        /// <summary>
        /// Undoes Button_MouseEnter by restoring the saved position and setting a fixed blue
        /// background, not the background the border had before.
        /// </summary>
        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            // Perform any actions you need when the mouse leaves the border
            Button? button = sender as Button;

            if (button != null)
            {
                button.Cursor = System.Windows.Input.Cursors.Arrow;
            }

            Border? border = sender as Border;
            if (border != null)
            {
                border.Cursor = System.Windows.Input.Cursors.Arrow;
                // Reset to top-left position
                Canvas.SetLeft(border, currentLeft);
                Canvas.SetTop(border, currentTop);

                BrushConverter converter = new BrushConverter();
                Brush newColor = (Brush)converter.ConvertFromString("#FF085E80");
                border.Background = newColor;
            }
        }

        /// <summary>
        /// Opens the topology dialog. On OK, Bridgeless sets the flag at index 14 to 1 for this
        /// device type and swaps the main tab for a BridgelessSetupControl. Any other choice sets
        /// the flag to 0 and keeps this view. Cancel changes nothing.
        /// </summary>
        private void BridgeBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TopologyInputWindow topo = new TopologyInputWindow();

            if (topo.ShowDialog() == true)
            {
                string selectedOption = topo.SelectedOption;
                if (selectedOption == "Bridgeless")
                {
                    if (md_Declarations.Dev_Type == "ADP1047")
                    {
                        // Stored through Board_Conversion "Val", the same form that Form_Setup
                        // reads back with "Dis" at index 14.
                        md_Declarations.Board[14, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 14, 1f);
                    }

                    Window window = Application.Current.MainWindow;
                    (window as MainWindow).MainTab.Items.Clear();
                    BridgelessSetupControl chanel_A = new BridgelessSetupControl();
                    _tabUserPage = new System.Windows.Controls.TabItem() { Content = chanel_A };
                    (window as MainWindow).MainTab.Items.Add(_tabUserPage);
                    (window as MainWindow).MainTab.Items.Refresh();
                    (window as MainWindow).BridgelessSetup(chanel_A);
                }
                else
                {
                    if (md_Declarations.Dev_Type == "ADP1047")
                    {
                        md_Declarations.Board[14, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 14, 0f);
                    }
                }
            }
        }


        /// <summary>
        /// Opens the current-limit dialog with the Board5 value, the KOhmTextBlock text and the
        /// shared flags. On OK, Board5 is always updated; Source or Sense then shows or removes the
        /// overlay and stores 1 or 0 in ILIM_Sense. A choice that is neither only updates Board5.
        /// </summary>
        private void ILIMBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ILIM_InputWindow source_sense = new ILIM_InputWindow();
            source_sense.Value = Board5.Text;
            source_sense.CSTrim_frm = KOhmTextBlock.Text;
            source_sense.Sense = SenseSelected;
            source_sense.Source = SourceSelected;

            if (source_sense.ShowDialog() == true)
            {
                string selectedOption = source_sense.SelectedOption;
                string userInput = source_sense.UserInput;
                Board5.Text = userInput;
                // Convert.ToSingle parses with the current culture and throws on text it cannot
                // read, after Board5.Text has already been changed.
                md_Declarations.Board[5, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 5, Convert.ToSingle(userInput));
                if (selectedOption == "Source")
                {
                    sourceellipse.Visibility = Visibility.Visible;
                    sourcerect.Visibility = Visibility.Visible;
                    md_Declarations.ILIM_Sense[Convert.ToInt32(Name)] = 1;
                    md_Conversion.Set_Val("ILIM Sense", Convert.ToInt32(Name));
                    SourceSelected = "True";
                    SenseSelected = "False";
                    // Same overlay build as in Form_Setup, except that here the value text is
                    // rounded to a whole number.
                    if (line1 == null && line2 == null && registerImage == null)
                    {
                        Point startPoint = new Point(303, 150);
                        Point endPoint = new Point(303, 100);
                        Point endPoint1 = new Point(303, 100);
                        Point endPoint2 = new Point(545, 100);

                        BrushConverter converter = new BrushConverter();
                        Brush newColor1 = (Brush)converter.ConvertFromString("#FF9D9D9D");
                        line1 = new System.Windows.Shapes.Line { X1 = startPoint.X, Y1 = startPoint.Y, X2 = endPoint.X, Y2 = endPoint.Y, Stroke = newColor1, StrokeThickness = 1.5 };
                        line2 = new System.Windows.Shapes.Line { X1 = endPoint1.X, Y1 = endPoint1.Y, X2 = endPoint2.X, Y2 = endPoint2.Y, Stroke = newColor1, StrokeThickness = 1.5 };
                        registerImage = new System.Windows.Controls.Image
                        {
                            Source = new BitmapImage(new Uri("Images/resistor.PNG", UriKind.Relative)),
                            Width = 50,
                            Height = 50
                        };
                        Border_ILIM_Resistor = new Border
                        {
                            Width = 45,
                            Height = 56,
                            BorderThickness = new System.Windows.Thickness(1),
                            CornerRadius = new System.Windows.CornerRadius(10),
                            Background = System.Windows.Media.Brushes.Transparent

                        };
                        Border_ILIM_Resistor.MouseEnter += MouseEnter;
                        Border_ILIM_Resistor.MouseLeave += MouseLeave;
                        Border_ILIM_Resistor.MouseLeftButtonUp += Border_MouseLeftButtonUp;


                        BrushConverter converter_1 = new BrushConverter();
                        Brush newColor = (Brush)converter_1.ConvertFromString("#FF9C0707");
                        if (ILIM_TextBlock == null)
                        {
                            float board_19 = md_Conversion.Board_Conversion("Dis", 12, md_Declarations.Board[12, Convert.ToInt32(Name)]);

                            // Math.Round rounds halves to the even number, so 12.5 shows 12 and
                            // 13.5 shows 14.
                            ILIM_TextBlock = new TextBlock
                            {
                                Text = Math.Round(Convert.ToDouble(board_19)).ToString(),
                                FontSize = 11,
                                Foreground = newColor,
                                FontWeight = FontWeights.Bold
                            };
                            md_Declarations.Board[12, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 12, Convert.ToSingle(board_19));
                        }

                        textBlock2 = new TextBlock
                        {
                            Text = "mΩ",
                            FontSize = 11,
                            Foreground = newColor,
                            FontWeight = FontWeights.Bold
                        };
                        Canvas.SetLeft(ILIM_TextBlock, 550);
                        Canvas.SetTop(ILIM_TextBlock, 110);
                        Canvas.SetLeft(textBlock2, 550);
                        Canvas.SetTop(textBlock2, 125);
                        Canvas.SetLeft(Border_ILIM_Resistor, 530);
                        Canvas.SetTop(Border_ILIM_Resistor, 100);
                        Canvas.SetLeft(registerImage, 519);
                        Canvas.SetTop(registerImage, 97);
                        circuitCanvas.Children.Add(registerImage);
                        circuitCanvas.Children.Add(line1);
                        circuitCanvas.Children.Add(line2);
                        circuitCanvas.Children.Add(Border_ILIM_Resistor);
                        circuitCanvas.Children.Add(ILIM_TextBlock);
                        circuitCanvas.Children.Add(textBlock2);
                    }
                }
                if (selectedOption == "Sense")
                {
                    // Hides the source drawing, the reverse of the Source branch.
                    sourceellipse.Visibility = Visibility.Hidden;
                    sourcerect.Visibility = Visibility.Hidden;
                    md_Declarations.ILIM_Sense[Convert.ToInt32(Name)] = 0;
                    md_Conversion.Set_Val("ILIM Sense", Convert.ToInt32(Name));
                    SourceSelected = "False";
                    SenseSelected = "True";
                    // Removes every overlay part from the canvas and nulls all of them except
                    // ILIM_TextBlock, which the next Source choice reuses with its text.
                    if (line1 != null && line2 != null && registerImage != null)
                    {
                        circuitCanvas.Children.Remove(line1);
                        circuitCanvas.Children.Remove(line2);
                        circuitCanvas.Children.Remove(registerImage);
                        circuitCanvas.Children.Remove(Border_ILIM_Resistor);
                        circuitCanvas.Children.Remove(ILIM_TextBlock);
                        circuitCanvas.Children.Remove(textBlock2);

                        line1 = null;
                        line2 = null;
                        registerImage = null;
                        textBlock2 = null;
                        Border_ILIM_Resistor = null;
                    }
                }
            }
        }
        /// <summary>
        /// Single click handler for all resistor borders. It finds which border was clicked and
        /// opens ResistorInputWindow with that resistor's current text and unit label. On OK it
        /// stores the text and the converted value at the matching Board index, then reruns the
        /// scale method that depends on it. A click on any other border opens no dialog.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border? border = sender as Border;
            ResistorInputWindow vsnsm = new ResistorInputWindow();
            string? th = null;
            if (border == Border_Register1)
            {
                vsnsm.Value = Board6.Text;
                vsnsm.CSTrim_frm = MOhmTextBlock.Text;
                if (vsnsm.ShowDialog() == true)
                {
                    th = vsnsm.UserInput;
                    Board6.Text = th;
                    // Board6 feeds the current-sense ratio, so IIN_Sense recomputes its exponent
                    // and mantissa.
                    md_Declarations.Board[6, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 6, Convert.ToSingle(th));
                    IIN_Sense();
                }
            }
            else if (border == Border_Register3)
            {
                vsnsm.Value = Board1.Text;
                vsnsm.CSTrim_frm = KOhmTextBlock.Text;
                if (vsnsm.ShowDialog() == true)
                {
                    th = vsnsm.UserInput;
                    Board1.Text = th;

                    // Board1 and Board2 form the input divider ratio read by VIN_Setup.
                    md_Declarations.Board[1, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 1, Convert.ToSingle(th));
                    VIN_Setup();
                }
            }
            else if (border == Border_Register4)
            {
                vsnsm.Value = Board2.Text;
                vsnsm.CSTrim_frm = KOhmTextBlock.Text;
                if (vsnsm.ShowDialog() == true)
                {
                    th = vsnsm.UserInput;
                    Board2.Text = th;
                    md_Declarations.Board[2, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 2, Convert.ToSingle(th));
                    VIN_Setup();
                }
            }
            else if (border == Border_Register5)
            {
                vsnsm.Value = Board3.Text;
                vsnsm.CSTrim_frm = KOhmTextBlock.Text;
                if (vsnsm.ShowDialog() == true)
                {
                    th = vsnsm.UserInput;
                    Board3.Text = th;
                    // Board3 and Board4 form the feedback ratio read by VOUT_Setup.
                    md_Declarations.Board[3, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 3, Convert.ToSingle(th));
                    VOUT_Setup();
                }

            }
            else if (border == Border_Register6)
            {
                vsnsm.Value = Board4.Text;
                vsnsm.CSTrim_frm = KOhmTextBlock.Text;
                if (vsnsm.ShowDialog() == true)
                {
                    th = vsnsm.UserInput;
                    Board4.Text = th;
                    md_Declarations.Board[4, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 4, Convert.ToSingle(th));
                    VOUT_Setup();
                }
            }

            else if (border == Border_Register7)
            {
                vsnsm.Value = Board7.Text;
                vsnsm.CSTrim_frm = OhmTextBlock.Text;
                if (vsnsm.ShowDialog() == true)
                {
                    th = vsnsm.UserInput;
                    Board7.Text = th;
                    // No scale method here reads Board7; only UpdateLabel uses it, as the divisor
                    // of the power figure.
                    md_Declarations.Board[7, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 7, Convert.ToSingle(th));
                }

            }
            else if (border == Border_ILIM_Resistor)
            {
                vsnsm.Value = ILIM_TextBlock.Text;
                vsnsm.CSTrim_frm = MOhmTextBlock.Text;
                if (vsnsm.ShowDialog() == true)
                {
                    th = vsnsm.UserInput;
                    // The label shows the rounded value, but Board[12] stores the unrounded input;
                    // for example, 12.6 shows 13 while 12.6 is converted and stored.
                    ILIM_TextBlock.Text = Math.Round(Convert.ToDouble(th)).ToString();

                    md_Declarations.Board[12, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 12, Convert.ToSingle(th));
                }

            }

        }

        /// <summary>
        /// Edits the inductor pair: L1 goes to Board8 and index 8, ESR to Board9 and index 9. The
        /// TextBlocks change only when the sender is Border_Inductor, while the stored values
        /// change on every OK.
        /// </summary>
        private void BorderInductor_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border? border = sender as Border;
            InductorInputWindow inductor_window = new InductorInputWindow();
            inductor_window.L1Value = Board8.Text;
            inductor_window.ESRValue = Board9.Text;
            if (inductor_window.ShowDialog() == true)
            {
                string userInputL1 = inductor_window.L1UserInput;
                string userInputESR = inductor_window.ESRUserInput;
                if (border == Border_Inductor)
                    if (border == Border_Inductor)
                    {
                        Board8.Text = userInputL1;
                        Board9.Text = userInputESR;
                    }

                // Both inputs are parsed by Convert.ToSingle; if the ESR text cannot be read,
                // index 8 has already been stored when it throws.
                md_Declarations.Board[8, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 8, Convert.ToSingle(userInputL1));

                md_Declarations.Board[9, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 9, Convert.ToSingle(userInputESR));
            }
        }

        /// <summary>
        /// Same pattern as the inductor dialog, with capacitance in Board18 and index 18 and ESR in
        /// Board19 and index 19.
        /// </summary>
        private void BorderCapacitor_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border? border = sender as Border;
            CapacitorInputWindow capacitor_window = new CapacitorInputWindow();
            capacitor_window.CValue = Board18.Text;
            capacitor_window.ESRValue = Board19.Text;
            if (capacitor_window.ShowDialog() == true)
            {
                string userInputC = capacitor_window.CUserInput;
                string userInputESR = capacitor_window.ESRUserInput;
                if (border == Border_Capacitor)
                {
                    Board18.Text = userInputC;
                    Board19.Text = userInputESR;
                }

                md_Declarations.Board[18, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 18, Convert.ToSingle(userInputC));

                md_Declarations.Board[19, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 19, Convert.ToSingle(userInputESR));
            }
        }
        /// <summary>
        /// Copies the Board TextBlock texts, as strings, into Declaration.Board, a different array
        /// from md_Declarations.Board. Indices 0, 10 to 17 and 20 are not copied.
        /// </summary>
        private void SaveData()
        {
            Declaration.Board[3] = Board3.Text;
            Declaration.Board[4] = Board4.Text;
            Declaration.Board[5] = Board5.Text;
            Declaration.Board[6] = Board6.Text;
            Declaration.Board[7] = Board7.Text;
            Declaration.Board[8] = Board8.Text;
            Declaration.Board[9] = Board9.Text;
            Declaration.Board[1] = Board1.Text;
            Declaration.Board[2] = Board2.Text;
            Declaration.Board[18] = Board18.Text;
            Declaration.Board[19] = Board19.Text;
        }

        #region Calling Each Function
        /// <summary>
        /// Hides this control rather than removing it, then asks the main window to drop the footer
        /// button named after the clicked button.
        /// </summary>
        private void CloseButton(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;
            Window window = Application.Current.MainWindow;
            (window as MainWindow).FooterButtonRemove((sender as Button).Name.ToString());
        }
        /// <summary>
        /// Fills the labels once the control has loaded.
        /// </summary>
        private void __Loaded_1(object sender, RoutedEventArgs e)
        {
            UpdateLabel();
        }

        /// <summary>
        /// Refreshes the labels, including the power figure that divides by Board7.
        /// </summary>
        private void Board7_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateLabel();
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        #region IIN_Setup

        /// <summary>
        /// Computes the input voltage scale ratio = (Board[1] + Board[2]) / Board[2].
        /// md_Conversion.EXP_Select, with limit 1024, picks the exponent; the mantissa is ratio /
        /// 2^Exp, and both are written with Set_Val. For example, Board[1] = 1000 and Board[2] = 1
        /// give 1001. A zero Board[2] gives a non-finite ratio.
        /// </summary>
        public void VIN_Setup()
        {

            float Exp;
            float Vin_Res_Val = (md_Declarations.Board[1, Convert.ToInt32(Name)] + md_Declarations.Board[2, Convert.ToInt32(Name)]) / md_Declarations.Board[2, Convert.ToInt32(Name)];
            Exp = md_Conversion.EXP_Select(Vin_Res_Val, 1024);
            md_Declarations.VIN_Scale_Exponent[Convert.ToInt32(Name)] = Exp;
            md_Declarations.VIN_Scale_Mantissa[Convert.ToInt32(Name)] = (float)(Vin_Res_Val / Math.Pow(2, Exp));
            md_Conversion.Set_Val("VIN_Settings", Convert.ToInt32(Name));
        }

        /// <summary>
        /// Computes the input current scale from Board[6]. The ratio is Board[15] / Board[6] when
        /// the bridgeless flag is set (Board[14] == 1 for this device type, Topo == 1 otherwise)
        /// and 1 / Board[6] otherwise.
        /// </summary>
        public void IIN_Sense()
        {
            float Exp, Iin_Res_Val;
            if (md_Declarations.Dev_Type == "ADP1047")
            {
                // Compares the stored value directly with 1, while Form_Setup compares the display
                // form.
                if (md_Declarations.Board[14, Convert.ToInt32(Name)] == 1)
                {
                    Iin_Res_Val = (md_Declarations.Board[15, Convert.ToInt32(Name)]) / (md_Declarations.Board[6, Convert.ToInt32(Name)]);
                }
                else
                {
                    Iin_Res_Val = (1) / (md_Declarations.Board[6, Convert.ToInt32(Name)]);
                }
            }
            else
            {
                if (md_Declarations.Topo[Convert.ToInt32(Name)] == 1)
                {
                    Iin_Res_Val = (md_Declarations.Board[15, Convert.ToInt32(Name)]) / (md_Declarations.Board[6, Convert.ToInt32(Name)]);
                }
                else
                {
                    Iin_Res_Val = (1) / (md_Declarations.Board[6, Convert.ToInt32(Name)]);
                }
            }

            // Picks the exponent from power-of-two bands, so the mantissa ratio / 2^Exp falls
            // between 512 and 1024 for ratios from 1 to 128. For example, 10 falls in [8,16), so
            // Exp = -6 and the mantissa is 10 × 64 = 640. Below 1 the exponent stays -10, so 0.5
            // gives 512 and 0.1 gives 102.4. From 128 up it stays -2, so 300 gives 1200.
            if (Iin_Res_Val < 1)
            {
                Exp = -10;
            }
            else if (Iin_Res_Val < 2)
            {
                Exp = -9;
            }
            else if (Iin_Res_Val < 4)
            {
                Exp = -8;
            }
            else if (Iin_Res_Val < 8)
            {
                Exp = -7;
            }
            else if (Iin_Res_Val < 16)
            {
                Exp = -6;
            }
            else if (Iin_Res_Val < 32)
            {
                Exp = -5;
            }
            else if (Iin_Res_Val < 64)
            {
                Exp = -4;
            }
            else if (Iin_Res_Val < 128)
            {
                Exp = -3;
            }
            else
            {
                Exp = -2;
            }

            md_Declarations.IIN_Sense_Exponent[Convert.ToInt32(Name)] = Exp;
            md_Declarations.IIN_Sense_Mantissa[Convert.ToInt32(Name)] = (float)(Iin_Res_Val / Math.Pow(2, Exp));
            // Writes the sense pair, then reads CS Range and derives the IIN settings exponent
            // from it with md_Conversion.IIN_Settings. The Get_Val must come first so that
            // CS_Range_Val is filled.
            md_Conversion.Set_Val("IIN Sense", Convert.ToInt32(Name));
            md_Conversion.Get_Val("CS Range", Convert.ToInt32(Name));
            md_Declarations.IIN_Settings_Exponent[Convert.ToInt32(Name)] = md_Conversion.IIN_Settings(md_Declarations.CS_Range_Val[Convert.ToInt32(Name)]);
            md_Conversion.Set_Val("IIN Settings", Convert.ToInt32(Name));
        }

        /// <summary>
        /// Computes two output voltage scales from the feedback ratio (Board[3] + Board[4]) /
        /// Board[4]. The M pair comes from the ratio and the L pair from its reciprocal, each as an
        /// exponent and mantissa = value / 2^Exp, and both are written with Set_Val.
        /// </summary>
        public void VOUT_Setup()
        {
            float Exp;
            float VFB_TOP = md_Declarations.Board[3, Convert.ToInt32(Name)] + md_Declarations.Board[4, Convert.ToInt32(Name)];
            float VFB_BOT = md_Declarations.Board[4, Convert.ToInt32(Name)];
            float VFB_Val = VFB_TOP / VFB_BOT;

            // Bands for the ratio: below 65 gives -4, then -3, -2 and -1 up to 513, and 0 beyond.
            // For example, Board[3] = 99 and Board[4] = 1 give 100, so Exp = -3 and the mantissa
            // is 100 × 8 = 800.
            if (VFB_Val < 65)
            {
                Exp = -4;
            }
            else if (VFB_Val < 129)
            {
                Exp = -3;
            }
            else if (VFB_Val < 257)
            {
                Exp = -2;
            }
            else if (VFB_Val < 513)
            {
                Exp = -1;
            }
            else
            {
                Exp = 0;
            }
            md_Declarations.VOUT_Scale_Exponent_M[Convert.ToInt32(Name)] = Exp;
            md_Declarations.VOUT_Scale_Mantissa_M[Convert.ToInt32(Name)] = (float)(VFB_Val / Math.Pow(2, Exp));
            // Replaces the ratio with its reciprocal for the L pair; these bands use inclusive
            // upper limits. Continuing the example, 1/100 = 0.01 ≤ 0.015625 gives Exp = -16 and
            // mantissa 0.01 × 65536 = 655.36. A ratio under 2 has a reciprocal above 0.5 and gets
            // -10.
            VFB_Val = 1 / VFB_Val;
            if (VFB_Val <= 0.015625)
            {
                Exp = -16;
            }
            else if (VFB_Val <= 0.03125)
            {
                Exp = -15;
            }
            else if (VFB_Val <= 0.0625)
            {
                Exp = -14;
            }
            else if (VFB_Val <= 0.125)
            {
                Exp = -13;
            }
            else if (VFB_Val <= 0.25)
            {
                Exp = -12;
            }
            else if (VFB_Val <= 0.5)
            {
                Exp = -11;
            }
            else
            {
                Exp = -10;
            }
            md_Declarations.VOUT_Scale_Exponent_L[Convert.ToInt32(Name)] = Exp;
            md_Declarations.VOUT_Scale_Mantissa_L[Convert.ToInt32(Name)] = (float)(VFB_Val / Math.Pow(2, Exp));
            md_Conversion.Set_Val("VOUT_Settings", Convert.ToInt32(Name));
        }
        #endregion

        /// <summary>
        /// Passes the click to the main window, first to CommonCode and then to FooterButtonAdd,
        /// with the original sender and arguments.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Window window = Application.Current.MainWindow;
            (window as MainWindow).CommonCode(sender, e);
            (window as MainWindow).FooterButtonAdd(sender, e);
        }
        #endregion

    }


}
