/*
 * Draws a power bar graph for one device slot and lets the user set its threshold lines by
 * dragging them or typing values. Each change is written back through md_Declarations and
 * md_Conversion. Construction reads the device values and derives the scale top Bar_Max and the
 * value-per-pixel factor mulFactor. It then builds four CustomLine objects, each with canvas
 * lines, a connection line and a label row. A drag runs line_MouseLeftButtonDown, then
 * canvas_PreviewMouseMove for each move, then canvas_PreviewMouseLeftButtonUp, which keeps the low
 * power threshold at or below its hysteresis value and reorders the label rows by height. The
 * range combo box rescales every line and stores the matching exponent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace ADP1047_Project
{
    /// <summary>
    /// Interaction logic for PowerSettingsControl.xaml
    /// </summary>
    public partial class PowerSettingsControl : UserControl
    {
        /// <summary>
        /// Second child of canvas, cast with as, so it is null if that child is not a Canvas.
        /// </summary>
        private Canvas arrowCanvas;
        /// <summary>
        /// Mouse position relative to this control when a line is pressed; a drag only uses its Y.
        /// </summary>
        private Point start;
        /// <summary>
        /// Latest mouse position during a drag, with its Y clamped to the canvas height.
        /// </summary>
        private Point end;
        /// <summary>
        /// Start point of the pressed line, recorded when the press begins.
        /// </summary>
        private Point ObjectStart;
        /// <summary>
        /// Start of the over power warning's side line, recorded on every press whichever line was
        /// pressed.
        /// </summary>
        private Point line1Start;
        /// <summary>
        /// Only the entry at Name is set: 2048 times 2 to the power of the stored PIN settings
        /// exponent.
        /// </summary>
        private float[] Bar_Max = new float[64]; //  stores maxima for the 64 bars

        /// <summary>
        /// Non-null only between a press on a line and mouse-up; canvas_PreviewMouseMove does
        /// nothing while it is null.
        /// </summary>
        private object lineObject = null;      //current line object while it is being dragged
        private CustomLine currentObject = null;    // current object of type customLine
        /// <summary>
        /// Holds the over power warning, Power and hysteresis lines; the low power threshold is
        /// kept out of it and is handled alongside the hysteresis line.
        /// </summary>
        public List<CustomLine> ObjectList;         // stores all customLine objects in the current canvas
        /// <summary>
        /// Three row pairs, one per ObjectList entry; setup indexes both in step, so the two must
        /// keep the same count.
        /// </summary>
        public CustomGrids[] GridList;              // stores all the customGrids in the current window

        /// <summary>
        /// Horizontal length of the pressed line, X1 minus X2.
        /// </summary>
        private double ClickedLineLength;

        /// <summary>
        /// Y where a connection line leaves the first, second and third label rows; setup hands
        /// these out in sorted order.
        /// </summary>
        private const int SecondGridY = 150;
        private const int ThirdGridY = 230;
        private const int FourthGridY = 310;
        /// <summary>
        /// X where every connection line starts, at the label rows.
        /// </summary>
        private const int GridX = 345;

        private CustomLine Over_power_Warning; // defines 2nd line
        /// <summary>
        /// Power line, drawn through the FilledPower polygon rather than its own front and side
        /// lines; its value comes from VOUT_Set and cannot be typed.
        /// </summary>
        private CustomLine Power;
        /// <summary>
        /// Hysteresis line; the low power threshold is kept at or below it, and it is carried along
        /// when the low power threshold is dragged.
        /// </summary>
        private CustomLine Low_Power_Thresold_Hyst;
        /// <summary>
        /// Low power threshold, not in ObjectList; its labels share the hysteresis line's row.
        /// </summary>
        private CustomLine Low_Power_Threshold;



        /// <summary>
        /// Value per pixel: the range top divided by the rounded graph height of 328.667, so 2048
        /// gives about 6.231.
        /// </summary>
        private double mulFactor;

        private double startY = 387.80952380952385;         // y coordinate for 0 current
        private double endY = 59.14285714285725;         // y coordinate for max current (all objects are in between y1 and y2)

        /// <summary>
        /// Slot index as text; every array access converts it with Convert.ToInt32, so it must stay
        /// a whole-number string.
        /// </summary>
        private string Name = "0";

        public static double prepos;

        /// <summary>
        /// Get_Values must run before calculateMulFactor because it fills Bar_Max. mulFactor must
        /// be set before CreateBarGraph because every line is placed with it.
        /// </summary>
        public PowerSettingsControl()
        {
            InitializeComponent();
            arrowCanvas = canvas.Children[1] as Canvas;
            ObjectList = new List<CustomLine>();
            GridList = new CustomGrids[3];
            Get_Values();
            //  Calculate and set the multiplication factor used to calculate pixel values
            mulFactor = calculateMulFactor(startY, endY, Bar_Max[Convert.ToInt32(Name)]);

            CreateBarGraph();
            // Values are read again after the lines are built; the combo index below uses the
            // exponent from this second read.
            Get_Values();
            // Combo entries run from 256 to 32768, each double the last, so the exponent plus 3
            // picks the entry: exponent 0 gives index 3, the 2048 entry, and -3 gives index 0, the
            // 256 entry.
            double index = (md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)] + 3);
            // An exponent below -3 would give a negative index, so it is clamped to the first
            // entry.
            if (index < 0) index = 0;
            comboBox.SelectedIndex = (int)index;
            // The ADP1048 type shows the extra settings and side panel and mirrors the stored
            // phase shed flag, where 1 checks the box; other types hide both.
            if (md_Declarations.Dev_Type == "ADP1048")
            {
                AdditionalSettings.Visibility = Visibility.Visible;
                SidePanel.Visibility = Visibility.Visible;
                if (md_Declarations.Phase_Shed[Convert.ToInt32(Name)] == 1)
                {
                    ckbx_PhaseShedding.IsChecked = true;
                }
                else
                {
                    ckbx_PhaseShedding.IsChecked = false;
                }
            }
            else
            {
                SidePanel.Visibility = Visibility.Hidden;
                AdditionalSettings.Visibility = Visibility.Hidden;
            }
        }


        /// <summary>
        /// Order matters. createLowPowerThresholdHyst sizes the fourth rows while FourthGrid2 is
        /// still empty, then createLowPowerThreshold fills FourthGrid2 and sizes them again so the
        /// row is split. ObjectList gets its three entries from the first three calls.
        /// </summary>
        private void CreateBarGraph()
        {
            createOverPowerWarning();
            createPower();
            createLowPowerThresholdHyst();
            createLowPowerThreshold();
        }


        /// <summary>
        /// Reads the slot's values through md_Conversion.Get_Val by key, then sets Bar_Max from the
        /// PIN settings exponent: exponent 1 gives 2048 × 2 = 4096, and -3 gives 256. The phase
        /// shed value is read only for the ADP1048 type.
        /// </summary>
        private void Get_Values()
        {
            md_Conversion.Get_Val("VOUT_Set", Convert.ToInt32(Name));
            md_Conversion.Get_Val("CS Range", Convert.ToInt32(Name));
            md_Conversion.Get_Val("PIN Settings", Convert.ToInt32(Name));
            md_Conversion.Get_Val("pinopw thresh", Convert.ToInt32(Name));
            md_Conversion.Get_Val("low p thresh", Convert.ToInt32(Name));
            md_Conversion.Get_Val("low p thresh hyst", Convert.ToInt32(Name));
            if (md_Declarations.Dev_Type == "ADP1048")
            {
                md_Conversion.Get_Val("Phase_Shed", Convert.ToInt32(Name));
            }
            int b = (int)Math.Round(2048 * Math.Pow(2, md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)]));
            Bar_Max[Convert.ToInt32(Name)] = (float)(2048 * Math.Pow(2, md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)]));
        }


        /// <summary>
        /// Maps a value onto a scale where 0 sits at Y 479 and Bar_Max at Y 64, 415 pixels higher,
        /// rounded to whole pixels: half of Bar_Max gives 479 − 208 = 271. The ref argument is only
        /// read.
        /// </summary>
        public float V_2_Y(ref float val)
        {
            float Pos = 0;
            Pos = (float)(479 - Math.Round(val / Bar_Max[Convert.ToInt32(Name)] * 415));
            return Pos;

        }


        /// <summary>
        /// Inverse of V_2_Y on the same 479/415 scale: Y 64 gives Bar_Max and Y 479 gives 0. The
        /// argument is first rounded in place to a whole number, halves going to even, so the
        /// caller's own variable comes back rounded. The drag code stores that rounded variable.
        /// </summary>
        public float Y_2_V(ref float val)
        {

            float Volt = 0;
            val = (float)Math.Round(val, 0);
            Volt = (479 - val) / 415 * Bar_Max[Convert.ToInt32(Name)];

            return Volt;

        }

        private void ToggleSidePanel_Click(object sender, RoutedEventArgs e)
        {
            SidePanel.Visibility = SidePanel.Visibility == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;
        }

        /// <summary>
        /// Sets the slot's phase shed flag to 1 and writes it; ckbx_PhaseShedding_Unchecked writes
        /// 0.
        /// </summary>
        private void phaseShedding_click(object sender, RoutedEventArgs e)
        {
            md_Declarations.Phase_Shed[Convert.ToInt32(Name)] = 1;
            md_Conversion.Set_Val("Phase_Shed", Convert.ToInt32(Name));
        }

        /// <summary>
        /// Flips between 1 and 0 on each keyboard button click; at 1 the next click shows the arrow
        /// image.
        /// </summary>
        int isClicked = 1;
        private void Keyboard_click(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;
            var imageControl = button.Template.FindName("KeyboardImage", button) as Image;
            // With isClicked at 1 the arrow image is shown, otherwise the keyboard image.
            if (imageControl != null && isClicked == 1)
            {
                // Set a new image
                imageControl.Source = new BitmapImage(new Uri("Images/btn_arrow.png", UriKind.Relative));
            }
            else
            {
                imageControl.Source = new BitmapImage(new Uri("Images/btn_Keyboard.png", UriKind.Relative));
            }
            // XOR with 1 turns 1 into 0 and 0 into 1.
            isClicked = isClicked ^ 1;
        }


        // Handles the event for changing the max range for calculation, 
        // also asserts that all the thresholds are below the max range
        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This local comboBox is the sender and hides the field of the same name inside this
            // method.
            var comboBox = sender as ComboBox;
            var selectedItem = comboBox.SelectedItem as ComboBoxItem;
            // Each branch below checks every line in ObjectList against the chosen range; the
            // first value above it cancels the change.
            bool failed = false;
            var value = selectedItem.Content.ToString();
            // On rejection the combo is set back to the entry for the stored exponent, which can
            // raise SelectionChanged again. This call then falls through to the writes at the end
            // with the restored index.
            if (ObjectList != null && value == "256")
            {
                foreach (CustomLine obj in ObjectList)
                {
                    if (obj.Current > 256)
                    {
                        MessageBox.Show("One of the threshold settings is higher than the max range you are trying to set");
                        comboBox.SelectedIndex = (int)md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)] + 3;
                        failed = true;
                        break;
                    }
                }
                if (!failed)
                {
                    // On success the scale is rebuilt for 256 and every line is redrawn at its
                    // value. The exponent written here is replaced at the end by SelectedIndex
                    // minus 3.
                    mulFactor = calculateMulFactor(startY, endY, 256);
                    md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)] = comboBox.SelectedIndex;
                    // Index 0 is the 256 entry, so this keeps the selection as chosen.
                    comboBox.SelectedIndex = 0;
                    setLines();
                }
            }
            else if (ObjectList != null && value == "512")
            {
                foreach (CustomLine obj in ObjectList)
                {
                    if (obj.Current > 512)
                    {
                        MessageBox.Show("One of the threshold settings is higher than the max range you are trying to set");
                        comboBox.SelectedIndex = (int)md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)] + 3;
                        failed = true;
                        break;
                    }
                }
                if (!failed)
                {
                    mulFactor = calculateMulFactor(startY, endY, 512);
                    md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)] = comboBox.SelectedIndex;
                    comboBox.SelectedIndex = 1;
                    setLines();
                }
            }
            else if (ObjectList != null && value == "1024")
            {
                foreach (CustomLine obj in ObjectList)
                {
                    if (obj.Current > 1024)
                    {
                        MessageBox.Show("One of the threshold settings is higher than the max range you are trying to set");
                        comboBox.SelectedIndex = (int)md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)] + 3;
                        failed = true;
                        break;
                    }
                }
                if (!failed)
                {
                    mulFactor = calculateMulFactor(startY, endY, 1024);
                    md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)] = comboBox.SelectedIndex;
                    comboBox.SelectedIndex = 2;
                    setLines();
                }
            }
            else if (ObjectList != null && value == "2048")
            {
                foreach (CustomLine obj in ObjectList)
                {
                    if (obj.Current > 2048)
                    {
                        MessageBox.Show("One of the threshold settings is higher than the max range you are trying to set");
                        comboBox.SelectedIndex = (int)md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)] + 3;
                        failed = true;
                        break;
                    }
                }
                if (!failed)
                {
                    mulFactor = calculateMulFactor(startY, endY, 2048);
                    md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)] = comboBox.SelectedIndex;
                    comboBox.SelectedIndex = 3;
                    setLines();
                }
            }
            else if (ObjectList != null && value == "4096")
            {
                foreach (CustomLine obj in ObjectList)
                {
                    if (obj.Current > 4096)
                    {
                        MessageBox.Show("One of the threshold settings is higher than the max range you are trying to set");
                        comboBox.SelectedIndex = (int)md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)] + 3;
                        failed = true;
                        break;
                    }
                }
                if (!failed)
                {
                    mulFactor = calculateMulFactor(startY, endY, 4096);
                    md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)] = comboBox.SelectedIndex;
                    comboBox.SelectedIndex = 4;
                    setLines();
                }

            }
            else if (ObjectList != null && value == "8192")
            {
                foreach (CustomLine obj in ObjectList)
                {
                    if (obj.Current > 8192)
                    {
                        MessageBox.Show("One of the threshold settings is higher than the max range you are trying to set");
                        comboBox.SelectedIndex = (int)md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)] + 3;
                        failed = true;
                        break;
                    }
                }
                if (!failed)
                {
                    mulFactor = calculateMulFactor(startY, endY, 8192);
                    md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)] = comboBox.SelectedIndex;
                    comboBox.SelectedIndex = 5;
                    setLines();
                }

            }
            else if (ObjectList != null && value == "16384")
            {
                foreach (CustomLine obj in ObjectList)
                {
                    if (obj.Current > 16384)
                    {
                        MessageBox.Show("One of the threshold settings is higher than the max range you are trying to set");
                        comboBox.SelectedIndex = (int)md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)] + 3;
                        failed = true;
                        break;
                    }
                }
                if (!failed)
                {
                    mulFactor = calculateMulFactor(startY, endY, 16384);
                    md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)] = comboBox.SelectedIndex;
                    comboBox.SelectedIndex = 6;
                    setLines();
                }

            }
            else if (ObjectList != null && value == "32768")
            {
                mulFactor = calculateMulFactor(startY, endY, 32768);
                md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)] = comboBox.SelectedIndex;
                comboBox.SelectedIndex = 7;
                setLines();
            }


            // The final exponent is the index minus 3: choosing 1024 at index 2 stores -1, and
            // Bar_Max becomes 2048 × 0.5 = 1024. This also runs when ObjectList is null and no
            // branch above applies.
            md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)] = comboBox.SelectedIndex - 3;
            // The top of the scale follows the new range, as Get_Values sets it.
            Bar_Max[Convert.ToInt32(Name)] = (float)(2048 * Math.Pow(2, md_Declarations.PIN_Settings_Exponent[Convert.ToInt32(Name)]));
            // The exponent and the over power warning value are written back after every range
            // change, whether it was applied or rejected.
            md_Conversion.Set_Val("PIN Settings", Convert.ToInt32(Name));
            md_Conversion.Set_Val("pinopw thresh", Convert.ToInt32(Name));

        }

        /// <summary>
        /// Redraws each line at its value with the current mulFactor. The front line lies flat at
        /// Y, the side line rises 25 pixels to its right end, and the connection line ends at Y.
        /// The connection line's start is left alone, so every line keeps its label row.
        /// </summary>
        private void setLines()
        {
            if (ObjectList != null)
            {
                foreach (CustomLine obj in ObjectList)
                {
                    obj.FrontLine.Y1 = calculateCurrentY(startY, obj.current, mulFactor);
                    obj.FrontLine.Y2 = calculateCurrentY(startY, obj.current, mulFactor);
                    obj.SideLine.Y1 = calculateCurrentY(startY, obj.current, mulFactor);
                    obj.SideLine.Y2 = (calculateCurrentY(startY, obj.current, mulFactor) - 25);
                    obj.ConnectionLine.Y2 = calculateCurrentY(startY, obj.current, mulFactor);
                }

            }
            // The low power threshold is not in ObjectList, so it is moved here on its own.
            Low_Power_Threshold.FrontLine.Y1 = calculateCurrentY(startY, Low_Power_Threshold.current, mulFactor);
            Low_Power_Threshold.FrontLine.Y2 = calculateCurrentY(startY, Low_Power_Threshold.current, mulFactor);
            Low_Power_Threshold.SideLine.Y1 = calculateCurrentY(startY, Low_Power_Threshold.current, mulFactor);
            Low_Power_Threshold.SideLine.Y2 = ((calculateCurrentY(startY, Low_Power_Threshold.current, mulFactor)) - 25);
            Low_Power_Threshold.ConnectionLine.Y2 = calculateCurrentY(startY, Low_Power_Threshold.current, mulFactor);
            // FilledPower's three points follow the Power front line, matching the corners of its
            // front and side lines.
            FilledPower.Points[0] = new Point(535, Power.FrontLine.Y1);
            FilledPower.Points[1] = new Point(643, Power.FrontLine.Y1);
            FilledPower.Points[2] = new Point(680, Power.FrontLine.Y1 - 25);

        }

        /// <summary>
        /// Builds the blue over power warning line from the slot's PINOPW value and hooks its text
        /// box and front line to the shared handlers. It places the labels in SecondGrid1 and
        /// registers the line as an ObjectList entry and as GridList row 0.
        /// </summary>
        private void createOverPowerWarning()
        {
            Over_power_Warning = new CustomLine(Brushes.Blue);
            Over_power_Warning.tag = "power_overPowerWarning";
            Over_power_Warning.defaultString1 = "Over Power Warning = ";
            Over_power_Warning.defaultString2 = " W";
            Over_power_Warning.defaultString3 = "";
            // Convert.ToInt32 rounds the float to the nearest whole number, halves to even, before
            // it becomes the line's value.
            float ps = md_Declarations.PINOPW[Convert.ToInt32(Name)];
            float tps = V_2_Y(ref ps);
            Over_power_Warning.current = Convert.ToInt32(ps);
            Over_power_Warning.rms = "";

            // The front line runs from X 535 to 643 at the value's Y; the side line runs from 643
            // up 25 pixels to X 680.
            Over_power_Warning.CustomFrontLine(535, calculateCurrentY(startY, Over_power_Warning.current, mulFactor), 643, calculateCurrentY(startY, Over_power_Warning.current, mulFactor));
            Over_power_Warning.CustomSideLine(643, calculateCurrentY(startY, Over_power_Warning.current, mulFactor), 680, calculateCurrentY(startY, Over_power_Warning.current, mulFactor) - 25);

            // The connection line runs from the label row at (GridX, SecondGridY) to the front
            // line's left end.
            Over_power_Warning.CustomConnectionLine(GridX, SecondGridY, 535, calculateCurrentY(startY, Over_power_Warning.current, mulFactor));
            Over_power_Warning.CustomTextBlock();
            Over_power_Warning.CustomTextBox();
            Over_power_Warning.CustomTextBlock2();

            Over_power_Warning.dynamicLabel1.Text = Over_power_Warning.Current.ToString();
            // Edits, Enter and typed characters in the value box go to current_changed,
            // set_current and NumericText; the front line takes presses and hover.
            Over_power_Warning.dynamicLabel1.TextChanged += current_changed;
            Over_power_Warning.dynamicLabel1.KeyDown += set_current;
            Over_power_Warning.dynamicLabel1.PreviewTextInput += NumericText;
            Over_power_Warning.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            Over_power_Warning.FrontLine.MouseEnter += line_MouseEnter;
            Over_power_Warning.FrontLine.MouseLeave += line_MouseLeave;
            canvas.Children.Add(Over_power_Warning.FrontLine);
            canvas.Children.Add(Over_power_Warning.SideLine);
            canvas.Children.Add(Over_power_Warning.ConnectionLine);





            // set datacontext of second grid to obj
            SecondGrid1.DataContext = Over_power_Warning;

            // dynamicLabel1 is the editable box, placed in the middle column between the other two
            // labels.
            Grid.SetColumn(Over_power_Warning.dynamicLabel, 0);
            Grid.SetColumn(Over_power_Warning.dynamicLabel1, 1);
            Grid.SetColumn(Over_power_Warning.dynamicLabel2, 2);
            SecondGrid1.Children.Add(Over_power_Warning.dynamicLabel);
            SecondGrid1.Children.Add(Over_power_Warning.dynamicLabel1);
            SecondGrid1.Children.Add(Over_power_Warning.dynamicLabel2);



            ObjectList.Add(Over_power_Warning);  // list of all objects in the canvas
            GridList[0] = new CustomGrids(SecondGrid1, SecondGrid2);
            // SecondGrid2 stays empty, so SecondGrid1 gets the full height of 30.
            UpdateGridHeights(SecondGrid1, SecondGrid2);
        }

        /// <summary>
        /// Builds the green low power threshold from Low_P_thresh. It is not added to ObjectList or
        /// GridList. Its labels go into FourthGrid2, the lower half of the hysteresis row, and its
        /// connection line also starts at FourthGridY.
        /// </summary>
        private void createLowPowerThreshold()
        {
            Low_Power_Threshold = new CustomLine(Brushes.Green);
            Low_Power_Threshold.tag = "power_lowPowerThresold";
            Low_Power_Threshold.defaultString1 = "Low Power Threshold = ";
            Low_Power_Threshold.defaultString2 = " W";
            Low_Power_Threshold.defaultString3 = "";
            float ps = md_Declarations.Low_P_thresh[Convert.ToInt32(Name)];
            Low_Power_Threshold.current = Convert.ToInt32(ps);
            Low_Power_Threshold.rms = "";

            Low_Power_Threshold.CustomFrontLine(535, calculateCurrentY(startY, Low_Power_Threshold.current, mulFactor), 643, calculateCurrentY(startY, Low_Power_Threshold.current, mulFactor));
            Low_Power_Threshold.CustomSideLine(643, calculateCurrentY(startY, Low_Power_Threshold.current, mulFactor), 680, calculateCurrentY(startY, Low_Power_Threshold.current, mulFactor) - 25);


            Low_Power_Threshold.CustomConnectionLine(GridX, FourthGridY, 535, calculateCurrentY(startY, Low_Power_Threshold.current, mulFactor));
            Low_Power_Threshold.CustomTextBlock();
            Low_Power_Threshold.CustomTextBox();
            Low_Power_Threshold.CustomTextBlock2();

            Low_Power_Threshold.dynamicLabel1.Text = Low_Power_Threshold.Current.ToString();
            Low_Power_Threshold.dynamicLabel1.TextChanged += current_changed;
            Low_Power_Threshold.dynamicLabel1.KeyDown += set_current;
            Low_Power_Threshold.dynamicLabel1.PreviewTextInput += NumericText;
            Low_Power_Threshold.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            Low_Power_Threshold.FrontLine.MouseEnter += line_MouseEnter;
            Low_Power_Threshold.FrontLine.MouseLeave += line_MouseLeave;
            canvas.Children.Add(Low_Power_Threshold.FrontLine);
            canvas.Children.Add(Low_Power_Threshold.SideLine);
            canvas.Children.Add(Low_Power_Threshold.ConnectionLine);

            FourthGrid2.DataContext = Low_Power_Threshold;

            Grid.SetColumn(Low_Power_Threshold.dynamicLabel, 0);
            Grid.SetColumn(Low_Power_Threshold.dynamicLabel1, 1);
            Grid.SetColumn(Low_Power_Threshold.dynamicLabel2, 2);
            FourthGrid2.Children.Add(Low_Power_Threshold.dynamicLabel);
            FourthGrid2.Children.Add(Low_Power_Threshold.dynamicLabel1);
            FourthGrid2.Children.Add(Low_Power_Threshold.dynamicLabel2);


            // FourthGrid2 now has children, so both fourth rows are set to 15.
            UpdateGridHeights(FourthGrid1, FourthGrid2);
        }


        /// <summary>
        /// Builds the gray Power line, whose value is VOUT_Set squared divided by the slot's Board
        /// entry at index 7, rounded to a whole number. Only its connection line goes on the
        /// canvas, and the FilledPower points draw its shape. Its box is read-only and its front
        /// line gets no drag handlers.
        /// </summary>
        private void createPower()
        {
            Power = new CustomLine(Brushes.Gray);
            Power.tag = "power_Power";
            Power.defaultString1 = "Power = ";
            Power.defaultString2 = " W";
            Power.defaultString3 = "";
            int ps = Convert.ToInt32(md_Declarations.VOUT_Set[Convert.ToInt32(Name)] * md_Declarations.VOUT_Set[Convert.ToInt32(Name)] / md_Declarations.Board[7, Convert.ToInt32(Name)]);
            Power.current = ps;
            Power.rms = "";

            // tempY is worked out once and used for all its lines and the polygon.
            var tempY = calculateCurrentY(startY, Power.current, mulFactor);
            Power.CustomFrontLine(535, tempY, 643, tempY);
            Power.CustomSideLine(643, tempY, 680, tempY - 25);

            Power.CustomConnectionLine(GridX, ThirdGridY, 535, tempY);
            Power.CustomTextBlock();
            Power.CustomTextBox();
            Power.CustomTextBlock2();

            Power.dynamicLabel1.Text = Power.Current.ToString();
            Power.dynamicLabel1.TextChanged += current_changed;
            Power.dynamicLabel1.KeyDown += set_current;
            Power.dynamicLabel1.PreviewTextInput += NumericText;
            FilledPower.Points[0] = new Point(535, tempY);
            FilledPower.Points[1] = new Point(643, tempY);
            FilledPower.Points[2] = new Point(680, tempY - 25);
            canvas.Children.Add(Power.ConnectionLine);

            ThirdGrid1.DataContext = Power;

            Grid.SetColumn(Power.dynamicLabel, 0);
            Grid.SetColumn(Power.dynamicLabel1, 1);
            Grid.SetColumn(Power.dynamicLabel2, 2);
            ThirdGrid1.Children.Add(Power.dynamicLabel);
            ThirdGrid1.Children.Add(Power.dynamicLabel1);
            ThirdGrid1.Children.Add(Power.dynamicLabel2);

            Power.dynamicLabel1.IsReadOnly = true;

            ObjectList.Add(Power);
            GridList[1] = new CustomGrids(ThirdGrid1, ThirdGrid2);
            // Power takes GridList row 1.
            UpdateGridHeights(ThirdGrid1, ThirdGrid2);
        }
        /// <summary>
        /// Builds the green hysteresis line from Low_P_thresh_hyst, places its labels in
        /// FourthGrid1 and registers it as an ObjectList entry and as GridList row 2.
        /// </summary>
        private void createLowPowerThresholdHyst()
        {
            Low_Power_Thresold_Hyst = new CustomLine(Brushes.Green);
            Low_Power_Thresold_Hyst.tag = "power_lowPowerThresoldHyst";
            Low_Power_Thresold_Hyst.defaultString1 = "Low Power Threshold Hyst = ";
            Low_Power_Thresold_Hyst.defaultString2 = " W";
            Low_Power_Thresold_Hyst.defaultString3 = "";
            float ps = md_Declarations.Low_P_thresh_hyst[Convert.ToInt32(Name)];
            Low_Power_Thresold_Hyst.current = Convert.ToInt32(ps);
            Low_Power_Thresold_Hyst.rms = "";

            Low_Power_Thresold_Hyst.CustomFrontLine(535, calculateCurrentY(startY, Low_Power_Thresold_Hyst.current, mulFactor), 643, calculateCurrentY(startY, Low_Power_Thresold_Hyst.current, mulFactor));
            Low_Power_Thresold_Hyst.CustomSideLine(643, calculateCurrentY(startY, Low_Power_Thresold_Hyst.current, mulFactor), 680, calculateCurrentY(startY, Low_Power_Thresold_Hyst.current, mulFactor) - 25);


            Low_Power_Thresold_Hyst.CustomConnectionLine(GridX, FourthGridY, 535, calculateCurrentY(startY, Low_Power_Thresold_Hyst.current, mulFactor));
            Low_Power_Thresold_Hyst.CustomTextBlock();
            Low_Power_Thresold_Hyst.CustomTextBox();
            Low_Power_Thresold_Hyst.CustomTextBlock2();

            Low_Power_Thresold_Hyst.dynamicLabel1.Text = Low_Power_Thresold_Hyst.Current.ToString();
            Low_Power_Thresold_Hyst.dynamicLabel1.TextChanged += current_changed;
            Low_Power_Thresold_Hyst.dynamicLabel1.KeyDown += set_current;
            Low_Power_Thresold_Hyst.dynamicLabel1.PreviewTextInput += NumericText;
            Low_Power_Thresold_Hyst.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            Low_Power_Thresold_Hyst.FrontLine.MouseEnter += line_MouseEnter;
            Low_Power_Thresold_Hyst.FrontLine.MouseLeave += line_MouseLeave;
            canvas.Children.Add(Low_Power_Thresold_Hyst.FrontLine);
            canvas.Children.Add(Low_Power_Thresold_Hyst.SideLine);
            canvas.Children.Add(Low_Power_Thresold_Hyst.ConnectionLine);

            FourthGrid1.DataContext = Low_Power_Thresold_Hyst;

            Grid.SetColumn(Low_Power_Thresold_Hyst.dynamicLabel, 0);
            Grid.SetColumn(Low_Power_Thresold_Hyst.dynamicLabel1, 1);
            Grid.SetColumn(Low_Power_Thresold_Hyst.dynamicLabel2, 2);
            FourthGrid1.Children.Add(Low_Power_Thresold_Hyst.dynamicLabel);
            FourthGrid1.Children.Add(Low_Power_Thresold_Hyst.dynamicLabel1);
            FourthGrid1.Children.Add(Low_Power_Thresold_Hyst.dynamicLabel2);


            ObjectList.Add(Low_Power_Thresold_Hyst);          // list of all objects in the canvas
            GridList[2] = new CustomGrids(FourthGrid1, FourthGrid2);
            // Called before createLowPowerThreshold fills FourthGrid2, so for now FourthGrid1 gets
            // the full 30.
            UpdateGridHeights(FourthGrid1, FourthGrid2);
        }

        /// <summary>
        /// Marks the input handled, which drops it, when the typed text holds any character other
        /// than 0 to 9. A minus sign or decimal point is rejected, so only non-negative whole
        /// numbers can be typed.
        /// </summary>
        private void NumericText(object sender, TextCompositionEventArgs e)
        {
            var regex = new System.Text.RegularExpressions.Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }


        /// <summary>
        /// Enter in any value box runs the mouse-up logic with null arguments. That logic clamps
        /// the low power threshold to the hysteresis value and re-sorts the label rows, and it
        /// never reads its arguments.
        /// </summary>
        private void set_current(Object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Enter)
            {
                canvas_PreviewMouseLeftButtonUp(null, null);
            }


        }
        // UI handler for changing the values of the device by typing in the desired values

        private void current_changed(object sender, TextChangedEventArgs e)
        {
            TextBox? updatedTextBox = sender as TextBox;
            if (updatedTextBox is null) return;

            // s is the same box as updatedTextBox.
            TextBox? s = sender as TextBox;
            // An empty box leaves newCurrent at 0, so clearing the text moves the line to zero and
            // writes 0 for the settings handled below.
            int newCurrent = 0;
            if (s.Text != "")
            {
                s.FontSize = 12;
                // Text that is not a whole number in the int range (a pasted word or a very long
                // digit string) is left in the box and not applied.
                if (!int.TryParse(s.Text, out newCurrent))
                {
                    return;
                }
            }


            // The upper limit is the number shown in the selected range entry, such as 2048.
            var selectedItem = comboBox.SelectedItem as ComboBoxItem;
            var value = selectedItem.Content.ToString();
            double currentValue = Convert.ToDouble(value);

            CustomLine clickedObject = s.Tag as CustomLine; //set the current object as the sender textbox if it is of type customline

            // Values from 0 up to the range top are applied: with 1024 selected, typing 1024 is
            // accepted and 1025 is not.
            if (clickedObject != null && newCurrent >= 0 && newCurrent <= currentValue)
            {
                // The typed box's line becomes currentObject and is redrawn at the new value; its
                // connection line keeps its row start Y1.
                currentObject = clickedObject;
                currentObject.Current = newCurrent;
                currentObject.CustomFrontLine(535, calculateCurrentY(startY, currentObject.current, mulFactor), 643, calculateCurrentY(startY, currentObject.current, mulFactor));
                currentObject.CustomSideLine(643, calculateCurrentY(startY, currentObject.current, mulFactor), 680, calculateCurrentY(startY, currentObject.current, mulFactor) - 25);
                currentObject.CustomConnectionLine(GridX, currentObject.ConnectionLine.Y1, 535, calculateCurrentY(startY, currentObject.current, mulFactor));
                // Each tag writes its own declaration and register key. The Power tag has no
                // branch, so a Power value is not written here.
                if (currentObject.tag == "power_overPowerWarning")
                {
                    md_Declarations.PINOPW[Convert.ToInt32(Name)] = newCurrent;
                    md_Conversion.Set_Val("pinopw thresh", Convert.ToInt32(Name));
                }
                else if (currentObject.tag == "power_lowPowerThresoldHyst")
                {
                    md_Declarations.Low_P_thresh_hyst[Convert.ToInt32(Name)] = newCurrent;
                    md_Conversion.Set_Val("low p thresh hyst", Convert.ToInt32(Name));
                }
                else if (currentObject.tag == "power_lowPowerThresold")
                {
                    md_Declarations.Low_P_thresh[Convert.ToInt32(Name)] = newCurrent;
                    md_Conversion.Set_Val("low p thresh", Convert.ToInt32(Name));
                }

            }
            else
            {
                // Out-of-range values are reported and not applied.
                MessageBox.Show("Input value is higher than the max range", "Alert", MessageBoxButton.OK, MessageBoxImage.Information);
                // The box gets back its own line's value; assigning Text raises TextChanged again
                // with it.
                s.Text = Convert.ToInt32(clickedObject.Current).ToString();
            }
        }


        /// <summary>
        /// Counterpart of phaseShedding_click; writes the flag as 0.
        /// </summary>
        private void ckbx_PhaseShedding_Unchecked(object sender, RoutedEventArgs e)
        {
            md_Declarations.Phase_Shed[Convert.ToInt32(Name)] = 0;
            md_Conversion.Set_Val("Phase_Shed", Convert.ToInt32(Name));
        }

        /// <summary>
        /// Phase shedding can be changed only when Topo at index 0 is 0.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (md_Declarations.Topo[0] == 0)
            {
                ckbx_PhaseShedding.IsEnabled = true;
            }
            else
                ckbx_PhaseShedding.IsEnabled = false;
        }

        /// <summary>
        /// On hover, draws an up arrow and a down arrow on aCanvas at the line's midpoint;
        /// line_MouseLeave removes them.
        /// </summary>
        private void line_MouseEnter(object sender, MouseEventArgs e)
        {
            var line = sender as Line;

            // Create and draw an upward arrow at the midpoint
            Path arrow_U = new Path
            {
                Data = Geometry.Parse("M0,-1 L0,-20 L8,-12 M0,-20 L-8,-12"),
                StrokeThickness = 2,
                Stroke = Brushes.Black,
                Opacity = 0.7
            };
            // Left is the midpoint X: for a front line from 535 to 643 that is 535 + 54 = 589. The
            // up arrow's top is at Y1.
            Canvas.SetLeft(arrow_U, line.X1 + (line.X2 - line.X1) / 2);
            Canvas.SetTop(arrow_U, line.Y1);
            aCanvas.Children.Add(arrow_U);

            // Create and draw a downward arrow at the midpoint
            Path arrow_D = new Path
            {
                Data = Geometry.Parse("M0,1 L0,20 L-8,12 M0,20 L8,12"),
                StrokeThickness = 2,
                Stroke = Brushes.Black,
                Opacity = 0.7
            };
            Canvas.SetLeft(arrow_D, line.X1 + (line.X2 - line.X1) / 2);
            Canvas.SetTop(arrow_D, line.Y2);
            aCanvas.Children.Add(arrow_D);
        }


        private void line_MouseLeave(object sender, MouseEventArgs e)
        {
            // Clears everything on aCanvas, not just the two arrows.
            aCanvas.Children.Clear();
        }

        // selects the clicked line object so it can be moved between the min and max values  
        private void line_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // currentObject comes from the line's Tag when that is a CustomLine; otherwise the
            // previous currentObject stays.
            if (sender is Line && ((Line)sender).Tag is CustomLine)
            {
                currentObject = (CustomLine)((Line)sender).Tag;
            }

            var line = sender as Line;
            ClickedLineLength = line.X1 - line.X2;
            // Setting lineObject arms canvas_PreviewMouseMove until mouse-up clears it.
            lineObject = line;
            ObjectStart.X = line.X1;
            ObjectStart.Y = line.Y1;
            // The press position is taken relative to this control, the same frame as the move
            // positions.
            start.X = e.GetPosition(this).X;
            start.Y = e.GetPosition(this).Y;
            line1Start.X = Over_power_Warning.SideLine.X1;
            line1Start.Y = Over_power_Warning.SideLine.Y1;
        }

        // handles both off line movement calculation while the mouse is down (lineobject is not null)
        private void canvas_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Moves outside a drag are ignored.
            if (lineObject == null)
            {
                return;
            }
            end.X = e.GetPosition(this).X;
            end.Y = e.GetPosition(this).Y;


            // Y is clamped to the range 0 to canvas.ActualHeight.
            if (end.Y < 0)
                end.Y = 0;
            if (end.Y > canvas.ActualHeight)
                end.Y = canvas.ActualHeight;
            // start.Y + diffY equals end.Y, so the line follows the mouse's Y directly.
            var diffY = end.Y - start.Y;


            // A move is applied only for Y from 59 to 388, about endY to startY, and only while
            // the low power threshold does not exceed the hysteresis value. Otherwise moves are
            // ignored until mouse-up restores that order.
            if (lineObject is Line && currentObject != null && start.Y + diffY <= 388 && start.Y + diffY >= 59 && Low_Power_Threshold.Current <= Low_Power_Thresold_Hyst.Current)
            {
                //move the clicked line according to the vertical mouse distance
                Line line = lineObject as Line;

                // oldY and newY give the distance moved, which is used to carry the hysteresis
                // line along.
                var oldY = currentObject.FrontLine.Y1;
                currentObject.FrontLine.Y1 = start.Y + diffY;
                var newY = currentObject.FrontLine.Y1;
                currentObject.FrontLine.Y2 = start.Y + diffY;
                currentObject.SideLine.Y1 = currentObject.FrontLine.Y2;
                currentObject.SideLine.Y2 = currentObject.FrontLine.Y2 - 25;
                currentObject.ConnectionLine.Y2 = currentObject.FrontLine.Y1;

                //updating low threshold line
                if (Low_Power_Thresold_Hyst.Current > Bar_Max[Convert.ToInt32(Name)])
                {
                    Low_Power_Thresold_Hyst.Current = Bar_Max[Convert.ToInt32(Name)];
                    Low_Power_Thresold_Hyst.FrontLine.Y1 = calculateCurrentY(startY, Low_Power_Thresold_Hyst.current, mulFactor);
                    Low_Power_Thresold_Hyst.FrontLine.Y2 = Low_Power_Thresold_Hyst.FrontLine.Y1;
                    Low_Power_Thresold_Hyst.SideLine.Y1 = Low_Power_Thresold_Hyst.FrontLine.Y1;
                    Low_Power_Thresold_Hyst.SideLine.Y2 = Low_Power_Thresold_Hyst.FrontLine.Y1 - 25;
                    Low_Power_Thresold_Hyst.ConnectionLine.Y2 = Low_Power_Thresold_Hyst.FrontLine.Y1;
                    Low_Power_Thresold_Hyst.dynamicLabel1.Text = Low_Power_Thresold_Hyst.Current.ToString();
                    float ps = (float)Low_Power_Thresold_Hyst.Current;
                    float pz = Y_2_V(ref ps);
                }

                // When the low power threshold is the dragged line, the hysteresis line moves the
                // same distance: a 10 pixel drag upward moves both up 10. Carrying stops once the
                // hysteresis line sits below Y 388.
                if (Low_Power_Thresold_Hyst.FrontLine.Y1 <= 388 && currentObject.defaultString1 == "Low Power Threshold = ")
                {
                    //move the lowthreshold also if it is attached to another line when this line is moved
                    Low_Power_Thresold_Hyst.FrontLine.Y1 = Low_Power_Thresold_Hyst.FrontLine.Y1 + (newY - oldY);
                    Low_Power_Thresold_Hyst.FrontLine.Y2 = Low_Power_Thresold_Hyst.FrontLine.Y1;
                    Low_Power_Thresold_Hyst.SideLine.Y1 = Low_Power_Thresold_Hyst.FrontLine.Y2;
                    Low_Power_Thresold_Hyst.SideLine.Y2 = Low_Power_Thresold_Hyst.FrontLine.Y2 - 25;
                    Low_Power_Thresold_Hyst.ConnectionLine.Y2 = Low_Power_Thresold_Hyst.FrontLine.Y1;
                    // The value is the pixel distance from the rounded zero line times mulFactor:
                    // at range 2048, Y 223.81 gives (387.81 − 223.81) × 6.231 ≈ 1021.9, which the
                    // int cast cuts to 1021.
                    Low_Power_Thresold_Hyst.Current = (int)(Math.Abs((roundNumber(startY) - roundNumber(Low_Power_Thresold_Hyst.FrontLine.Y1)) * mulFactor));
                    // Detached while Text is set, so current_changed does not take the hysteresis
                    // box as the dragged line; the value is stored and written here instead.
                    Low_Power_Thresold_Hyst.dynamicLabel1.TextChanged -= current_changed;
                    Low_Power_Thresold_Hyst.dynamicLabel1.Text = Low_Power_Thresold_Hyst.Current.ToString();
                    float ps = (float)Low_Power_Thresold_Hyst.Current;
                    float pz = Y_2_V(ref ps);
                    // (int)ps is the hysteresis value after the Y_2_V call rounded it to a whole
                    // number.
                    md_Declarations.Low_P_thresh_hyst[Convert.ToInt32(Name)] = (int)ps;
                    md_Conversion.Set_Val("low p thresh hyst", Convert.ToInt32(Name));
                    Low_Power_Thresold_Hyst.dynamicLabel1.TextChanged += current_changed;
                }

                // Power is drawn only through FilledPower, so its points move with the line.
                if (currentObject.defaultString1 == "Power = ")
                {
                    FilledPower.Points[0] = new Point(535, currentObject.FrontLine.Y1);
                    FilledPower.Points[1] = new Point(643, currentObject.FrontLine.Y1);
                    FilledPower.Points[2] = new Point(680, currentObject.FrontLine.Y1 - 25);
                }





                // Same rule for the dragged line, but the value is kept unrounded; the label uses
                // Convert.ToInt32, so 1021.9 shows as 1022.
                currentObject.Current = Math.Abs((roundNumber(startY) - roundNumber(currentObject.FrontLine.Y1)) * mulFactor);
                // Setting the text raises current_changed for this box, which handles the whole
                // number shown like a typed value.
                currentObject.dynamicLabel1.Text = Convert.ToInt32(currentObject.Current).ToString();
                // p becomes Current rounded to a whole number by Y_2_V, and that rounded p is what
                // is stored below.
                float p = (float)currentObject.Current;
                float t = Y_2_V(ref p);

                //update the values for the respective power related textboxes
                if (currentObject.tag == "power_overPowerWarning")
                {
                    // Stored, then written through Set_Val under the key that Get_Values reads it
                    // by.
                    md_Declarations.PINOPW[Convert.ToInt32(Name)] = (int)p;
                    md_Conversion.Set_Val("pinopw thresh", Convert.ToInt32(Name));
                }
                else if (currentObject.tag == "power_Power")
                {

                    int po = Convert.ToInt32(md_Declarations.VOUT_Set[Convert.ToInt32(Name)] * md_Declarations.VOUT_Set[Convert.ToInt32(Name)] / 494);
                    po = (int)p;

                }
                else if (currentObject.tag == "power_lowPowerThresoldHyst")
                {
                    md_Declarations.Low_P_thresh_hyst[Convert.ToInt32(Name)] = (int)p;
                    md_Conversion.Set_Val("low p thresh hyst", Convert.ToInt32(Name));
                }
                else if (currentObject.tag == "power_lowPowerThresold")
                {
                    md_Declarations.Low_P_thresh[Convert.ToInt32(Name)] = (int)p;
                    md_Conversion.Set_Val("low p thresh", Convert.ToInt32(Name));
                }

            }
            else
            {
                return;
            }

        }


        // called once the mouse is released and lineObject is no longer movable
        private void canvas_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // Keeps the low power threshold at or below its hysteresis value: with hysteresis 100
            // and threshold 120, the threshold is set to 100 and redrawn there.
            if (Low_Power_Threshold.Current > Low_Power_Thresold_Hyst.Current)
            {
                Low_Power_Threshold.Current = Low_Power_Thresold_Hyst.Current;
                //updatetheGraph
                Low_Power_Threshold.FrontLine.Y1 = calculateCurrentY(startY, Low_Power_Threshold.current, mulFactor);
                Low_Power_Threshold.FrontLine.Y2 = Low_Power_Threshold.FrontLine.Y1;
                Low_Power_Threshold.SideLine.Y1 = Low_Power_Threshold.FrontLine.Y1;
                Low_Power_Threshold.SideLine.Y2 = Low_Power_Threshold.FrontLine.Y1 - 25;
                Low_Power_Threshold.ConnectionLine.Y2 = Low_Power_Threshold.FrontLine.Y1;
                // Setting the text raises current_changed for the threshold's box.
                Low_Power_Threshold.dynamicLabel1.Text = Convert.ToInt32(Low_Power_Threshold.Current).ToString();
                float ps = (float)Low_Power_Threshold.Current;
                float pz = Y_2_V(ref ps);
            }



            // Y grows downward, so sorting by front line Y puts the highest value first and gives
            // it the top label row.
            List<CustomLine> sortedObjects = ObjectList.OrderBy(customLine => customLine.FrontLine.Y1).ToList();//sort the objects by front line y ascending order
            setup(sortedObjects);
            // Clearing lineObject ends the drag; later moves are ignored.
            lineObject = null;
        }


        /// <summary>
        /// Rebuilds the three label rows to match the sorted lines. Every row pair is emptied, and
        /// each line's labels go into its GridList Grid1. The low power threshold's labels join the
        /// hysteresis row in Grid2. It needs exactly three sorted lines, one per GridList entry.
        /// </summary>
        private void setup(List<CustomLine> sortedObjects)
        {

            int index = 0;
            for (int i = 0; i < GridList.Length; i++)
            {
                GridList[i].Grid1.Children.Clear();
                GridList[i].Grid2.Children.Clear();
            }
            foreach (CustomLine obj in sortedObjects)
            {

                GridList[index].Grid1.DataContext = obj;
                if (obj.dynamicLabel1 != null)
                {
                    GridList[index].Grid1.Children.Add(obj.dynamicLabel);
                    GridList[index].Grid1.Children.Add(obj.dynamicLabel1);
                    GridList[index].Grid1.Children.Add(obj.dynamicLabel2);
                }

                // The line is found by its label text. The hysteresis row takes the threshold
                // labels so both share one row split in two.
                if (obj.defaultString1 == "Low Power Threshold Hyst = ")
                {
                    GridList[index].Grid2.Children.Clear();
                    GridList[index].Grid2.DataContext = Low_Power_Threshold;

                    if (Low_Power_Threshold.dynamicLabel1 != null)
                    {
                        GridList[index].Grid2.Children.Add(Low_Power_Threshold.dynamicLabel);
                        GridList[index].Grid2.Children.Add(Low_Power_Threshold.dynamicLabel1);
                        GridList[index].Grid2.Children.Add(Low_Power_Threshold.dynamicLabel2);
                    }
                }
                // A row with an empty Grid2 gets the full 30; the hysteresis row gets 15 and 15.
                UpdateGridHeights(GridList[index].Grid1, GridList[index].Grid2);
                index++;
            }

            // Connection lines are moved to their new rows: the first sorted line starts at Y 150,
            // the second at 230 and the third at 310. With Power above the over power warning,
            // Power's connection line now starts at 150.
            sortedObjects[0].ConnectionLine.Y1 = SecondGridY;
            sortedObjects[1].ConnectionLine.Y1 = ThirdGridY;
            sortedObjects[2].ConnectionLine.Y1 = FourthGridY;
            // The threshold's connection line starts where the hysteresis one does, since their
            // labels share a row.
            Low_Power_Threshold.ConnectionLine.Y1 = Low_Power_Thresold_Hyst.ConnectionLine.Y1;
        }


        /// <summary>
        /// Value per pixel: maxVal over the height startY − endY rounded up to thousandths. With
        /// the defaults that height is 328.667, so 256 gives about 0.779 and 32768 about 99.70.
        /// </summary>
        private double calculateMulFactor(double startY, double endY, double maxVal)
        {
            return 1 / (roundNumber(startY - endY) / maxVal);
        }
        /// <summary>
        /// Y for a value: startY minus the value over mulFactor, so 0 lands on startY and the range
        /// top on about endY. Math.Abs turns a negative result positive.
        /// </summary>
        private double calculateCurrentY(double startY, double currentVal, double mulFactor)
        {
            return Math.Abs(startY - (currentVal / mulFactor));
        }
        /// <summary>
        /// Rounds up to three decimals: 387.80952… becomes 387.81, and 328.66666… becomes 328.667.
        /// </summary>
        private double roundNumber(double number)
        {
            return Math.Ceiling((number * 1000.0)) / 1000.0;
        }


        // updates the grid heights according to the amount of dynamic labels present in the grid
        private void UpdateGridHeights(Grid grid1, Grid grid2)
        {
            var count = grid2.Children.Count;
            // An empty grid2 collapses to 0 and grid1 takes 30; otherwise each gets 15 of the same
            // space.
            if (count == 0)
            {
                grid2.Height = 0; grid1.Height = 30;
                return;
            }
            else
            {
                grid1.Height = 15;
                grid2.Height = 15;
            }
        }

        /// <summary>
        /// Hides the control rather than removing it, then asks the main window to drop the footer
        /// button named after the clicked button.
        /// </summary>
        private void CloseButton(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;
            Window? window = Application.Current.MainWindow;
            (window as MainWindow).FooterButtonRemove((sender as Button).Name.ToString());
        }

    }



}
