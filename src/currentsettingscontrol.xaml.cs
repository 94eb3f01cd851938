/*
 * Edits three overcurrent thresholds (warn, fault and fast fault) for the device slot picked by
 * Name. Each threshold appears both as a draggable horizontal line on a canvas and as a text box
 * in one of three grid rows. The constructor reads the registers through md_Conversion.Get_Val,
 * sets the range, and creates the lines. mulFactor (amps per pixel) links a current to its Y
 * through calculateCurrentY, and the drag handler uses it to turn a Y back into a current.
 * Dragging, typing or changing the range stores values in the md_Declarations arrays and writes
 * registers through Set_Val, and FOCP_Set snaps the fast fault to a step. SortLines, run on mouse
 * release or Enter, reorders the rows from highest to lowest current.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Text.RegularExpressions;



namespace ADP1047_Project
{
    /// <summary>
    /// Interaction logic for CurrentSettingsControl.xaml
    /// </summary>
 
    public partial class CurrentSettingsControl : UserControl
    {
        private Canvas arrowCanvas;
        private Point start;
        private Point end;
        private Point ObjectStart;
        /// <summary>
        /// Set on each front-line press from the line's X1 minus X2. Neither it nor ObjectStart is
        /// read anywhere in this class.
        /// </summary>
        private double ClickedLineLength = 0.0;
        /// <summary>
        /// Holds the pressed Line while a drag is in progress. canvas_PreviewMouseMove does nothing
        /// while it is null, and SortLines clears it.
        /// </summary>
        private object lineObject = null;
        
        private CustomLine currentObject = null;                                 /* Gets set when clicking on a frontline in the ribbon control
                                                                                                                                         and before user clicks up from the mouse, currentObject
                                                                                                                                         will be set to the corresponding CustomLine. */
        private  double startY = 387.80952380952385;                            /*These values of start and end Y are based on the ribbon, if you ever change the
                                                                                                                                         ribbon make sure you change the start/end of Y */
        private  double endY = 59.14285714285725;                                /*See stated above */
        /// <summary>
        /// Only the fault and fast fault lines are added here.
        /// </summary>
        private List<CustomLine> Objects = new List<CustomLine>();
        /// <summary>
        /// Y of the left end of the connection line for each text row, from top to bottom. setup
        /// writes the same three values as literals, so change them in both places.
        /// </summary>
        private const int SecondGridY = 145;
        private const int ThirdGridY = 225;
        private const int FourthGridY = 305;
        /// <summary>
        /// X where every connection line starts, at the text rows.
        /// </summary>
        private const int GridX = 338;
        /// <summary>
        /// Only the entry at Name's index is used. form_setrup leaves it equal to the current-sense
        /// range value.
        /// </summary>
        private float[] Bar_Max = new float[64];
        private float[] focp_ranges = new float[4];
        /// <summary>
        /// Conversions.ToInteger turns this into 0, and that number indexes every per-device array
        /// in md_Declarations and every md_Conversion call in this class.
        /// </summary>
        private string Name = "0";
        private CustomLine OC_Warn;
        private CustomLine OC_Fault;
        private CustomLine Fast_OC_Fault;
        /// <summary>
        /// Amps per canvas pixel for the selected range. calculateCurrentY divides by it, and the
        /// drag handler multiplies by it.
        /// </summary>
        private double mulFactor;
        /// <summary>
        /// Flips between 1 and 0 on each click of the keyboard/arrow button and picks the image
        /// shown next.
        /// </summary>
        private int isClicked = 1;




        public CurrentSettingsControl()
        {
            InitializeComponent();
            // The as cast gives null if the second child of canvas is not a Canvas.
            arrowCanvas = canvas.Children[1] as Canvas;
            // Reads the range, threshold, sense and flag registers before form_setrup uses their
            // values.
            Get_Values();
            form_setrup();                                                        //establishes Bar_Max[Name] and the IIN settings when opening form
            if ((md_Declarations.Dev_Type == "ADP1047") || (md_Declarations.Dev_Type == "ADP1048")){
                // Builds " a A, b A" from both range limits rounded to two places and splits it at
                // the comma. Trim removes the leading space that Conversion.Str puts before a
                // positive number. For example, limits 10.5 and 21 give the items "10.5 A" and "21
                // A".
                string max0 = (Conversion.Str((System.Math.Round((double)md_Conversion.CS_Range(0, Conversions.ToInteger(Name)), 2 ))) + " A," + Conversion.Str((System.Math.Round((double)md_Conversion.CS_Range(1, Conversions.ToInteger(Name)), 2 ))) + " A");
                string[] max0_arr = max0.Split(',');
                for (int i = 0; i < max0_arr.Length; i++)
                {
                    ComboBoxItem item = new ComboBoxItem();
                    item.Content = max0_arr[i].Trim();
                    comboBox.Items.Add(item);
                }
            }
            
            // Must be set before the create methods run, because they place each line with
            // calculateCurrentY and mulFactor.
            mulFactor = calculateMulFactor(startY, endY, md_Declarations.CS_Range_Val[Conversions.ToInteger(Name)]);
            // If this changes the selection, comboBox_SelectionChanged runs while the three lines
            // are still null. Its null checks skip the redraw, but it still writes the range and
            // threshold registers.
            comboBox.SelectedIndex = (int)md_Declarations.CS_Range_Reg[Conversions.ToInteger(Name)];
            createOCWarn();
            createOCFault();
            createFastOCFault();
            // Puts the highest current in the top row and clears lineObject.
            SortLines();
            // Reads the registers again after the writes made above.
            Get_Values();
        }





        public float V_2_Y(ref float val)
        {
            float result = 0f;
            // Maps 0 to Y 479 and Bar_Max to Y 64 over 415 pixels. For example, with Bar_Max 10
            // and val 5, 5/10*415 = 207.5, which Math.Round takes to the even 208, giving 271.
            result = (float)(479.0 - System.Math.Round((double)(val / Bar_Max[Conversions.ToInteger(Name)] * 415.0f)));
            return result;
        }


        public void form_setrup()
        {

            Bar_Max[Conversions.ToInteger(Name)] = (float)(2048.0 * System.Math.Pow(2.0, (double)md_Declarations.VOUT_Exponent[Conversions.ToInteger(Name)]));
            // Caches the four fast-fault steps that FOCP_Set picks from.
            for (int i = 0; i <= 3; i++)
                focp_ranges[i] = md_Conversion.FOCP(i, Conversions.ToInteger(Name));
            string max = Conversion.Str((System.Math.Round((double)md_Conversion.CS_Range(0, Conversions.ToInteger(Name)), 2))) + " A," + Conversion.Str((System.Math.Round((double)md_Conversion.CS_Range(1, Conversions.ToInteger(Name)), 2))) + " A";
            md_Declarations.IIN_Settings_Exponent[Conversions.ToInteger(Name)] = md_Conversion.IIN_Settings(md_Declarations.CS_Range_Val[Conversions.ToInteger(Name)]);
            Bar_Max[Conversions.ToInteger(Name)] = md_Declarations.CS_Range_Val[Conversions.ToInteger(Name)];
            md_Conversion.Set_Val("IIN Settings", Conversions.ToInteger(Name));
        }




        public float Y_2_V(ref float val)
        {
            float result = 0f;
            // val is passed by ref, so the caller's variable is also rounded to a whole pixel.
            val = (float)System.Math.Round((double)val, 0);
            // The inverse of V_2_Y, but scaled by CS_Range_Val rather than Bar_Max. For example, Y
            // 271 with range 10 gives 208/415*10 ≈ 5.01.
            result = (479f - val) / 415f * md_Declarations.CS_Range_Val[Conversions.ToInteger(Name)];
            return result;
        }



        private void Get_Values()
        {

            // Stops at the first read that returns false, so later registers keep their earlier
            // values. The result of the last read changes nothing, since the method returns either
            // way.
            if (!md_Conversion.Get_Val("CS Range", Conversions.ToInteger(Name)))               return;
            if (!md_Conversion.Get_Val("csaocf thresh", Conversions.ToInteger(Name)))          return;
            if (!md_Conversion.Get_Val("csaocw thresh", Conversions.ToInteger(Name)))          return;
            if (!md_Conversion.Get_Val("ILIM Sense", Conversions.ToInteger(Name)))             return;
            if (!md_Conversion.Get_Val("csfocf thresh", Conversions.ToInteger(Name)))          return;
            if (!md_Conversion.Get_Val("IINOC Flag", Conversions.ToInteger(Name)))             return;
            if (!md_Conversion.Get_Val("FOCP Flag", Conversions.ToInteger(Name))) { }
            return;
        }





        #region ComboBoxes

             // ComboBox 1
            private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
                // cm_brd_id and comboBox are compared and changed interchangeably here, as the
                // handler only serves this combo box.
                ComboBox cm_brd_id = sender as ComboBox;
                ComboBoxItem cm_item = cm_brd_id.SelectedItem as ComboBoxItem;
                if (comboBox.SelectedIndex == 0)
                {
                    if (OC_Warn != null && OC_Fault != null && Fast_OC_Fault != null)
                    {
                        // Each threshold is checked against the smaller limit before the range is
                        // switched to index 0.
                        if (OC_Warn.Current > Convert.ToDouble(Conversion.Str((System.Math.Round((double)md_Conversion.CS_Range(0, Conversions.ToInteger(Name)), 2))), System.Globalization.CultureInfo.InvariantCulture)
                            || OC_Fault.Current > Convert.ToDouble(Conversion.Str((System.Math.Round((double)md_Conversion.CS_Range(0, Conversions.ToInteger(Name)), 2))), System.Globalization.CultureInfo.InvariantCulture)
                            || Fast_OC_Fault.Current > Convert.ToDouble(Conversion.Str((System.Math.Round((double)md_Conversion.CS_Range(0, Conversions.ToInteger(Name)), 2))), System.Globalization.CultureInfo.InvariantCulture))
                        {
                            // Setting index 1 raises this handler again for index 1 before this
                            // call goes on. Both calls then store index 1 in the register.
                            MessageBox.Show("One of the threshold settings is higher than the max range you are trying to set");
                            cm_brd_id.SelectedIndex = 1;
                        }
                        else
                        {
                            // The limit is read back from its two-place text, so mulFactor uses
                            // the same rounded value the combo item shows.
                            mulFactor = calculateMulFactor(startY, endY, Convert.ToDouble(Conversion.Str((System.Math.Round((double)md_Conversion.CS_Range(0, Conversions.ToInteger(Name)), 2))), System.Globalization.CultureInfo.InvariantCulture));
                            cm_brd_id.SelectedIndex = 0;
                            setLines();
                        }
                    }
                }
                else if (comboBox.SelectedIndex == 1)
                {
                    // Index 1 is taken without a threshold check.
                    mulFactor = calculateMulFactor(startY, endY, Convert.ToDouble(Conversion.Str((System.Math.Round((double)md_Conversion.CS_Range(1, Conversions.ToInteger(Name)), 2))), System.Globalization.CultureInfo.InvariantCulture));
                    cm_brd_id.SelectedIndex = 1;
                    setLines();
                }
                // These writes run on every selection change, including the nested call and the
                // one from the constructor. The three thresholds are written again because their
                // register encoding depends on the range.
                md_Declarations.CS_Range_Reg[Conversions.ToInteger(Name)] = cm_brd_id.SelectedIndex;
                md_Declarations.CS_Range_Val[Conversions.ToInteger(Name)] = md_Conversion.CS_Range(cm_brd_id.SelectedIndex, Conversions.ToInteger(Name));
                md_Conversion.Set_Val("CS Range", Conversions.ToInteger(Name));
                md_Conversion.Set_Val("csfocf thresh", Conversions.ToInteger(Name));
                md_Conversion.Set_Val("csaocf thresh", Conversions.ToInteger(Name));
                md_Conversion.Set_Val("csaocw thresh", Conversions.ToInteger(Name));
            }

            /// <summary>
            /// Moves only the Y coordinates of each line to match the new mulFactor. X values and
            /// ConnectionLine.Y1 (the grid row) stay as they are.
            /// </summary>
            private void setLines()
            {
                // Only OC_Warn is tested, because the constructor creates all three lines one
                // after another.
                if (OC_Warn != null)
                {
                    OC_Warn.FrontLine.Y1 = calculateCurrentY(startY, OC_Warn.current, mulFactor);
                    OC_Warn.FrontLine.Y2 = calculateCurrentY(startY, OC_Warn.current, mulFactor);
                    OC_Warn.SideLine.Y1 = calculateCurrentY(startY, OC_Warn.current, mulFactor);
                    // The side line rises 25 pixels from the front line's right end.
                    OC_Warn.SideLine.Y2 = calculateCurrentY(startY, OC_Warn.current, mulFactor) - 25;
                    OC_Warn.ConnectionLine.Y2 = calculateCurrentY(startY, OC_Warn.current, mulFactor);


                    OC_Fault.FrontLine.Y1 = calculateCurrentY(startY, OC_Fault.current, mulFactor);
                    OC_Fault.FrontLine.Y2 = calculateCurrentY(startY, OC_Fault.current, mulFactor);
                    OC_Fault.SideLine.Y1 = calculateCurrentY(startY, OC_Fault.current, mulFactor);
                    OC_Fault.SideLine.Y2 = calculateCurrentY(startY, OC_Fault.current, mulFactor) - 25;
                    OC_Fault.ConnectionLine.Y2 = calculateCurrentY(startY, OC_Fault.current, mulFactor);


                    Fast_OC_Fault.FrontLine.Y1 = calculateCurrentY(startY, Fast_OC_Fault.current, mulFactor);
                    Fast_OC_Fault.FrontLine.Y2 = calculateCurrentY(startY, Fast_OC_Fault.current, mulFactor);
                    Fast_OC_Fault.SideLine.Y1 = calculateCurrentY(startY, Fast_OC_Fault.current, mulFactor);
                    Fast_OC_Fault.SideLine.Y2 = calculateCurrentY(startY, Fast_OC_Fault.current, mulFactor) - 25;
                    Fast_OC_Fault.ConnectionLine.Y2 = calculateCurrentY(startY, Fast_OC_Fault.current, mulFactor);
                }
            }

        #endregion




        // I could make a Create for all 3 lines but it's harder to read
        private void createOCWarn()
        {
            OC_Warn = new CustomLine(Brushes.Blue);
            OC_Warn.tag = "current_ocWarn";
            OC_Warn.defaultString1 = "OC Warn = ";
            OC_Warn.defaultString2 = " A pk [";
            OC_Warn.defaultString3 = " A rms]";

            // The warn threshold is taken as it is stored, without rounding, while the fault lines
            // below round theirs.
            float Current = md_Declarations.CSAOCPW[Conversions.ToInteger(Name)];
            float val = 0.0f;
           val = V_2_Y(ref Current);

            OC_Warn.current = Current;
            // Peak times 0.707 gives the sine rms. For example, 10 A becomes "7.07".
            OC_Warn.rms = (Current * 0.707).ToString("0.00");
            // The front line runs from X 535 to 635 at the Y for the current. For example, with a
            // 10 A range, 5 A sits near Y 223.48.
            OC_Warn.CustomFrontLine(535, calculateCurrentY(startY, OC_Warn.current, mulFactor), 635, calculateCurrentY(startY, OC_Warn.current, mulFactor));
            OC_Warn.FrontLine.Stroke = Brushes.Blue;
            OC_Warn.CustomSideLine(635, calculateCurrentY(startY, OC_Warn.current, mulFactor), 670, calculateCurrentY(startY, OC_Warn.current, mulFactor) - 25);
            // Joins this line's text row (ThirdGridY) to the front line's left end. setup later
            // moves Y1 when the rows are reordered.
            OC_Warn.CustomConnectionLine(GridX, ThirdGridY, 535, calculateCurrentY(startY, OC_Warn.current, mulFactor));
            OC_Warn.CustomTextBlock();
            OC_Warn.CustomTextBox();
            OC_Warn.CustomTextBlock2();

            // Set before the handlers are attached, so filling the box here does not run
            // current_changed.
            OC_Warn.dynamicLabel1.Text = OC_Warn.Current.ToString("0.00");

            OC_Warn.dynamicLabel1.TextChanged += new TextChangedEventHandler(current_changed);
            OC_Warn.dynamicLabel1.KeyDown += new KeyEventHandler(set_current);
            OC_Warn.dynamicLabel1.PreviewTextInput += new TextCompositionEventHandler(NumericText);
            OC_Warn.FrontLine.MouseLeftButtonDown += new MouseButtonEventHandler(line_MouseLeftButtonDown);
            OC_Warn.FrontLine.MouseEnter += new MouseEventHandler(line_MouseEnter);
            OC_Warn.FrontLine.MouseLeave += new MouseEventHandler(line_MouseLeave);

            canvas.Children.Add(OC_Warn.FrontLine);
            canvas.Children.Add(OC_Warn.SideLine);
            canvas.Children.Add(OC_Warn.ConnectionLine);
            // ThirdGrid starts with OC_Warn. SortLines may then give the row to another line.
            ThirdGrid.DataContext = OC_Warn; // sets textblock data context to this CustomLine.
            Grid.SetColumn(OC_Warn.dynamicLabel, 0);
            Grid.SetColumn(OC_Warn.dynamicLabel1, 1);
            Grid.SetColumn(OC_Warn.dynamicLabel2, 2);
            ThirdGrid.Children.Add(OC_Warn.dynamicLabel);
            ThirdGrid.Children.Add(OC_Warn.dynamicLabel1);
            ThirdGrid.Children.Add(OC_Warn.dynamicLabel2);

        }
        private void createOCFault()
        {
            // Built like the warn line but in red, rounded to three places and tied to
            // FourthGridY.
            OC_Fault = new CustomLine(Brushes.Red);
            OC_Fault.tag = "current_ocfault";
            Objects.Add(OC_Fault);
            OC_Fault.defaultString1 = "OC Fault = ";
            OC_Fault.defaultString2 = " A pk [";
            OC_Fault.defaultString3 = " A rms]";


            float Current = md_Declarations.CSAOCPF[Conversions.ToInteger(Name)];
            float val = 0.0f;
             val = V_2_Y(ref Current);

            // Rounded to three places, while the box text shows two.
            OC_Fault.current = Math.Round(Current, 3);
            OC_Fault.rms = (Current * 0.707).ToString("0.00");
            OC_Fault.CustomFrontLine(535, calculateCurrentY(startY, OC_Fault.current, mulFactor), 635, calculateCurrentY(startY, OC_Fault.current, mulFactor));
            OC_Fault.CustomSideLine(635, calculateCurrentY(startY, OC_Fault.current, mulFactor), 670, calculateCurrentY(startY, OC_Fault.current, mulFactor) - 25);
            // Starts at the fourth (bottom) text row until SortLines reassigns it.
            OC_Fault.CustomConnectionLine(GridX, FourthGridY, 535, calculateCurrentY(startY, OC_Fault.current, mulFactor));
            OC_Fault.CustomTextBlock();
            OC_Fault.CustomTextBox();
            OC_Fault.CustomTextBlock2();



            // Filled before the handlers are attached for the same reason as the warn box.
            OC_Fault.dynamicLabel1.Text = OC_Fault.Current.ToString("0.00");


            OC_Fault.dynamicLabel1.TextChanged += new TextChangedEventHandler(current_changed);
            OC_Fault.dynamicLabel1.KeyDown += new KeyEventHandler(set_current);
            OC_Fault.dynamicLabel1.PreviewTextInput += new TextCompositionEventHandler(NumericText);
            OC_Fault.FrontLine.MouseLeftButtonDown += new MouseButtonEventHandler(line_MouseLeftButtonDown);
            OC_Fault.FrontLine.MouseEnter += new MouseEventHandler(line_MouseEnter);
            OC_Fault.FrontLine.MouseLeave += new MouseEventHandler(line_MouseLeave);



            canvas.Children.Add(OC_Fault.FrontLine);
            canvas.Children.Add(OC_Fault.SideLine);
            canvas.Children.Add(OC_Fault.ConnectionLine);
            FourthGrid.DataContext = OC_Fault;
            Grid.SetColumn(OC_Fault.dynamicLabel, 0);
            Grid.SetColumn(OC_Fault.dynamicLabel1, 1);
            Grid.SetColumn(OC_Fault.dynamicLabel2, 2);
            FourthGrid.Children.Add(OC_Fault.dynamicLabel);
            FourthGrid.Children.Add(OC_Fault.dynamicLabel1);
            FourthGrid.Children.Add(OC_Fault.dynamicLabel2);

        }

        // Filters the characters typed into the threshold text boxes.
        private void NumericText(object sender, TextCompositionEventArgs e)
        {
            // This will only allow one decimal now.
            System.Text.RegularExpressions.Regex nonNumeric = new Regex("[^0-9.]+");
            // Handled set to true drops the typed text. For example, "5a" is blocked in one go
            // because the pattern finds the "a".
            e.Handled = nonNumeric.IsMatch(e.Text);
            // Allows a period only while the box has none. For example, "." typed into "1.2" is
            // dropped.
            if ((e.Text == ".") && ((sender as TextBox).Text.Contains(".")))
            {
                e.Handled = true;
            }
        }

        // Pressing Enter re-sorts the lines as on a mouse release.
        private void set_current(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // The arguments are unused, so nulls are passed. The value was already applied by
                // current_changed on each keystroke, so Enter only reorders the rows.
                canvas_PreviewMouseLeftButtonUp(null, null);
            }
        }

        // This gets called when the current inside the textblock is changed.
        private void current_changed(object sender, TextChangedEventArgs e)
        {
            TextBox tb_current = sender as TextBox;
            if (tb_current != null)
            {
                TextBox text_cl = sender as TextBox;
                double val = 0.0;
                // An empty box counts as 0 A. Text that is not a number, such as a lone decimal
                // point or pasted words, is left in the box and not applied.
                if (text_cl.Text != "")
                {
                    if (!double.TryParse(text_cl.Text, out val))
                    {
                        return;
                    }
                }
                ComboBoxItem comboBoxItem = comboBox.SelectedItem as ComboBoxItem;
                string sle = comboBoxItem.Content.ToString();
                // For other device types this stays 0 while index 0 is selected, so only 0 or an
                // empty box is accepted.
                double max = 0.0;
                // The range 0 limit is used for ADP1047 and ADP1048, and it is replaced by the
                // range 1 limit when that range is selected. Conversion.Str always writes a
                // period, so its text is read back with the invariant culture.
                if (md_Declarations.Dev_Type == "ADP1047" || md_Declarations.Dev_Type == "ADP1048"){
                    max = Convert.ToDouble(Conversion.Str((System.Math.Round((double)md_Conversion.CS_Range(0, Conversions.ToInteger(Name)), 2))), System.Globalization.CultureInfo.InvariantCulture);
                }
                if (comboBox.SelectedIndex == 1){
                    max = Convert.ToDouble(Conversion.Str((System.Math.Round((double)md_Conversion.CS_Range(1, Conversions.ToInteger(Name)), 2))), System.Globalization.CultureInfo.InvariantCulture);
                }
                // The box finds its line through its Tag.
                CustomLine cL = (text_cl.Tag as CustomLine);
                // Out-of-range text is rejected, and the box goes back to its own line's value.
                // That change fires this handler again with the restored value.
                if ((cL != null) && (val >= 0) && (val <= max))
                {
                    currentObject = cL;
                    // The line keeps the value rounded to two places, and the rms text is derived
                    // from it.
                    currentObject.Current = Math.Round(val, 2);
                    currentObject.RMS = (currentObject.current * 0.707).ToString("0.00");
                    currentObject.CustomFrontLine(535, calculateCurrentY(startY, currentObject.current, mulFactor), 635, calculateCurrentY(startY, currentObject.current, mulFactor));
                    currentObject.CustomSideLine(635, calculateCurrentY(startY, currentObject.current, mulFactor), 670, calculateCurrentY(startY, currentObject.current, mulFactor) - 25);
                    // ConnectionLine.Y1 is kept, so the line stays tied to whichever row SortLines
                    // last gave it.
                    currentObject.CustomConnectionLine(GridX, currentObject.ConnectionLine.Y1, 535, calculateCurrentY(startY, currentObject.current, mulFactor));

                    // SAVING the Calculations in the respective fields.
                    if (currentObject.tag == "current_ocWarn")
                    {
                        md_Declarations.CSAOCPW[Conversions.ToInteger(Name)] = (float)val;
                        md_Conversion.Set_Val("csaocw thresh", Conversions.ToInteger(Name));
                    }
                    else if (currentObject.tag == "current_ocfault")
                    {
                        md_Declarations.CSAOCPF[Conversions.ToInteger(Name)] = (float)val;
                        md_Conversion.Set_Val("csaocf thresh", Conversions.ToInteger(Name));
                    }
                    else if (currentObject.tag == "current_fastocFault")
                    {
                        // Stores the nearest allowed fast-fault step, not the typed value. The box
                        // and line still show what was typed.
                        md_Declarations.CSFOCPF[Conversions.ToInteger(Name)] = FOCP_Set((float)val);
                        md_Conversion.Set_Val("csfocf thresh", Conversions.ToInteger(Name));
                    }
                }
                else
                {
                    MessageBox.Show("Input value is higher than the max range", "Alert", MessageBoxButton.OK, MessageBoxImage.Information);
                    // This assignment fires this handler again with the restored value.
                    text_cl.Text = cL.Current.ToString("0.00");
                }
            }
        }








        #region ArrowButtons



            private void Button_Click(object sender, RoutedEventArgs e)
            {
            }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            Image myImage = button.Template.FindName("KeyboardImage", button) as Image;
            // On the first click isClicked is 1, so the arrow image appears. Each later click
            // swaps the two images.
            if (myImage != null && isClicked == 1)
            {
                myImage.Source = new BitmapImage(new Uri("Images/btn_arrow.png", UriKind.Relative));
            }
            else if (myImage != null)
            {
                myImage.Source = new BitmapImage(new Uri("Images/btn_Keyboard.png", UriKind.Relative));
            }
            // Flips even when the image is not found in the template.
            isClicked ^= 1;

        }
            #endregion ArrowButtons
            private void createFastOCFault() 
            {
                // Built like the other two lines but in dark red, rounded to two places and tied
                // to SecondGridY, the top row.
                Fast_OC_Fault = new CustomLine(Brushes.DarkRed);
                Fast_OC_Fault.tag = "current_fastocFault";
                Objects.Add(Fast_OC_Fault);
                Fast_OC_Fault.defaultString1 = "Fast OC Fault = ";
                Fast_OC_Fault.defaultString2 = " A pk [";
                Fast_OC_Fault.defaultString3 = " A rms]";



                float Current = md_Declarations.CSFOCPF[Conversions.ToInteger(Name)];
                float val = 0.0f;
                val = V_2_Y(ref Current);

                Fast_OC_Fault.current = Math.Round(Current, 2);
                Fast_OC_Fault.rms = (Current * 0.707).ToString("0.00");
                Fast_OC_Fault.CustomFrontLine(535, calculateCurrentY(startY, Fast_OC_Fault.current, mulFactor), 635, calculateCurrentY(startY, Fast_OC_Fault.current, mulFactor));
                Fast_OC_Fault.CustomSideLine(635, calculateCurrentY(startY, Fast_OC_Fault.current, mulFactor), 670, calculateCurrentY(startY, Fast_OC_Fault.current, mulFactor) - 25);
                Fast_OC_Fault.CustomConnectionLine(GridX, SecondGridY, 535, calculateCurrentY(startY, Fast_OC_Fault.current, mulFactor));
                Fast_OC_Fault.CustomTextBlock();
                Fast_OC_Fault.CustomTextBox();
                Fast_OC_Fault.CustomTextBlock2();

                // Filled before the handlers are attached, so creation does not write the
                // register.
                Fast_OC_Fault.dynamicLabel1.Text = Fast_OC_Fault.Current.ToString("0.00");

                Fast_OC_Fault.dynamicLabel1.TextChanged += new TextChangedEventHandler(current_changed);
                Fast_OC_Fault.dynamicLabel1.KeyDown += new KeyEventHandler(set_current);
                Fast_OC_Fault.dynamicLabel1.PreviewTextInput += new TextCompositionEventHandler(NumericText);
                Fast_OC_Fault.FrontLine.MouseLeftButtonDown += new MouseButtonEventHandler(line_MouseLeftButtonDown);
                Fast_OC_Fault.FrontLine.MouseEnter += new MouseEventHandler(line_MouseEnter);
                Fast_OC_Fault.FrontLine.MouseLeave += new MouseEventHandler(line_MouseLeave);
                canvas.Children.Add(Fast_OC_Fault.FrontLine);
                canvas.Children.Add(Fast_OC_Fault.SideLine);
                canvas.Children.Add(Fast_OC_Fault.ConnectionLine);
                SecondGrid.DataContext = Fast_OC_Fault;
                Grid.SetColumn(Fast_OC_Fault.dynamicLabel, 0);
                Grid.SetColumn(Fast_OC_Fault.dynamicLabel1, 1);
                Grid.SetColumn(Fast_OC_Fault.dynamicLabel2, 2);
                SecondGrid.Children.Add(Fast_OC_Fault.dynamicLabel);
                SecondGrid.Children.Add(Fast_OC_Fault.dynamicLabel1);
                SecondGrid.Children.Add(Fast_OC_Fault.dynamicLabel2);

            }








            #region LinesStuff


                // This Function will draw an up and a down arrow when user hovers over the lines.
            private void line_MouseEnter(object sender, MouseEventArgs e)
            {
                // Top Arrow
                Line clicked_Line = sender as Line;

                // An upward arrow: a 19-pixel shaft above the anchor point with two 8-pixel head
                // strokes, drawn semi-transparent.
                Path arrowLine = new Path
                {
                    Data = Geometry.Parse("M0,-1 L0,-20 L8,-12 M0,-20 L-8,-12"),
                    StrokeThickness = 2,
                    Stroke = Brushes.Black,
                    Opacity = 0.7
                };

                // Anchored at the line's horizontal midpoint and at Y1.
                Canvas.SetLeft(arrowLine, clicked_Line.X1 + (clicked_Line.X2 - clicked_Line.X1) / 2);
                Canvas.SetTop(arrowLine, clicked_Line.Y1);
                aCanvas.Children.Add(arrowLine);
                //Bottom ARrow
                Path arrowLine2 = new Path
                {
                    Data = Geometry.Parse("M0,1 L0,20 L-8,12 M0,20 L8,12"),
                    StrokeThickness = 2,
                    Stroke = Brushes.Black,
                    Opacity = 0.7
                };
                // A mirrored arrow below the line, anchored at Y2. That is the same height, as the
                // front lines are horizontal.
                Canvas.SetLeft(arrowLine2, clicked_Line.X1 + (clicked_Line.X2 - clicked_Line.X1) / 2);
                Canvas.SetTop(arrowLine2, clicked_Line.Y2);
                aCanvas.Children.Add(arrowLine2);

            }


            private void line_MouseLeave(object sender, MouseEventArgs e)
            {
                // Removes everything on aCanvas, not only the two arrows added on enter.
                aCanvas.Children.Clear();
            }






        #endregion LinesStuff

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {  }
         //This event happens when clicking the line, this will give us the length of the first line

        private void line_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Line clicked_line = sender as Line;
            // If the sender is not tagged with a CustomLine, the previously chosen currentObject
            // stays in use.
            if ((clicked_line != null) && (clicked_line.Tag is CustomLine))
            {
                currentObject = (clicked_line.Tag as CustomLine); // This Line retrieves the currentObject, which is a CustomLine class.
            }
            Line line_start = sender as Line;
            ClickedLineLength = line_start.X1 - line_start.X2;
            lineObject = line_start;

            ObjectStart.X = line_start.X1;
            ObjectStart.Y = line_start.Y1;

            // Measured relative to this control. The move handler moves the line by the change
            // from this point.
            start.X = e.GetPosition(this).X;
            start.Y = e.GetPosition(this).Y;
        }


        //This moves the clicked line while dragging.
        private void canvas_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // A drag lasts from the press on a front line until SortLines clears lineObject.
            if (lineObject == null) return;
            end.X = (e.GetPosition(this).X);
            end.Y = (e.GetPosition(this).Y);

            // Keeps the pointer Y within the canvas height.
            if (end.Y < 0)
                end.Y = 0;
            if (end.Y > canvas.ActualHeight)
                end.Y = canvas.ActualHeight;

            // start.Y + factor equals end.Y, so the line follows the pointer's Y. The 388 and 59
            // limits are startY and endY rounded, and moves outside them are ignored, leaving the
            // line where it was.
            double factor = (end.Y - start.Y);
            if (lineObject is Line)
            {
                if ((currentObject != null) && (start.Y + factor <= 388) && (start.Y + factor >= 59))
                {
                    Line Line = lineObject as Line;
                    currentObject.FrontLine.Y1 = start.Y + factor;
                    currentObject.FrontLine.Y2 = start.Y + factor;
                    currentObject.SideLine.Y1 = currentObject.FrontLine.Y2;
                    currentObject.SideLine.Y2 = currentObject.FrontLine.Y2 - 25;
                    currentObject.ConnectionLine.Y2 = currentObject.FrontLine.Y1;
                    // The distance above the zero line times amps per pixel. For example, with a
                    // 10 A range (mulFactor ≈ 0.030426), Y 224 gives (387.81 − 224) × 0.030426 ≈
                    // 4.98 A.
                    currentObject.Current = Math.Abs((roundNumber(startY) - roundNumber(currentObject.FrontLine.Y1)) * mulFactor); // should be from 0 to max value, same as build labels.
                    float cur = (float)currentObject.Current;
                    float value = 0.0f;
                    // cur is passed by ref, and Y_2_V rounds it in place to a whole number, so cur
                    // serves only the rms text. The thresholds below store Current, which the text
                    // set rounds to the two places the box shows.
                    value = Y_2_V(ref cur);
                    currentObject.rms = (cur * 0.707).ToString("0.00");
                    // Setting the text fires current_changed, which redraws the line from the
                    // two-decimal text, sets Current to it and writes the register before the writes
                    // below run.
                    currentObject.dynamicLabel1.Text = currentObject.Current.ToString("0.00");

                    // Stores the value by tag in the same way as current_changed.
                    if (currentObject.tag == "current_ocWarn")
                    {
                        md_Declarations.CSAOCPW[Conversions.ToInteger(Name)] = (float)currentObject.Current;
                        md_Conversion.Set_Val("csaocw thresh", Conversions.ToInteger(Name));
                    }
                    else if (currentObject.tag == "current_ocfault")
                    {
                        md_Declarations.CSAOCPF[Conversions.ToInteger(Name)] = (float)currentObject.Current;
                        md_Conversion.Set_Val("csaocf thresh", Conversions.ToInteger(Name));
                    }
                    else if (currentObject.tag == "current_fastocFault")
                    {
                        md_Declarations.CSFOCPF[Conversions.ToInteger(Name)] = FOCP_Set((float)currentObject.Current);
                        md_Conversion.Set_Val("csfocf thresh", Conversions.ToInteger(Name));
                    }
                }
                else
                {
                    return;
                }
            }
        }




        public float FOCP_Set(float val)
        {
            float focp_temp = 0.0f;
            float CS_Range = md_Conversion.CS_Range((int)Math.Round((double)md_Declarations.CS_Range_Reg[Conversions.ToInteger(Name)]), Conversions.ToInteger(Name));
            // With ILIM_Sense 0 the midpoints between neighbouring steps are tested with <. This
            // picks the nearest step when focp_ranges rises from index 0 to 3. Otherwise the tests
            // use >, which picks the nearest step when the steps fall.
            if (md_Declarations.ILIM_Sense[Conversions.ToInteger(Name)] == 0)
            {
                // For example, with steps 1, 2, 3 and 4, a value of 2.4 fails < 1.5 but passes <
                // 2.5, so it snaps to 2 with register index 1. A value exactly on a midpoint goes
                // to the higher step.
                if (val < (focp_ranges[0] + focp_ranges[1]) / 2.0f)
                {
                    focp_temp = focp_ranges[0];
                    // Stores the chosen step's index as a side effect. Callers then write it to
                    // the device with Set_Val("csfocf thresh").
                    md_Declarations.CSFOCPF_reg[Conversions.ToInteger(Name)] = 0;
                }
                else if (val < (focp_ranges[1] + focp_ranges[2]) / 2.0f)
                {
                    focp_temp = focp_ranges[1];
                    md_Declarations.CSFOCPF_reg[Conversions.ToInteger(Name)] = 1;
                }
                else if (val < (focp_ranges[2] + focp_ranges[3]) / 2.0f)
                {
                    focp_temp = focp_ranges[2];
                    md_Declarations.CSFOCPF_reg[Conversions.ToInteger(Name)] = 2;
                }
                else
                {
                    focp_temp = focp_ranges[3];
                    md_Declarations.CSFOCPF_reg[Conversions.ToInteger(Name)] = 3;
                }
            }
            else if (val > ((focp_ranges[0] + focp_ranges[1]) / 2.0f))
            {
                focp_temp = focp_ranges[0];
                md_Declarations.CSFOCPF_reg[Conversions.ToInteger(Name)] = 0;
            }
            else if (val > (focp_ranges[1] + focp_ranges[2]) / 2.0f)
            {
                focp_temp = focp_ranges[1];
                md_Declarations.CSFOCPF_reg[Conversions.ToInteger(Name)] = 1;
            }
            else if (val > (focp_ranges[2] + focp_ranges[3]) / 2f)
            {
                focp_temp = focp_ranges[2];
                md_Declarations.CSFOCPF_reg[Conversions.ToInteger(Name)] = 2;
            }
            else
            {
                focp_temp = focp_ranges[3];
                md_Declarations.CSFOCPF_reg[Conversions.ToInteger(Name)] = 3;
            }
            return focp_temp;
        }






        private void SortLines()
        {
            // Needs one strict maximum. If two lines tie for the highest current, no branch
            // matches and the rows stay as they were. A tie between the two lower ones falls to
            // the else branch.
            if ((OC_Warn.Current > OC_Fault.Current) && (OC_Warn.Current > Fast_OC_Fault.Current))
            {
                if (OC_Fault.Current > Fast_OC_Fault.Current)
                {
                    setup(OC_Warn, OC_Fault, Fast_OC_Fault);
                }
                else
                {
                    setup(OC_Warn, Fast_OC_Fault, OC_Fault);
                }
            }
            else if ((OC_Fault.Current > OC_Warn.Current) && (OC_Fault.Current > Fast_OC_Fault.Current))
            {
                if (OC_Warn.Current > Fast_OC_Fault.Current)
                {
                    setup(OC_Fault, OC_Warn, Fast_OC_Fault);
                }
                else
                {
                    setup(OC_Fault, Fast_OC_Fault, OC_Warn);
                }
            }
            else if ((Fast_OC_Fault.Current > OC_Warn.Current) && (Fast_OC_Fault.Current > OC_Fault.Current))
            {
                if (OC_Warn.Current > OC_Fault.Current)
                {
                    setup(Fast_OC_Fault, OC_Warn, OC_Fault);
                }
                else
                {
                    setup(Fast_OC_Fault, OC_Fault, OC_Warn);
                }
            }

            // Ends any drag in progress, so a later mouse move does not move a line.
            lineObject = null;
        }


        private void canvas_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // Reorders the rows after a drag. set_current also calls this for Enter.
            SortLines();
        }
        private double calculateMulFactor(double startY, double endY, double maxVal)
        {
            // Gives maxVal divided by the rounded pixel span. startY − endY ≈ 328.667, so a 10 A
            // range gives about 0.030426 A per pixel.
            return (1 / (roundNumber(startY - endY) / maxVal));
        }

        private double calculateCurrentY(double startY, double currentVal, double mulFactor)
        {
            // For example, 5 A at 0.030426 A per pixel is 164.33 pixels up from startY, so Y ≈
            // 223.48. 0 A gives startY, and the full range lands at about endY.
            return Math.Abs(startY - (currentVal / mulFactor));
            
        }
        
        private double roundNumber(double number)
        {
            // Rounds up to three decimal places. For example, 387.8095… becomes 387.81 and
            // 328.6666… becomes 328.667.
            return (Math.Ceiling(number * 1000) / 1000);
        }


        private void setup(CustomLine first, CustomLine second, CustomLine third)
        {
            // The grids are emptied first so each text element is in only one row before it is
            // re-added.
            SecondGrid.Children.Clear();
            ThirdGrid.Children.Clear();
            FourthGrid.Children.Clear();

            // first is the highest current and takes the top row.
            SecondGrid.DataContext = first;
            if (first.dynamicLabel1 != null)
            {
                SecondGrid.Children.Add(first.dynamicLabel);
                SecondGrid.Children.Add(first.dynamicLabel1);
                SecondGrid.Children.Add(first.dynamicLabel2);
            }
            // Ties the connection line to the row's Y (SecondGridY). Higher currents sit higher on
            // the canvas, so matching them to higher rows keeps the three connection lines from
            // crossing.
            first.ConnectionLine.Y1 = 145;
            ThirdGrid.DataContext = second;
            if (second.dynamicLabel1 != null)
            {
                ThirdGrid.Children.Add(second.dynamicLabel);
                ThirdGrid.Children.Add(second.dynamicLabel1);
                ThirdGrid.Children.Add(second.dynamicLabel2);
            }
            second.ConnectionLine.Y1 = 225;
            FourthGrid.DataContext = third;
            if (third.dynamicLabel1 !=  null)
            {
                FourthGrid.Children.Add(third.dynamicLabel);
                FourthGrid.Children.Add(third.dynamicLabel1);
                FourthGrid.Children.Add(third.dynamicLabel2);
            }
            third.ConnectionLine.Y1 = 305;

        }



        private void CloseButton(object sender, RoutedEventArgs e)
        {
            // Hides the control rather than removing it. The main window is cast to MainWindow and
            // told the name of the button that was pressed.
            this.Visibility = Visibility.Hidden;
            var w = Application.Current.MainWindow;
            (w as MainWindow).FooterButtonRemove((sender as Button).Name.ToString());
        }













    }
}
