/*
 * Provides the setup page for one board in the bridgeless layout. It shows the board's component
 * values, lets the user edit them through dialogs, and turns them into device scale settings. All
 * state lives in the shared md_Declarations arrays, indexed by Convert.ToInt32(Name).
 * md_Conversion reads values into those arrays with Get_Val, writes them back with Set_Val, and
 * converts between stored and displayed form with Board_Conversion ("Val" to store, "Dis" to
 * display). Each edit handler stores the converted value and then reruns whichever of VIN_Setup,
 * VOUT_Setup or IIN_Sense reads that slot. For an ADP1048 whose topology is not bridgeless,
 * Form_Setup and the topology dialog replace this page in the main window with SetupControl48.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Data.SqlTypes;
using System.Xaml;

namespace ADP1047_Project
{
    /// <summary>
    /// Interaction logic for BridgelessSetupControl48.xaml
    /// </summary>
    public partial class BridgelessSetupControl48 : UserControl
	{
		/// <summary>
		/// Canvas position saved by Button_MouseEnter and restored by Button_MouseLeave. Only one
		/// position is held, so each enter must be followed by its matching leave.
		/// </summary>
		private double currentLeft;
		private double currentTop;
		private DispatcherTimer _timer;
		private TabItem _tabUserPage;
		/// <summary>
		/// Board index kept as text. Every use parses it with Convert.ToInt32, so it must be an
		/// integer string inside the bounds of the md_Declarations arrays. This field hides the
		/// Name inherited from FrameworkElement. Field initializers run before the constructor
		/// body, so the constructor always works on index 0.
		/// </summary>
		public string Name = "0";

		public BridgelessSetupControl48()
		{
			InitializeComponent();
			// Reads the board values from EEPROM only while the load flag for this index is false.
			// Otherwise the values already in md_Declarations.Board are used.
			if (md_Declarations.Load_Board_47[Convert.ToInt32(Name)] == false) md_Load_Save.Load_Board_EEPROM(Convert.ToInt32(Name));
			// Form_Setup fills the displayed values first. The three scale routines then recompute
			// and write settings from md_Declarations.Board. UpdateLabel comes last because it
			// parses Board7.Text, which Form_Setup has just filled.
			Form_Setup();
            VIN_Setup();
            VOUT_Setup();
            IIN_Sense();
            UpdateLabel();
            // Form_Setup only fills Board8 and Board9, so the second inductor's text blocks are
            // copied from them to keep both inductors showing the same values.
            Board8_1.Text = Board8.Text;
            Board9_1.Text = Board9.Text;
			_timer = new DispatcherTimer();
			_timer.Interval = TimeSpan.FromSeconds(0.1);
			_timer.Tick += Timer_Tick;
			_timer.Start();

			// Gives the control keyboard focus once it is loaded, so that Enter pressed there
			// reaches OnKeyDownHandler.
			Loaded += (s, e) => this.Focus();

            KeyDown += OnKeyDownHandler;
		}

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            // Enter recomputes the summary labels and marks the key handled, so it does not travel
            // further up the element tree.
            if (e.Key == Key.Enter)
            {
                UpdateLabel();
                e.Handled = true;
            }
        }

		private void Window_MouseDown(object sender, MouseButtonEventArgs e)
		{
			UpdateLabel();
		}

        private void Timer_Tick(object? sender, EventArgs e)
		{

		}
		/// <summary>
		/// Refreshes the four summary labels. Each Get_Val call loads the named setting into its
		/// md_Declarations array before that array entry is formatted. A value such as VINON of 85
		/// shows as "VIN__ON = 85Vrms".
		/// </summary>
		private void UpdateLabel()
		{
            md_Conversion.Get_Val("vinon thresh", Convert.ToInt32(Name));
			VinOn_lbl.Content = "VIN__ON = " + md_Declarations.VINON[Convert.ToInt32(Name)].ToString() + "Vrms";
            md_Conversion.Get_Val("vinovf thresh", Convert.ToInt32(Name));
            VinOV_lbl.Content = "VIN__OV = " + md_Declarations.VINOVF[Convert.ToInt32(Name)].ToString() + "Vrms";
            md_Conversion.Get_Val("VOUT_Set", Convert.ToInt32(Name));
            Vout_lbl.Content = "VOUT = " + md_Declarations.VOUT_Set[Convert.ToInt32(Name)].ToString() + "V";
            // This reads the low power threshold, but the POUT label below is built from VOUT_Set
            // and Board7 only.
            md_Conversion.Get_Val("low p thresh", Convert.ToInt32(Name));
			// Output power is VOUT squared over the resistance in Board7, e.g. 400 V over 400 Ω
			// gives 400 W. Math.Round rounds to the nearest integer, with ties to even; a zero
			// Board7 gives infinity, which is shown as it is. An empty or non-numeric Board7 makes
			// float.Parse throw, and the parse follows the current culture.
			double CalculatedP = Math.Round(md_Declarations.VOUT_Set[Convert.ToInt32(Name)] * md_Declarations.VOUT_Set[Convert.ToInt32(Name)] / float.Parse(Board7.Text));
			Pout_lbl.Content = "POUT = " + CalculatedP.ToString() + "W";
        }
		/// <summary>
		/// Copies board slots 0 to 20 into the text blocks named "Board" plus the index, after
		/// converting each one for display and rounding it to one decimal place. FindName returns
		/// null when no element has that name, and such slots are skipped.
		/// </summary>
		public void Form_Setup()
		{
			// On the ADP1048 the topology is loaded into md_Declarations.Topo before the loop,
			// because IIN_Sense and the slot 14 check below depend on it.
			if (md_Declarations.Dev_Type == "ADP1048") {
				md_Conversion.Get_Val("Topo", Convert.ToInt32(Name));
			}
            md_Conversion.Get_Val("ILIM Sense", Convert.ToInt32(Name));


			for (int i = 0; i <= 20; i++)
			{
				// The stored value goes through Board_Conversion in "Dis" mode. For example, a
				// converted 12.345 is rounded to 12.3 before it is shown.
				float num = (float)Math.Round(md_Conversion.Board_Conversion("Dis", i, md_Declarations.Board[i, Convert.ToInt32(Name)]), 1);
                if (md_Declarations.Dev_Type == "ADP1048") {
                    md_Conversion.Get_Val("Topo", Convert.ToInt32(Name));
                    switch (i)
                    {
                        // Slot 13 is never shown on this page.
                        case 13:
                            break;
                        case 14:
                            // When the slot 14 value is above 1, it is replaced by 0 (0 & anything
                            // is 0). A value of 0 then leads to the page swap below.
                            if (num > 1) num = Convert.ToSingle(0 & Convert.ToInt32(md_Declarations.Board[i, Convert.ToInt32(Name)] == 0));
                            // A slot 14 value of 0 means the ADP1048 is not set to bridgeless. The
                            // main tab is cleared and filled with a new SetupControl48, which
                            // MainWindow.BridgelessSetup then receives.
                            if (num.ToString() == "0")
                            {
                                Window w = Application.Current.MainWindow;
                                (w as MainWindow).MainTab.Items.Clear();

                                var setup = new SetupControl48();
                                _tabUserPage = new TabItem { Content = setup };
                                (w as MainWindow).MainTab.Items.Add(_tabUserPage);
                                (w as MainWindow).MainTab.Items.Refresh();
                                (w as MainWindow).BridgelessSetup(setup);
                            }
                            break;
                        default:
                            string controlName = "Board" + i.ToString();
                            TextBlock text = (TextBlock)FindName(controlName);

                            if (text != null)
                            {
                                text.Text = num.ToString();
                            }
                            break;
                    }
                }
                else {
                    // For device types other than the ADP1048, slots 13 and 14 are both left off
                    // the display.
                    switch (i)
                    {
                        case 13:
                            break;
                        case 14:
                            break;
                        default:
                            string controlName = "Board" + i.ToString();
                            TextBlock text = (TextBlock)FindName(controlName);

                            if (text != null)
                            {
                                text.Text = num.ToString();
                            }
                            break;
                    }
                }
            }
		}
		/// <summary>
		/// Highlights a hovered Border with a dark blue brush at alpha 80 out of 255, so the
		/// element behind it stays visible. The sender must be a Border.
		/// </summary>
		private void MouseEnter(object sender, MouseEventArgs e)
		{
			Border border = sender as Border;
			Color color2 = Color.FromArgb(80, 0, 0, 180);
			border.Background = new SolidColorBrush(color2);
		}
		private void MouseLeave(object sender, MouseEventArgs e)
		{
			Border border = sender as Border;
			border.Background = Brushes.Transparent;
		}
        /// <summary>
        /// Handles both Buttons and Borders. A Button only gets a hand cursor. A Border also moves
        /// 3 pixels up and to the left and gets a dark fill.
        /// </summary>
        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            Button? button = sender as Button;

            if (button != null)
            {
                button.Cursor = Cursors.Hand;

            }
            Border border = sender as Border;

            if (border != null)
            {
                border.Cursor = Cursors.Hand;
                double offsetX = -3;
                double offsetY = -3;
                // The position before the shift is saved so Button_MouseLeave can put the border
                // back. The border has to sit in a Canvas with Left and Top set; Canvas.GetLeft
                // returns NaN when they are not set.
                currentLeft = Canvas.GetLeft(border);
                currentTop = Canvas.GetTop(border);

                double newLeft = currentLeft + offsetX;
                double newTop = currentTop + offsetY;

                Canvas.SetLeft(border, newLeft);
                Canvas.SetTop(border, newTop);

                BrushConverter brushConverter = new BrushConverter();
                Brush brush = (Brush)brushConverter.ConvertFromString("#FF2C2C2C");
                border.Background = brush;
            }
        }

        /// <summary>
        /// Undoes Button_MouseEnter. It restores the saved Canvas position and puts back the
        /// #FF085E80 fill, which is different from the hover fill.
        /// </summary>
        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            Button? button = sender as Button;

            if (button != null)
            {
                button.Cursor = Cursors.Arrow;
            }
            Border border = sender as Border;

            if (border != null)
            {
                border.Cursor = Cursors.Arrow;
                Canvas.SetLeft(border, currentLeft);
                Canvas.SetTop(border, currentTop);

                BrushConverter brushConverter = new BrushConverter();
                Brush brush = (Brush)brushConverter.ConvertFromString("#FF085E80");
                border.Background = brush;
            }
        }
        private void BridgeBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // Create an instance of the TopologyInputWindow
            TopologyInputWindow topologyWindow = new TopologyInputWindow();

            // Show the window as a dialog
            if (topologyWindow.ShowDialog() == true)
            {
                // Get the userInput value from the TopologyInputWindow instance
                string userInput = topologyWindow.SelectedOption;
                // Only the "Interleaved" choice leads to a confirmation. Every other confirmed
                // choice is handled in the else branch.
                if (userInput == "Interleaved")
                {
                    MessageBoxResult result = MessageBox.Show("Changing the topology will change the PWM settings, Do you want to proceed?", "Warning", MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);

                    switch (result)
                    {
                        case MessageBoxResult.Yes:
                            // Yes writes 0 to slot 14 and to Topo and sends Topo to the device
                            // before the page is rebuilt. The new SetupControl48 therefore sees
                            // the interleaved topology.
                            md_Declarations.Board[14, Convert.ToInt32(Name)] = 0f;
                            md_Declarations.Topo[Convert.ToInt32(Name)] = 0;
                            md_Conversion.Set_Val("Topo", Convert.ToInt32(Name));
                            // Only Yes then replaces this page with SetupControl48.
                            Window w = Application.Current.MainWindow;
                            (w as MainWindow).MainTab.Items.Clear();

                            var setup = new SetupControl48();
                            _tabUserPage = new TabItem { Content = setup };
                            (w as MainWindow).MainTab.Items.Add(_tabUserPage);
                            (w as MainWindow).MainTab.Items.Refresh();
                            (w as MainWindow).BridgelessSetup(setup);
                            (w as MainWindow).previousUserControls.Pop();
                            (w as MainWindow).previousUserControls.Push(setup);
                            break;
                        case MessageBoxResult.No:
                            // No reloads the displayed values from md_Declarations.Board without
                            // changing anything stored.
                            Form_Setup();
                            break;
                        case MessageBoxResult.Cancel:
                            break;
                    }
                }
                else {
                    if (md_Declarations.Dev_Type == "ADP1048") {
                        // Only the ADP1048 stores the converted form of 1 in slot 14. The ADP1047
                        // keeps its current value.
                        md_Declarations.Board[14, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 14, 1f);
                    }
                }
            }
        }
        /// <summary>
        /// Maps each resistor border to a board slot: 1 to slot 7 (shown in ohms), 2 to slot 6
        /// (milliohms), 3 to slot 5, 4 to slot 3, 5 to slot 4, 6 to slot 1 and 7 to slot 2 (kilohms
        /// for the last five). The text block shows the input as typed. The slot stores its "Val"
        /// conversion. Convert.ToSingle throws on non-numeric input.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            ResistorInputWindow inputWindow = new ResistorInputWindow();
            string newValue = null;
            if (border == Border_Register1)
            {
                inputWindow.Value = Board7.Text;
                inputWindow.CSTrim_frm = OhmTextBlock.Text;
                if (inputWindow.ShowDialog() == true)
                {
                    newValue = inputWindow.UserInput;
                    // Slot 7 only feeds the POUT calculation in UpdateLabel, so nothing is
                    // recomputed here. The label changes on the next Enter or mouse click.
                    Board7.Text = newValue;
                    md_Declarations.Board[7, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 7, Convert.ToSingle(newValue));
                }
            }
            else if (border == Border_Register2)
            {
                inputWindow.Value = Board6.Text;
                inputWindow.CSTrim_frm = MOhmTextBlock.Text;
                if (inputWindow.ShowDialog() == true)
                {
                    newValue = inputWindow.UserInput;
                    Board6.Text = newValue;
                    md_Declarations.Board[6, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 6, Convert.ToSingle(newValue));
                    // Slot 6 is the divisor in IIN_Sense, so the current sense scale is rewritten
                    // right away.
                    IIN_Sense();
                }
            }
            else if (border == Border_Register3)
            {
                inputWindow.Value = Board5.Text;
                inputWindow.CSTrim_frm = KOhmTextBlock.Text;
                if (inputWindow.ShowDialog() == true)
                {
                    newValue = inputWindow.UserInput;
                    Board5.Text = newValue;
                    md_Declarations.Board[5, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 5, Convert.ToSingle(newValue));
                }
            }

            else if (border == Border_Register4)
            {
                inputWindow.Value = Board3.Text;
                inputWindow.CSTrim_frm = KOhmTextBlock.Text;
                if (inputWindow.ShowDialog() == true)
                {
                    newValue = inputWindow.UserInput;
                    Board3.Text = newValue;
                    md_Declarations.Board[3, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 3, Convert.ToSingle(newValue));
                    // Slots 3 and 4 form the VOUT divider ratio, so VOUT_Setup runs after either
                    // one changes.
                    VOUT_Setup();
                }
            }
            else if (border == Border_Register5)
            {
                inputWindow.Value = Board4.Text;
                inputWindow.CSTrim_frm = KOhmTextBlock.Text;
                if (inputWindow.ShowDialog() == true)
                {
                    newValue = inputWindow.UserInput;
                    Board4.Text = newValue;
                    md_Declarations.Board[4, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 4, Convert.ToSingle(newValue));
                    VOUT_Setup();
                }
            }
            else if (border == Border_Register6)
            {
                inputWindow.Value = Board1.Text;
                inputWindow.CSTrim_frm = KOhmTextBlock.Text;
                if (inputWindow.ShowDialog() == true)
                {
                    newValue = inputWindow.UserInput;
                    Board1.Text = newValue;
                    md_Declarations.Board[1, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 1, Convert.ToSingle(newValue));
                    // Slots 1 and 2 form the VIN divider ratio, so VIN_Setup runs after either one
                    // changes.
                    VIN_Setup();
                }
            }
            else if (border == Border_Register7)
            {
                inputWindow.Value = Board2.Text;
                inputWindow.CSTrim_frm = KOhmTextBlock.Text;
                if (inputWindow.ShowDialog() == true)
                {
                    newValue = inputWindow.UserInput;
                    Board2.Text = newValue;
                    md_Declarations.Board[2, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 2, Convert.ToSingle(newValue));
                    VIN_Setup();
                }
            }
        }
        private void BorderInductor_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            InductorInputWindow inputWindow = new InductorInputWindow();
            // Each dialog property is set twice, and the dialog receives the second value from the
            // _1 text blocks. Both inductors' text blocks are kept equal, so the text is the same.
            inputWindow.L1Value = Board8.Text;
            inputWindow.L1Value = Board8_1.Text;
            inputWindow.ESRValue = Board9.Text;
            inputWindow.ESRValue = Board9_1.Text;
            if (inputWindow.ShowDialog() == true)
            {
                string l1NewValue = inputWindow.L1UserInput;
                string esrNewValue = inputWindow.ESRUserInput;
                // Whichever inductor was clicked, both inductors end up showing the new values.
                // Slots 8 and 9 are stored once for the pair.
                if (border == Border_Inductor_1)
                {
                    Board8.Text = l1NewValue;
                    Board9.Text = esrNewValue;
                    Board8_1.Text = Board8.Text;
                    Board9_1.Text = Board9.Text;
                }
                if (border == Border_Inductor_2)
                {
                    Board8_1.Text = l1NewValue;
                    Board9_1.Text = esrNewValue;
                    Board8.Text = Board8_1.Text;
                    Board9.Text = Board9_1.Text;
                }
                md_Declarations.Board[8, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 8, Convert.ToSingle(l1NewValue));
                md_Declarations.Board[9, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 9, Convert.ToSingle(esrNewValue));
            }
        }
        /// <summary>
        /// Edits the turns count in slot 15. IIN_Sense is rerun because, in the bridgeless case,
        /// the turns count is the numerator of the current sense ratio.
        /// </summary>
        private void Turns_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TurnsInputWindow inputWindow = new TurnsInputWindow();
            inputWindow.Value = Board15.Text;
            string newValue = null;
            if (inputWindow.ShowDialog() == true)
            {
                newValue = inputWindow.UserInput;
                Board15.Text = newValue;
                md_Declarations.Board[15, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 15, Convert.ToSingle(newValue));
                IIN_Sense();
            }
        }
        private void BorderCapacitor_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            CapacitorInputWindow inputWindow = new CapacitorInputWindow();
            inputWindow.CValue = Board18.Text;
            inputWindow.ESRValue = Board19.Text;
            if (inputWindow.ShowDialog() == true)
            {
                string l1NewValue = inputWindow.CUserInput;
                string esrNewValue = inputWindow.ESRUserInput;
                // The displayed text only changes when the sender is Border_Capacitor. Slots 18
                // and 19 are stored for any sender.
                if (border == Border_Capacitor)
                {
                    Board18.Text = l1NewValue;
                    Board19.Text = esrNewValue;
                }
                md_Declarations.Board[18, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 18, Convert.ToSingle(l1NewValue));
                md_Declarations.Board[19, Convert.ToInt32(Name)] = md_Conversion.Board_Conversion("Val", 19, Convert.ToSingle(esrNewValue));
            }
        }
        /// <summary>
        /// Hides the page rather than removing it. The clicked button's Name is passed to
        /// MainWindow.FooterButtonRemove.
        /// </summary>
        private void CloseButton(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            Window w = Application.Current.MainWindow;
            (w as MainWindow).FooterButtonRemove((sender as Button).Name.ToString());
        }
        /// <summary>
        /// Computes the VIN divider ratio (slot 1 plus slot 2) divided by slot 2. It splits the
        /// ratio into an exponent, chosen by EXP_Select with 1024, and a mantissa equal to the
        /// ratio divided by 2 to that exponent, so mantissa times 2^exponent gives the ratio back.
        /// For example, slots 99 and 1 give a ratio of 100. Float division means a slot 2 value of
        /// 0 gives infinity instead of an exception.
        /// </summary>
        public void VIN_Setup()
        {
            float num;
            float num2 = (md_Declarations.Board[1, Convert.ToInt32(Name)] + md_Declarations.Board[2, Convert.ToInt32(Name)]) / md_Declarations.Board[2, Convert.ToInt32(Name)];
            num = md_Conversion.EXP_Select(num2, 1024);
            md_Declarations.VIN_Scale_Exponent[Convert.ToInt32(Name)] = num;
            md_Declarations.VIN_Scale_Mantissa[Convert.ToInt32(Name)] = (float)(num2 / Math.Pow(2.0, num));
            md_Conversion.Set_Val("VIN_Settings", Convert.ToInt32(Name));
        }
        public void IIN_Sense()
        {
            float num;
            float num2;
            // The ratio is turns divided by slot 6 when the board is bridgeless. On the ADP1047
            // that is when slot 14 equals 1; on the ADP1048 it is when Topo equals 1. Otherwise
            // the ratio is 1 divided by slot 6.
            if (md_Declarations.Dev_Type == "ADP1047")
            {
                if (md_Declarations.Board[14, Convert.ToInt32(Name)] == 1f)
                {
                    num2 = md_Declarations.Board[15, Convert.ToInt32(Name)] / md_Declarations.Board[6, Convert.ToInt32(Name)];
                }
                else
                {
                    num2 = 1f / md_Declarations.Board[6, Convert.ToInt32(Name)];
                }
            }
            else {
                if (md_Declarations.Topo[Convert.ToInt32(Name)] == 1)
                {
                    num2 = md_Declarations.Board[15, Convert.ToInt32(Name)] / md_Declarations.Board[6, Convert.ToInt32(Name)];
                }
                else
                {
                    num2 = 1f / md_Declarations.Board[6, Convert.ToInt32(Name)];
                }
            }
            // Each power-of-two band gets its own exponent. Ratios from 1 up to but not including
            // 128 therefore give a mantissa from 512 up to but not including 1024. For example, a
            // ratio of 5 falls under 8, so the exponent is -7 and the mantissa is 5 × 128 = 640.
            // Ratios below 1 give a smaller mantissa, and ratios of 128 or more give a larger one.
            if ((double)num2 < 1.0)
            {
                num = -10f;
            }
            else if ((double)num2 < 2.0)
            {
                num = -9f;
            }
            else if ((double)num2 < 4.0)
            {
                num = -8f;
            }
            else if ((double)num2 < 8.0)
            {
                num = -7f;
            }
            else if ((double)num2 < 16.0)
            {
                num = -6f;
            }
            else if ((double)num2 < 32.0)
            {
                num = -5f;
            }
            else if ((double)num2 < 64.0)
            {
                num = -4f;
            }
            else if ((double)num2 < 128.0)
            {
                num = -3f;
            }
            else
            {
                num = -2f;
            }
            md_Declarations.IIN_Sense_Exponent[Convert.ToInt32(Name)] = num;
            md_Declarations.IIN_Sense_Mantissa[Convert.ToInt32(Name)] = (float)(num2 / Math.Pow(2.0, num));
            md_Conversion.Set_Val("IIN Sense", Convert.ToInt32(Name));
            // The current sense range is read only after the sense scale has been written.
            // IIN_Settings then derives the settings exponent from that range, and that exponent
            // is written back too.
            md_Conversion.Get_Val("CS Range", Convert.ToInt32(Name));
            md_Declarations.IIN_Settings_Exponent[Convert.ToInt32(Name)] = md_Conversion.IIN_Settings(md_Declarations.CS_Range_Val[Convert.ToInt32(Name)]);
            md_Conversion.Set_Val("IIN Settings", Convert.ToInt32(Name));
        }
        /// <summary>
        /// Works out two scale pairs from the VOUT divider ratio (slot 3 plus slot 4) divided by
        /// slot 4. The first pair is for the ratio itself. The second is for its reciprocal. Both
        /// are written together through "VOUT_Settings".
        /// </summary>
        public void VOUT_Setup()
        {
            float num;
            float num2 = (md_Declarations.Board[3, Convert.ToInt32(Name)] + md_Declarations.Board[4, Convert.ToInt32(Name)]) / md_Declarations.Board[4, Convert.ToInt32(Name)];
            // For example, a ratio of 40 is below 65, so the exponent is -4 and the _M mantissa is
            // 40 × 16 = 640.
            if ((double)num2 < 65.0)
            {
                num = -4f;
            }
            else if ((double)num2 < 129.0)
            {
                num = -3f;
            }
            else if ((double)num2 < 257.0)
            {
                num = -2f;
            }
            else if ((double)num2 < 513.0)
            {
                num = -1f;
            }
            else
            {
                num = 0f;
            }
            md_Declarations.VOUT_Scale_Exponent_M[Convert.ToInt32(Name)] = num;
            md_Declarations.VOUT_Scale_Mantissa_M[Convert.ToInt32(Name)] = (float)(num2 / Math.Pow(2.0, num));
            // The reciprocal then gets its own exponent. Continuing the example, 1/40 = 0.025 is
            // at most 0.03125, so the exponent is -15 and the _L mantissa is 0.025 × 32768 =
            // 819.2. Each bound is inclusive here, unlike the exclusive bounds of the first
            // ladder.
            num2 = 1f / num2;
            if ((double)num2 <= 0.015625)
            {
                num = -16f;
            }
            else if ((double)num2 <= 0.03125)
            {
                num = -15f;
            }
            else if ((double)num2 <= 0.0625)
            {
                num = -14f;
            }
            else if ((double)num2 <= 0.125)
            {
                num = -13f;
            }
            else if ((double)num2 <= 0.25)
            {
                num = -12f;
            }
            else if ((double)num2 <= 0.5)
            {
                num = -11f;
            }
            else
            {
                num = -10f;
            }
            md_Declarations.VOUT_Scale_Exponent_L[Convert.ToInt32(Name)] = num;
            md_Declarations.VOUT_Scale_Mantissa_L[Convert.ToInt32(Name)] = (float)(num2 / Math.Pow(2.0, num));
            md_Conversion.Set_Val("VOUT_Settings", Convert.ToInt32(Name));
        }
        /// <summary>
        /// Passes the click to the main window, first to CommonCode and then to FooterButtonAdd, in
        /// that order.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Window w = Application.Current.MainWindow;
            (w as MainWindow).CommonCode(sender, e);
            (w as MainWindow).FooterButtonAdd(sender, e);
        }
    }
}
