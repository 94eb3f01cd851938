using System.Collections.Generic;
using System.Linq;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System;
using Microsoft.VisualBasic.CompilerServices;
using System.Text.RegularExpressions;

namespace ADP1047_Project
{
    public partial class VFBSettingsControl : UserControl
    {
        /// <summary>
        /// Hides FrameworkElement.Name. Its text is parsed as the device index into every
        /// md_Declarations array and into Bar_Max, so it must hold an integer string. The
        /// constructor reads it while it is still "0", so changing it later does not reload the
        /// values shown.
        /// </summary>
        public string Name = "0";
        private Canvas arrowCanvas;
        private object lineObject = null;
        private Point start;
        private Point end;
        private Point ObjectStart;
        private Point line1Start;
        private int prevSelectedIndex = 1;
        private CustomLine currentObject = null;
        public List<CustomLine> ObjectList;
        /// <summary>
        /// startY is the chart's zero line and endY its full-scale line. The drag band 388..59 in
        /// canvas_PreviewMouseMove is these two values rounded.
        /// </summary>
        private double startY = 387.80952380952385;
        private double endY = 59.14285714285725;
        public CustomGrids[] GridList;
        private double ClickedLineLength;
        int isClicked = 1;
        /// <summary>
        /// Y centre of each label row on the left, 40 px apart. See setup.
        /// </summary>
        private const int SecondGridY = 105;
        private const int ThirdGridY = 145;
        private const int FourthGridY = 185;
        private const int FifthGridY = 225;
        private const int SixthGridY = 265;
        private const int SeventhGridY = 305;
        private const int EightthGridY = 345;
        /// <summary>
        /// Right edge of the label panel: Canvas.Left 10 + width 335.
        /// </summary>
        private const int GridX = 345;
        float[] Bar_Max = new float[64];


        CustomLine Fast_OV_Fault_Rise;
        CustomLine Accurate_OV_Warning;
        CustomLine Fast_OV_Fault_Fall;
        CustomLine VOUT;
        CustomLine UV_Warning;
        CustomLine UV_Fault;
        CustomLine Accurate_OV_Fault;
        CustomLine Accurate_OV_Hyst;

        double mulFactor;




        float VFBFall;
        float VFBRise;


        public VFBSettingsControl()
        {

            InitializeComponent();
            // Relies on XAML order: child 1 of the root canvas is the inner canvas holding
            // FilledVOUT and aCanvas.
            arrowCanvas = canvas.Children[1] as Canvas;
            md_Conversion.Get_Val("VOUTOV Flag", Conversions.ToInteger(this.Name));
            ObjectList = new List<CustomLine>();
            Get_Values();
            Update_Mantissa();
            // Seven slots, one per line in ObjectList. Each create method fills its own slot, and
            // setup later reassigns which line each slot shows.
            GridList = new CustomGrids[7];
            // A non-positive exponent from -3 to 0 maps to combo index 0 to 3. For example, -1
            // gives index 2, the "1024" item.
            if ((int)md_Declarations.VOUT_Exponent[Conversions.ToInteger(this.Name)] > 0)
            {
                comboBox.SelectedIndex = (int)md_Declarations.VOUT_Exponent[Conversions.ToInteger(this.Name)];
            }
            else
            {
                comboBox.SelectedIndex = (int)md_Declarations.VOUT_Exponent[Conversions.ToInteger(this.Name)] + 3;
            }
            // This runs after Get_Values, so this 2048 * 2^exponent value replaces the one
            // Get_Values computed with exponent - 3. V_2_Y in the create methods uses this value.
            Bar_Max[Conversions.ToInteger(this.Name)] = (float)(2048 * Math.Pow(2, md_Declarations.VOUT_Exponent[Conversions.ToInteger(this.Name)]));
            mulFactor = calculateMulFactor(startY, endY, Bar_Max[Conversions.ToInteger(this.Name)]);
            createFastOVFaultRise();


            createAccurateOVFault();
            // The hysteresis line exists only when this flag is 3. Otherwise Accurate_OV_Hyst
            // stays null. It is never added to ObjectList, so it is not sorted with the other
            // lines.
            if (md_Declarations.VOUTOV_F[1, Conversions.ToInteger(this.Name)] == 3)
            {
                createAccurateOVHyst();
            }
            createAccurateOVWarning();
            createFastOVFaultFall();
            createVOUT();
            createUVWarning();
            createUVFault();

            // Apply sorted list to the grids
            List<CustomLine> sortedObjects = ObjectList.OrderBy(customLine => customLine.FrontLine.Y1).ToList();
            setup(sortedObjects);
            // The fast OV rise and fall lines' values at open become floors. Dragging stops below
            // them and mouse-up puts them back.
            VFBFall = (float)Fast_OV_Fault_Fall.Current;
            VFBRise = (float)Fast_OV_Fault_Rise.Current;

        }

        /// <summary>
        /// Also runs during construction, when SelectedIndex is first set. At that point ObjectList
        /// is empty, so no range check rejects the choice. VOUT and Accurate_OV_Hyst are still null
        /// then, which is why setLines checks them.
        /// </summary>
        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            var selectedItem = comboBox.SelectedItem as ComboBoxItem;
            bool isGreater = false;



            string tag = selectedItem.Content.ToString();
            {
                if (ObjectList != null && tag == "256")
                {
                    foreach (var customLine in ObjectList)
                    {

                        if (customLine.Current > 256)
                        {
                            // Rejects a range smaller than any current setting. Putting
                            // prevSelectedIndex back raises this handler again, this time for the
                            // older range.
                            MessageBox.Show("One of the threshold settings is higher than the max range you are trying to set");
                            comboBox.SelectedIndex = prevSelectedIndex;
                            isGreater = true;
                            break;
                        }
                    }
                    if (!isGreater)
                    {
                        mulFactor = calculateMulFactor(startY, endY, 256);
                        // SelectedIndex already holds the new choice when SelectionChanged fires,
                        // so this records the range now in effect. A later rejection returns to
                        // it.
                        prevSelectedIndex = comboBox.SelectedIndex;
                        // Assigning the index it already has does not raise SelectionChanged
                        // again.
                        comboBox.SelectedIndex = 0;
                        setLines();

                    }
                }
                else if (ObjectList != null && tag == "512")
                {
                    foreach (var customLine in ObjectList)
                    {
                        if (customLine.Current > 512)
                        {
                            MessageBox.Show("One of the threshold settings is higher than the max range you are trying to set");

                            comboBox.SelectedIndex = prevSelectedIndex;
                            isGreater = true;
                            break;
                        }
                    }
                    if (!isGreater)
                    {
                        mulFactor = calculateMulFactor(startY, endY, 512);
                        prevSelectedIndex = comboBox.SelectedIndex;
                        comboBox.SelectedIndex = 1;
                        setLines();

                    }
                }
                else if (ObjectList != null && tag == "1024")
                {
                    foreach (var customLine in ObjectList)
                    {
                        if (customLine.Current > 1024)
                        {
                            MessageBox.Show("One of the threshold settings is higher than the max range you are trying to set");
                            comboBox.SelectedIndex = prevSelectedIndex;
                            isGreater = true;
                            break;
                        }
                    }
                    if (!isGreater)
                    {
                        mulFactor = calculateMulFactor(startY, endY, 1024);
                        prevSelectedIndex = comboBox.SelectedIndex;
                        comboBox.SelectedIndex = 2;
                        setLines();

                    }
                }
                else if (ObjectList != null && tag == "2048")
                {
                    // 2048 is the widest option, so no setting is checked against it.
                    mulFactor = calculateMulFactor(startY, endY, 2048);
                    prevSelectedIndex = comboBox.SelectedIndex;
                    comboBox.SelectedIndex = 3;
                    setLines();
                }
            }

            // Also reached after a rejection. By then SelectedIndex has been reverted, so the
            // exponent written matches the range that was kept. Index 0..3 maps to exponent -3..0,
            // for example index 2 → -1 → 2048 * 2^-1 = 1024.
            md_Declarations.VOUT_Exponent[Conversions.ToInteger(this.Name)] = (float)(comboBox.SelectedIndex - 3d);
            md_Conversion.Set_Val("VOUT_Set", Conversions.ToInteger(this.Name));
            md_Conversion.Set_Val("vfbaovw thresh", Conversions.ToInteger(this.Name));
            md_Conversion.Set_Val("UV_warn thresh", Conversions.ToInteger(this.Name));
            md_Conversion.Set_Val("vfbuvf thresh", Conversions.ToInteger(this.Name));
            md_Conversion.Set_Val("vfbaovf thresh", Conversions.ToInteger(this.Name));
        }
        /// <summary>
        /// isClicked flips on every click, so the image alternates between the arrow and the
        /// keyboard.
        /// </summary>
        private void Keyboard_click(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;
            Image keyboardImage = button.Template.FindName("KeyboardImage", button) as Image;

            if (keyboardImage != null && isClicked == 1)
            {
                keyboardImage.Source = new BitmapImage(new Uri("Images/btn_arrow.png", UriKind.Relative));
            }
            else
            {
                keyboardImage.Source = new BitmapImage(new Uri("Images/btn_Keyboard.png", UriKind.Relative));
            }
            isClicked ^= 1;
        }
        /// <summary>
        /// Re-places every line for a new mulFactor; the settings themselves stay the same. For
        /// example, a value of 256 moves from Y 346.73 on the 2048 range to Y 223.48 on the 512
        /// range.
        /// </summary>
        private void setLines()
        {
            // Loop through all objects and update them
            if (ObjectList != null)
            {

                foreach (CustomLine obj in ObjectList)
                {
                    obj.FrontLine.Y1 = calculateCurrentY(startY, obj.current, mulFactor);
                    obj.FrontLine.Y2 = calculateCurrentY(startY, obj.current, mulFactor);
                    obj.SideLine.Y1 = calculateCurrentY(startY, obj.current, mulFactor);
                    obj.SideLine.Y2 = calculateCurrentY(startY, obj.current, mulFactor) - 25;
                    obj.ConnectionLine.Y2 = calculateCurrentY(startY, obj.current, mulFactor);

                }

            }
            if (VOUT != null)
            {
                FilledVOUT.Points[0] = new Point(535, VOUT.FrontLine.Y1);
                FilledVOUT.Points[1] = new Point(643, VOUT.FrontLine.Y1);
                FilledVOUT.Points[2] = new Point(680, VOUT.FrontLine.Y1 - 25);

            }
            // Accurate_OV_Hyst is not in ObjectList, so the loop above skips it.
            if (md_Declarations.VOUTOV_F[1, Conversions.ToInteger(this.Name)] == 3)
            {
                if (Accurate_OV_Hyst != null)
                {
                    Accurate_OV_Hyst.FrontLine.Y1 = calculateCurrentY(startY, Accurate_OV_Hyst.current, mulFactor);
                    Accurate_OV_Hyst.FrontLine.Y2 = calculateCurrentY(startY, Accurate_OV_Hyst.current, mulFactor);
                    Accurate_OV_Hyst.SideLine.Y1 = calculateCurrentY(startY, Accurate_OV_Hyst.current, mulFactor);
                    Accurate_OV_Hyst.SideLine.Y2 = calculateCurrentY(startY, Accurate_OV_Hyst.current, mulFactor) - 25;
                    Accurate_OV_Hyst.ConnectionLine.Y2 = calculateCurrentY(startY, Accurate_OV_Hyst.current, mulFactor);
                }
            }
        }
        /// <summary>
        /// Uses its own 479 / 415 scale, not the startY/endY chart. For example, val 1024 with
        /// Bar_Max 2048 gives 1024 / 2048 * 415 = 207.5. Math.Round rounds that to the even 208, so
        /// the result is 479 - 208 = 271.
        /// </summary>
        public float V_2_Y(ref float val)
        {
            float functionReturnValue = 0f;
            functionReturnValue = (float)(479d - Math.Round(val / Bar_Max[Conversions.ToInteger(this.Name)] * 415f));
            return functionReturnValue;
        }
        /// <summary>
        /// Rounds the caller's variable to a whole number before converting. For example, 271.4
        /// becomes 271, giving (479 - 271) / 415 * 2048 ≈ 1026.5. That is not 1024, because of the
        /// rounding in V_2_Y.
        /// </summary>
        public float Y_2_V(ref float val)
        {
            float functionReturnValue = 0f;
            val = (float)Math.Round(val, 0);
            functionReturnValue = (479 - val) / 415 * Bar_Max[Conversions.ToInteger(this.Name)];
            return functionReturnValue;
        }


        private void createFastOVFaultRise()
        {
            Fast_OV_Fault_Rise = new CustomLine(Brushes.Red);
            Fast_OV_Fault_Rise.tag = "Fast OV Fault Rise = ";
            Fast_OV_Fault_Rise.defaultString1 = "Fast OV Fault Rise = ";
            Fast_OV_Fault_Rise.defaultString2 = " V";
            Fast_OV_Fault_Rise.defaultString3 = "";
            float VFBD = md_Declarations.VFBFOVR[Conversions.ToInteger(this.Name)];
            float Val = V_2_Y(ref VFBD);
            Fast_OV_Fault_Rise.current = Convert.ToInt32(VFBD);
            Fast_OV_Fault_Rise.rms = "";
            Fast_OV_Fault_Rise.CustomFrontLine(535, calculateCurrentY(startY, Fast_OV_Fault_Rise.current, mulFactor), 643, calculateCurrentY(startY, Fast_OV_Fault_Rise.current, mulFactor));
            Fast_OV_Fault_Rise.CustomSideLine(643, calculateCurrentY(startY, Fast_OV_Fault_Rise.current, mulFactor), 680, calculateCurrentY(startY, Fast_OV_Fault_Rise.current, mulFactor) - 25);
            Fast_OV_Fault_Rise.CustomConnectionLine(345, 105, 535, calculateCurrentY(startY, Fast_OV_Fault_Rise.current, mulFactor));
            Fast_OV_Fault_Rise.CustomTextBlock();
            Fast_OV_Fault_Rise.CustomTextBox();
            Fast_OV_Fault_Rise.CustomTextBlock2();
            // Text is set before TextChanged is attached, so filling in the stored value does not
            // write it back. All create methods follow this order.
            Fast_OV_Fault_Rise.dynamicLabel1.Text = Fast_OV_Fault_Rise.Current.ToString();
            Fast_OV_Fault_Rise.dynamicLabel1.TextChanged += current_changed;
            Fast_OV_Fault_Rise.dynamicLabel1.KeyDown += set_current;
            Fast_OV_Fault_Rise.dynamicLabel1.PreviewTextInput += NumericText;
            Fast_OV_Fault_Rise.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            Fast_OV_Fault_Rise.FrontLine.MouseEnter += line_MouseEnter;
            Fast_OV_Fault_Rise.FrontLine.MouseLeave += line_MouseLeave;
            this.canvas.Children.Add(Fast_OV_Fault_Rise.FrontLine);
            this.canvas.Children.Add(Fast_OV_Fault_Rise.SideLine);
            this.canvas.Children.Add(Fast_OV_Fault_Rise.ConnectionLine);
            this.SecondGrid1.DataContext = Fast_OV_Fault_Rise;
            Grid.SetColumn(Fast_OV_Fault_Rise.dynamicLabel, 0);
            Grid.SetColumn(Fast_OV_Fault_Rise.dynamicLabel1, 1);
            Grid.SetColumn(Fast_OV_Fault_Rise.dynamicLabel2, 2);
            SecondGrid1.Children.Add(Fast_OV_Fault_Rise.dynamicLabel);
            SecondGrid1.Children.Add(Fast_OV_Fault_Rise.dynamicLabel1);
            SecondGrid1.Children.Add(Fast_OV_Fault_Rise.dynamicLabel2);
            ObjectList.Add(Fast_OV_Fault_Rise);
            GridList[0] = new CustomGrids(SecondGrid1, SecondGrid2);
            UpdateGridHeights(SecondGrid1, SecondGrid2);
        }
        private void createAccurateOVWarning()
        {

            Accurate_OV_Warning = new CustomLine(Brushes.Blue);
            Accurate_OV_Warning.tag = "Accurate OV Warning = ";
            Accurate_OV_Warning.defaultString1 = "Accurate OV Warning = ";
            Accurate_OV_Warning.defaultString2 = " V";
            Accurate_OV_Warning.defaultString3 = "";
            float VFBaccov_W = md_Declarations.VFBAOVW[Conversions.ToInteger(this.Name)];
            float Val = V_2_Y(ref VFBaccov_W);
            Accurate_OV_Warning.current = Convert.ToInt32(VFBaccov_W);
            Accurate_OV_Warning.rms = "";
            md_Conversion.Set_Val("vfbaovw thresh", Conversions.ToInteger(this.Name));
            Accurate_OV_Warning.CustomFrontLine(535, calculateCurrentY(startY, Accurate_OV_Warning.current, mulFactor), 643, calculateCurrentY(startY, Accurate_OV_Warning.current, mulFactor));
            Accurate_OV_Warning.CustomSideLine(643, calculateCurrentY(startY, Accurate_OV_Warning.current, mulFactor), 680, calculateCurrentY(startY, Accurate_OV_Warning.current, mulFactor) - 25);
            Accurate_OV_Warning.CustomConnectionLine(345, 185, 535, calculateCurrentY(startY, Accurate_OV_Warning.current, mulFactor));
            Accurate_OV_Warning.CustomTextBlock();
            Accurate_OV_Warning.CustomTextBox();
            Accurate_OV_Warning.CustomTextBlock2();
            Accurate_OV_Warning.dynamicLabel1.Text = Accurate_OV_Warning.Current.ToString();
            Accurate_OV_Warning.dynamicLabel1.TextChanged += current_changed;
            Accurate_OV_Warning.dynamicLabel1.KeyDown += set_current;
            Accurate_OV_Warning.dynamicLabel1.PreviewTextInput += NumericText;
            Accurate_OV_Warning.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            Accurate_OV_Warning.FrontLine.MouseEnter += line_MouseEnter;
            Accurate_OV_Warning.FrontLine.MouseLeave += line_MouseLeave;
            this.canvas.Children.Add(Accurate_OV_Warning.FrontLine);
            this.canvas.Children.Add(Accurate_OV_Warning.SideLine);
            this.canvas.Children.Add(Accurate_OV_Warning.ConnectionLine);
            this.FourthGrid1.DataContext = Accurate_OV_Warning;
            Grid.SetColumn(Accurate_OV_Warning.dynamicLabel, 0);
            Grid.SetColumn(Accurate_OV_Warning.dynamicLabel1, 1);
            Grid.SetColumn(Accurate_OV_Warning.dynamicLabel2, 2);
            FourthGrid1.Children.Add(Accurate_OV_Warning.dynamicLabel);
            FourthGrid1.Children.Add(Accurate_OV_Warning.dynamicLabel1);
            FourthGrid1.Children.Add(Accurate_OV_Warning.dynamicLabel2);
            ObjectList.Add(Accurate_OV_Warning);
            GridList[2] = new CustomGrids(FourthGrid1, FourthGrid2);
            UpdateGridHeights(FourthGrid1, FourthGrid2);
        }
        private void createFastOVFaultFall()
        {
            Fast_OV_Fault_Fall = new CustomLine(Brushes.Green);
            Fast_OV_Fault_Fall.tag = "Fast OV Fault Fall = ";
            Fast_OV_Fault_Fall.defaultString1 = "Fast OV Fault Fall = ";
            Fast_OV_Fault_Fall.defaultString2 = " V";
            Fast_OV_Fault_Fall.defaultString3 = "";
            float VFBD = md_Declarations.VFBFOVF[Conversions.ToInteger(this.Name)];
            float Val = V_2_Y(ref VFBD);
            Fast_OV_Fault_Fall.current = Convert.ToInt32(VFBD);
            Fast_OV_Fault_Fall.rms = "";
            Fast_OV_Fault_Fall.CustomFrontLine(535, calculateCurrentY(startY, Fast_OV_Fault_Fall.current, mulFactor), 643, calculateCurrentY(startY, Fast_OV_Fault_Fall.current, mulFactor));
            Fast_OV_Fault_Fall.CustomSideLine(643, calculateCurrentY(startY, Fast_OV_Fault_Fall.current, mulFactor), 680, calculateCurrentY(startY, Fast_OV_Fault_Fall.current, mulFactor) - 25);
            Fast_OV_Fault_Fall.CustomConnectionLine(345, 225, 535, calculateCurrentY(startY, Fast_OV_Fault_Fall.current, mulFactor));
            Fast_OV_Fault_Fall.CustomTextBlock();
            Fast_OV_Fault_Fall.CustomTextBox();
            Fast_OV_Fault_Fall.CustomTextBlock2();
            Fast_OV_Fault_Fall.dynamicLabel1.Text = Fast_OV_Fault_Fall.Current.ToString();
            Fast_OV_Fault_Fall.dynamicLabel1.TextChanged += current_changed;
            Fast_OV_Fault_Fall.dynamicLabel1.KeyDown += set_current;
            Fast_OV_Fault_Fall.dynamicLabel1.PreviewTextInput += NumericText;
            Fast_OV_Fault_Fall.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            Fast_OV_Fault_Fall.FrontLine.MouseEnter += line_MouseEnter;
            Fast_OV_Fault_Fall.FrontLine.MouseLeave += line_MouseLeave;
            this.canvas.Children.Add(Fast_OV_Fault_Fall.FrontLine);
            this.canvas.Children.Add(Fast_OV_Fault_Fall.SideLine);
            this.canvas.Children.Add(Fast_OV_Fault_Fall.ConnectionLine);
            this.FifthGrid1.DataContext = Fast_OV_Fault_Fall;
            Grid.SetColumn(Fast_OV_Fault_Fall.dynamicLabel, 0);
            Grid.SetColumn(Fast_OV_Fault_Fall.dynamicLabel1, 1);
            Grid.SetColumn(Fast_OV_Fault_Fall.dynamicLabel2, 2);
            FifthGrid1.Children.Add(Fast_OV_Fault_Fall.dynamicLabel);
            FifthGrid1.Children.Add(Fast_OV_Fault_Fall.dynamicLabel1);
            FifthGrid1.Children.Add(Fast_OV_Fault_Fall.dynamicLabel2);
            ObjectList.Add(Fast_OV_Fault_Fall);
            GridList[3] = new CustomGrids(FifthGrid1, FifthGrid2);
            UpdateGridHeights(FifthGrid1, FifthGrid2);
        }
        private void createVOUT()
        {
            VOUT = new CustomLine(Brushes.Gray);
            VOUT.tag = "VOUT = ";
            VOUT.defaultString1 = "VOUT = ";
            VOUT.defaultString2 = " V";
            VOUT.defaultString3 = "";
            float VFB_SET1 = md_Declarations.VOUT_Set[Conversions.ToInteger(this.Name)];
            float Val = V_2_Y(ref VFB_SET1);
            VOUT.current = Convert.ToInt32(VFB_SET1);
            VOUT.rms = "";
            double Val2 = calculateCurrentY(startY, VOUT.current, mulFactor);
            VOUT.CustomFrontLine(535, Val2, 643, Val2);
            VOUT.CustomSideLine(643, Val2, 680, Val2 - 25);
            VOUT.CustomConnectionLine(345, 265, 535, Val2);
            VOUT.CustomTextBlock();
            VOUT.CustomTextBox();
            VOUT.CustomTextBlock2();
            VOUT.dynamicLabel1.Text = VOUT.Current.ToString();
            VOUT.dynamicLabel1.TextChanged += current_changed;
            VOUT.dynamicLabel1.KeyDown += set_current;
            VOUT.dynamicLabel1.PreviewTextInput += NumericText;
            FilledVOUT.Points[0] = new Point(535, Val2);
            FilledVOUT.Points[1] = new Point(643, Val2);
            FilledVOUT.Points[2] = new Point(680, Val2 - 25);
            VOUT.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            VOUT.FrontLine.MouseEnter += line_MouseEnter;
            VOUT.FrontLine.MouseLeave += line_MouseLeave;
            this.canvas.Children.Add(VOUT.FrontLine);
            this.canvas.Children.Add(VOUT.SideLine);
            this.canvas.Children.Add(VOUT.ConnectionLine);
            this.SixthGrid1.DataContext = VOUT;
            Grid.SetColumn(VOUT.dynamicLabel, 0);
            Grid.SetColumn(VOUT.dynamicLabel1, 1);
            Grid.SetColumn(VOUT.dynamicLabel2, 2);
            SixthGrid1.Children.Add(VOUT.dynamicLabel);
            SixthGrid1.Children.Add(VOUT.dynamicLabel1);
            SixthGrid1.Children.Add(VOUT.dynamicLabel2);
            ObjectList.Add(VOUT);
            GridList[4] = new CustomGrids(SixthGrid1, SixthGrid2);
            UpdateGridHeights(SixthGrid1, SixthGrid2);
        }

        private void createUVWarning()
        {
            UV_Warning = new CustomLine(Brushes.Blue);
            UV_Warning.tag = "UV Warning = ";
            UV_Warning.defaultString1 = "UV Warning = ";
            UV_Warning.defaultString2 = " V";
            UV_Warning.defaultString3 = "";
            float VFBUVW = md_Declarations.UVWarn[Conversions.ToInteger(this.Name)];
            float Val = V_2_Y(ref VFBUVW);
            UV_Warning.current = Convert.ToInt32(VFBUVW);
            UV_Warning.rms = "";
            UV_Warning.CustomFrontLine(535, calculateCurrentY(startY, UV_Warning.current, mulFactor), 643, calculateCurrentY(startY, UV_Warning.current, mulFactor));
            UV_Warning.CustomSideLine(643, calculateCurrentY(startY, UV_Warning.current, mulFactor), 680, calculateCurrentY(startY, UV_Warning.current, mulFactor) - 25);
            UV_Warning.CustomConnectionLine(345, 305, 535, calculateCurrentY(startY, UV_Warning.current, mulFactor));
            UV_Warning.CustomTextBlock();
            UV_Warning.CustomTextBox();
            UV_Warning.CustomTextBlock2();
            UV_Warning.dynamicLabel1.Text = UV_Warning.Current.ToString();
            UV_Warning.dynamicLabel1.TextChanged += current_changed;
            UV_Warning.dynamicLabel1.KeyDown += set_current;
            UV_Warning.dynamicLabel1.PreviewTextInput += NumericText;
            UV_Warning.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            UV_Warning.FrontLine.MouseEnter += line_MouseEnter;
            UV_Warning.FrontLine.MouseLeave += line_MouseLeave;
            this.canvas.Children.Add(UV_Warning.FrontLine);
            this.canvas.Children.Add(UV_Warning.SideLine);
            this.canvas.Children.Add(UV_Warning.ConnectionLine);
            this.SeventhGrid1.DataContext = UV_Warning;
            Grid.SetColumn(UV_Warning.dynamicLabel, 0);
            Grid.SetColumn(UV_Warning.dynamicLabel1, 1);
            Grid.SetColumn(UV_Warning.dynamicLabel2, 2);
            SeventhGrid1.Children.Add(UV_Warning.dynamicLabel);
            SeventhGrid1.Children.Add(UV_Warning.dynamicLabel1);
            SeventhGrid1.Children.Add(UV_Warning.dynamicLabel2);
            ObjectList.Add(UV_Warning);
            GridList[5] = new CustomGrids(SeventhGrid1, SeventhGrid2);
            UpdateGridHeights(SeventhGrid1, SeventhGrid2);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {


        }
        private void createUVFault()
        {
            UV_Fault = new CustomLine(Brushes.Red);
            UV_Fault.tag = "UV Fault = ";
            UV_Fault.defaultString1 = "UV Fault = ";
            UV_Fault.defaultString2 = " V";
            UV_Fault.defaultString3 = "";
            UV_Fault.current = md_Declarations.VFBUVF[Conversions.ToInteger(this.Name)];
            float VFBUVF = md_Declarations.VFBUVF[Conversions.ToInteger(this.Name)];
            float Val = V_2_Y(ref VFBUVF);
            UV_Fault.current = Convert.ToInt32(VFBUVF);
            UV_Fault.rms = "";
            md_Conversion.Set_Val("vfbuvf thresh", Conversions.ToInteger(this.Name));
            UV_Fault.CustomFrontLine(535, calculateCurrentY(startY, UV_Fault.current, mulFactor), 643, calculateCurrentY(startY, UV_Fault.current, mulFactor));
            UV_Fault.CustomSideLine(643, calculateCurrentY(startY, UV_Fault.current, mulFactor), 680, calculateCurrentY(startY, UV_Fault.current, mulFactor) - 25);
            UV_Fault.CustomConnectionLine(345, 345, 535, calculateCurrentY(startY, UV_Fault.current, mulFactor));
            UV_Fault.CustomTextBlock();
            UV_Fault.CustomTextBox();
            UV_Fault.CustomTextBlock2();
            UV_Fault.dynamicLabel1.Text = UV_Fault.Current.ToString();
            UV_Fault.dynamicLabel1.TextChanged += current_changed;
            UV_Fault.dynamicLabel1.KeyDown += set_current;
            UV_Fault.dynamicLabel1.PreviewTextInput += NumericText;
            UV_Fault.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            UV_Fault.FrontLine.MouseEnter += line_MouseEnter;
            UV_Fault.FrontLine.MouseLeave += line_MouseLeave;
            this.canvas.Children.Add(UV_Fault.FrontLine);
            this.canvas.Children.Add(UV_Fault.SideLine);
            this.canvas.Children.Add(UV_Fault.ConnectionLine);
            this.EightthGrid1.DataContext = UV_Fault;
            Grid.SetColumn(UV_Fault.dynamicLabel, 0);
            Grid.SetColumn(UV_Fault.dynamicLabel1, 1);
            Grid.SetColumn(UV_Fault.dynamicLabel2, 2);
            EightthGrid1.Children.Add(UV_Fault.dynamicLabel);
            EightthGrid1.Children.Add(UV_Fault.dynamicLabel1);
            EightthGrid1.Children.Add(UV_Fault.dynamicLabel2);
            ObjectList.Add(UV_Fault);
            GridList[6] = new CustomGrids(EightthGrid1, EightthGrid2);
            UpdateGridHeights(EightthGrid1, EightthGrid2);
        }
        private void createAccurateOVFault()
        {

            Accurate_OV_Fault = new CustomLine(Brushes.Red);
            Accurate_OV_Fault.tag = "Accurate OV Fault = ";
            Accurate_OV_Fault.defaultString1 = "Accurate OV Fault = ";
            Accurate_OV_Fault.defaultString2 = " V";
            Accurate_OV_Fault.defaultString3 = "";
            Accurate_OV_Fault.current = md_Declarations.VFBAOVF[Conversions.ToInteger(this.Name)];
            float VFBAOVF = md_Declarations.VFBAOVF[Conversions.ToInteger(this.Name)];
            float Val = V_2_Y(ref VFBAOVF);
            Accurate_OV_Fault.current = Convert.ToInt32(VFBAOVF);
            Accurate_OV_Fault.rms = "";
            md_Conversion.Set_Val("vfbaovf thresh", Conversions.ToInteger(this.Name));
            Accurate_OV_Fault.CustomFrontLine(535, calculateCurrentY(startY, Accurate_OV_Fault.current, mulFactor), 643, calculateCurrentY(startY, Accurate_OV_Fault.current, mulFactor));
            Accurate_OV_Fault.CustomSideLine(643, calculateCurrentY(startY, Accurate_OV_Fault.current, mulFactor), 680, calculateCurrentY(startY, Accurate_OV_Fault.current, mulFactor) - 25);
            Accurate_OV_Fault.CustomConnectionLine(345, 145, 535, calculateCurrentY(startY, Accurate_OV_Fault.current, mulFactor));
            Accurate_OV_Fault.CustomTextBlock();
            Accurate_OV_Fault.CustomTextBox();
            Accurate_OV_Fault.CustomTextBlock2();
            Accurate_OV_Fault.dynamicLabel1.Text = Accurate_OV_Fault.Current.ToString();
            Accurate_OV_Fault.dynamicLabel1.TextChanged += current_changed;
            Accurate_OV_Fault.dynamicLabel1.KeyDown += set_current;
            Accurate_OV_Fault.dynamicLabel1.PreviewTextInput += NumericText;
            Accurate_OV_Fault.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            Accurate_OV_Fault.FrontLine.MouseEnter += line_MouseEnter;
            Accurate_OV_Fault.FrontLine.MouseLeave += line_MouseLeave;
            this.canvas.Children.Add(Accurate_OV_Fault.FrontLine);
            this.canvas.Children.Add(Accurate_OV_Fault.SideLine);
            this.canvas.Children.Add(Accurate_OV_Fault.ConnectionLine);
            Grid.SetColumn(Accurate_OV_Fault.dynamicLabel, 0);
            Grid.SetColumn(Accurate_OV_Fault.dynamicLabel1, 1);
            Grid.SetColumn(Accurate_OV_Fault.dynamicLabel2, 2);
            ThirdGrid1.Children.Add(Accurate_OV_Fault.dynamicLabel);
            ThirdGrid1.Children.Add(Accurate_OV_Fault.dynamicLabel1);
            ThirdGrid1.Children.Add(Accurate_OV_Fault.dynamicLabel2);
            ThirdGrid1.DataContext = Accurate_OV_Fault;
            ObjectList.Add(Accurate_OV_Fault);
            GridList[1] = new CustomGrids(ThirdGrid1, ThirdGrid2);
        }


        /// <summary>
        /// Must run after createAccurateOVFault. Its labels go in ThirdGrid2, the second row of the
        /// fault's pair, and it sets the heights for both grids of that pair.
        /// </summary>
        private void createAccurateOVHyst()
        {

            Accurate_OV_Hyst = new CustomLine(Brushes.Red);
            Accurate_OV_Hyst.tag = "Accurate OV Hyst = ";
            Accurate_OV_Hyst.defaultString1 = "Accurate OV Hyst = ";
            Accurate_OV_Hyst.defaultString2 = " V";
            Accurate_OV_Hyst.defaultString3 = "";
            float VFBAOVHys = md_Declarations.VFBAOVF_hys[Conversions.ToInteger(this.Name)];
            float Val = V_2_Y(ref VFBAOVHys);
            Accurate_OV_Hyst.current = Convert.ToInt32(VFBAOVHys);
            Accurate_OV_Hyst.rms = "";
            Accurate_OV_Hyst.CustomFrontLine(535, calculateCurrentY(startY, Accurate_OV_Hyst.current, mulFactor), 643, calculateCurrentY(startY, Accurate_OV_Hyst.current, mulFactor));
            Accurate_OV_Hyst.CustomSideLine(643, calculateCurrentY(startY, Accurate_OV_Hyst.current, mulFactor), 680, calculateCurrentY(startY, Accurate_OV_Hyst.current, mulFactor) - 25);
            Accurate_OV_Hyst.CustomConnectionLine(345, 145, 535, calculateCurrentY(startY, Accurate_OV_Hyst.current, mulFactor));
            Accurate_OV_Hyst.CustomTextBlock();
            Accurate_OV_Hyst.CustomTextBox();
            Accurate_OV_Hyst.CustomTextBlock2();
            Accurate_OV_Hyst.dynamicLabel1.Text = Accurate_OV_Hyst.Current.ToString();
            Accurate_OV_Hyst.dynamicLabel1.TextChanged += current_changed;
            Accurate_OV_Hyst.dynamicLabel1.KeyDown += set_current;
            Accurate_OV_Hyst.dynamicLabel1.PreviewTextInput += NumericText;
            Accurate_OV_Hyst.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            Accurate_OV_Hyst.FrontLine.MouseEnter += line_MouseEnter;
            Accurate_OV_Hyst.FrontLine.MouseLeave += line_MouseLeave;
            this.canvas.Children.Add(Accurate_OV_Hyst.FrontLine);
            this.canvas.Children.Add(Accurate_OV_Hyst.SideLine);
            this.canvas.Children.Add(Accurate_OV_Hyst.ConnectionLine);
            Grid.SetColumn(Accurate_OV_Hyst.dynamicLabel, 0);
            Grid.SetColumn(Accurate_OV_Hyst.dynamicLabel1, 1);
            Grid.SetColumn(Accurate_OV_Hyst.dynamicLabel2, 2);
            ThirdGrid2.Children.Add(Accurate_OV_Hyst.dynamicLabel);
            ThirdGrid2.Children.Add(Accurate_OV_Hyst.dynamicLabel1);
            ThirdGrid2.Children.Add(Accurate_OV_Hyst.dynamicLabel2);
            this.ThirdGrid2.DataContext = Accurate_OV_Hyst;
            UpdateGridHeights(ThirdGrid1, ThirdGrid2);

        }

        /// <summary>
        /// Blocks any input that contains a non-digit. Only whole, non-negative numbers can be
        /// typed; there is no sign or decimal point.
        /// </summary>
        private void NumericText(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Enter applies the same floors, hysteresis limits and re-sort as releasing a drag. That
        /// handler does not read its arguments, so nulls are accepted.
        /// </summary>
        private void set_current(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {

                canvas_PreviewMouseLeftButtonUp(null, null);

            }
        }

        /// <summary>
        /// Applies a typed value: it moves the line and writes the matching setting. Values from 0
        /// up to the selected range are accepted; anything else brings up the alert and puts back
        /// the value of this box's own line.
        /// </summary>
        private void current_changed(object sender, TextChangedEventArgs e)
        {
            // Cast the sender to TextBox

            if (sender is TextBox textBox)
            {
                var textboxObj = sender as TextBox;
                int num = 0;

                // An empty box counts as 0 and is applied as 0.
                if (textboxObj.Text != "")
                {
                    textboxObj.FontSize = 12;
                    // Text that is not a whole number in the int range (a pasted word or a very
                    // long digit string) is left in the box and not applied.
                    if (!int.TryParse(textboxObj.Text, out num))
                    {
                        return;
                    }
                }
                var selectedItem = comboBox.SelectedItem as ComboBoxItem;
                var option = selectedItem.Content.ToString();
                double maxValue = Convert.ToDouble(option);

                var customLine = textboxObj.Tag as CustomLine;
                // Each box this handler serves holds its own line in Tag; the alert branch reads it.
                if (customLine != null && num >= 0 && num <= maxValue)
                {

                    currentObject = customLine;
                    currentObject.Current = num;
                    currentObject.CustomFrontLine(535, calculateCurrentY(startY, currentObject.current, mulFactor), 643, calculateCurrentY(startY, currentObject.current, mulFactor));
                    currentObject.CustomSideLine(643, calculateCurrentY(startY, currentObject.current, mulFactor), 680, calculateCurrentY(startY, currentObject.current, mulFactor) - 25);
                    currentObject.CustomConnectionLine(345, currentObject.ConnectionLine.Y1, 535, calculateCurrentY(startY, currentObject.current, mulFactor));

                    if (currentObject.tag == "Accurate OV Fault = ")
                    {
                        md_Declarations.VFBAOVF[Conversions.ToInteger(this.Name)] = num;
                        md_Conversion.Set_Val("vfbaovf thresh", Conversions.ToInteger(this.Name));
                    }
                    else if (currentObject.tag == "Accurate OV Hyst = ")
                    {
                        md_Declarations.VFBAOVF_hys[Conversions.ToInteger(this.Name)] = num;
                        md_Conversion.Set_Val("vfbaovf hyst", Conversions.ToInteger(this.Name));
                    }
                    else if (currentObject.tag == "Accurate OV Warning = ")
                    {
                        md_Declarations.VFBAOVW[Conversions.ToInteger(this.Name)] = num;
                        md_Conversion.Set_Val("vfbaovw thresh", Conversions.ToInteger(this.Name));
                    }
                    else if (currentObject.tag == "Fast OV Fault Fall = ")
                    {
                        md_Declarations.VFBFOVF[Conversions.ToInteger(this.Name)] = num;
                        md_Conversion.Set_Val("vfbfovf thresh", Conversions.ToInteger(this.Name));
                    }
                    else if (currentObject.tag == "Fast OV Fault Rise = ")
                    {
                        md_Declarations.VFBFOVR[Conversions.ToInteger(this.Name)] = num;
                        md_Conversion.Set_Val("vfbfovr thresh", Conversions.ToInteger(this.Name));
                    }
                    else if (currentObject.tag == "UV Fault = ")
                    {
                        md_Declarations.VFBUVF[Conversions.ToInteger(this.Name)] = num;
                        md_Conversion.Set_Val("vfbuvf thresh", Conversions.ToInteger(this.Name));
                    }
                    else if (currentObject.tag == "UV Warning = ")
                    {
                        md_Declarations.UVWarn[Conversions.ToInteger(this.Name)] = num;
                        md_Conversion.Set_Val("UV_warn thresh", Conversions.ToInteger(this.Name));
                    }
                    else if (currentObject.tag == "VOUT = ")
                    {
                        md_Declarations.VOUT_Set[Conversions.ToInteger(this.Name)] = num;
                        md_Conversion.Set_Val("VOUT_Set", Conversions.ToInteger(this.Name));
                    }

                }
                else
                {
                    MessageBox.Show("Input value is higher than the max range", "Alert", MessageBoxButton.OK, MessageBoxImage.Information);
                    // Restoring the text raises this handler again with the restored value.
                    textboxObj.Text = Convert.ToInt32(customLine.Current).ToString();
                }
            }
            Update_Mantissa();


        }
        private void line_MouseEnter(object sender, MouseEventArgs e)
        {
            Line line = sender as Line;
            // Adds up and down arrows at the line's midpoint. aCanvas is not hit-test visible, so
            // the arrows do not take the pointer and cause MouseLeave.
            Path arrow = new Path
            {
                Data = Geometry.Parse("M0,-1 L0,-20 L8,-12 M0,-20 L-8,-12"),
                StrokeThickness = 2,
                Stroke = Brushes.Black,
                Opacity = 0.7
            };
            Canvas.SetLeft(arrow, line.X1 + (line.X2 - line.X1) / 2);
            Canvas.SetTop(arrow, line.Y1);
            aCanvas.Children.Add(arrow);
            Path arrow2 = new Path
            {
                Data = Geometry.Parse("M0,1 L0,20 L-8,12 M0,20 L8,12"),
                StrokeThickness = 2,
                Stroke = Brushes.Black,
                Opacity = 0.7
            };
            Canvas.SetLeft(arrow2, line.X1 + (line.X2 - line.X1) / 2);
            Canvas.SetTop(arrow2, line.Y2);
            aCanvas.Children.Add(arrow2);
        }
        private void line_MouseLeave(object sender, MouseEventArgs e)
        {
            aCanvas.Children.Clear();
        }


        /// <summary>
        /// Starts a drag: it records the line under the pointer and the press point. Only FrontLine
        /// has this handler attached.
        /// </summary>
        private void line_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var line = sender as Line;
            if (line is Line && line.Tag is CustomLine customLine)
            {
                currentObject = customLine;
            }


            var line1 = sender as Line;
            ClickedLineLength = line1.X1 - line1.X2;
            lineObject = line1;
            ObjectStart.X = line1.X1;
            ObjectStart.Y = line1.Y1;
            // Positions are taken relative to the control. The root canvas sits at 0,0, so these
            // are also chart coordinates.
            start.X = e.GetPosition(this).X;
            start.Y = e.GetPosition(this).Y;
            line1Start.X = Fast_OV_Fault_Rise.SideLine.X1;
            line1Start.Y = Fast_OV_Fault_Rise.SideLine.Y1;
        }


        /// <summary>
        /// Drags the selected line to follow the pointer while lineObject is set, and writes the
        /// new value on every move.
        /// </summary>
        private void canvas_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if ((lineObject == null))
                return;
            end.X = e.GetPosition(this).X;
            end.Y = e.GetPosition(this).Y;
            // Keeps the pointer Y within the canvas before the band check.
            if ((end.Y < 0))
                end.Y = 0;
            if ((end.Y > canvas.ActualHeight))

                end.Y = canvas.ActualHeight;
            // start.Y + offsetY is simply end.Y, so the line tracks the pointer Y directly.
            double offsetY = end.Y - start.Y;

            // Moves outside the 388..59 chart band are ignored, so the line stays where it was.
            // Moves also stop once either fast OV line is below its floor, until mouse-up restores
            // it.
            if ((lineObject is Line line) && (currentObject != null) && start.Y + offsetY <= 388 && start.Y + offsetY >= 59 && Fast_OV_Fault_Rise.Current >= VFBRise && Fast_OV_Fault_Fall.Current >= VFBFall)
            {

                Line line2 = lineObject as Line;
                double oldLineY = currentObject.FrontLine.Y1;
                currentObject.FrontLine.Y1 = start.Y + offsetY;
                double newLineY = currentObject.FrontLine.Y1;
                currentObject.FrontLine.Y2 = start.Y + offsetY;
                currentObject.SideLine.Y1 = currentObject.FrontLine.Y2;
                currentObject.SideLine.Y2 = currentObject.FrontLine.Y2 - 25;
                currentObject.ConnectionLine.Y2 = currentObject.FrontLine.Y1;
                // Dragging Accurate OV Fault carries the hysteresis line by the same pixel step,
                // which keeps the gap between them.
                if (md_Declarations.VOUTOV_F[1, Conversions.ToInteger(this.Name)] == 3 && Accurate_OV_Hyst != null && Accurate_OV_Hyst.FrontLine.Y1 <= 388)
                {
                    if (currentObject.defaultString1 == "Accurate OV Fault = ")
                    {
                        Accurate_OV_Hyst.FrontLine.Y1 += newLineY - oldLineY;
                        Accurate_OV_Hyst.FrontLine.Y2 = Accurate_OV_Hyst.FrontLine.Y1;
                        Accurate_OV_Hyst.SideLine.Y1 = Accurate_OV_Hyst.FrontLine.Y2;
                        Accurate_OV_Hyst.SideLine.Y2 = Accurate_OV_Hyst.FrontLine.Y2 - 25;
                        Accurate_OV_Hyst.ConnectionLine.Y2 = Accurate_OV_Hyst.FrontLine.Y1;
                        Accurate_OV_Hyst.Current = Math.Abs((roundNumber(startY) - roundNumber(Accurate_OV_Hyst.FrontLine.Y1)) * mulFactor);
                    }

                }

                // The shaded triangle follows VOUT's front and side lines.
                if (currentObject.defaultString1 == "VOUT = ")
                {
                    FilledVOUT.Points[0] = new Point(535, currentObject.FrontLine.Y1);
                    FilledVOUT.Points[1] = new Point(643, currentObject.FrontLine.Y1);
                    FilledVOUT.Points[2] = new Point(680, currentObject.FrontLine.Y1 - 25);
                }
                // Converts the dragged pixel position back to a setting. For example, on the 2048
                // range, Y = 223.476 gives (387.81 - 223.476) * 6.2312 ≈ 1024. Both ends are
                // rounded to 3 places first.
                currentObject.Current = Math.Abs((roundNumber(startY) - roundNumber(currentObject.FrontLine.Y1)) * mulFactor);
                float value = (float)currentObject.Current;
                // Y_2_V rounds value in place through its ref parameter. The number stored below
                // is therefore the whole-number current.
                float Val = Y_2_V(ref value);

                // Setting the text runs current_changed, which redraws the line from this whole
                // number and writes the setting again.
                currentObject.dynamicLabel1.Text = (Convert.ToInt32(currentObject.Current)).ToString("F0");

                if (currentObject.tag == "Accurate OV Fault = ")
                {
                    md_Declarations.VFBAOVF[Conversions.ToInteger(this.Name)] = (float)value;
                    md_Conversion.Set_Val("vfbaovf thresh", Conversions.ToInteger(this.Name));
                }
                else if (currentObject.tag == "Accurate OV Hyst = ")
                {
                    value = (int)md_Declarations.VFBAOVF_hys[Conversions.ToInteger(this.Name)];
                    md_Declarations.VFBAOVF_hys[Conversions.ToInteger(this.Name)] = (float)value;
                    md_Conversion.Set_Val("vfbaovf hyst", Conversions.ToInteger(this.Name));
                }
                else if (currentObject.tag == "Accurate OV Warning = ")
                {
                    md_Declarations.VFBAOVW[Conversions.ToInteger(this.Name)] = (float)value;
                    md_Conversion.Set_Val("vfbaovw thresh", Conversions.ToInteger(this.Name));
                }
                else if (currentObject.tag == "Fast OV Fault Fall = ")
                {
                    md_Declarations.VFBFOVF[Conversions.ToInteger(this.Name)] = (float)value;
                    md_Conversion.Set_Val("vfbfovf thresh", Conversions.ToInteger(this.Name));
                }
                else if (currentObject.tag == "Fast OV Fault Rise = ")
                {
                    md_Declarations.VFBFOVR[Conversions.ToInteger(this.Name)] = (float)value;
                    md_Conversion.Set_Val("vfbfovr thresh", Conversions.ToInteger(this.Name));
                }
                else if (currentObject.tag == "UV Fault = ")
                {
                    md_Declarations.VFBUVF[Conversions.ToInteger(this.Name)] = (float)value;
                    md_Conversion.Set_Val("vfbuvf thresh", Conversions.ToInteger(this.Name));
                }
                else if (currentObject.tag == "UV Warning = ")
                {
                    md_Declarations.UVWarn[Conversions.ToInteger(this.Name)] = (float)value;
                    md_Conversion.Set_Val("UV_warn thresh", Conversions.ToInteger(this.Name));
                }
                else if (currentObject.tag == "VOUT = ")
                {
                    md_Declarations.VOUT_Set[Conversions.ToInteger(this.Name)] = (float)value;
                    md_Conversion.Set_Val("VOUT_Set", Conversions.ToInteger(this.Name));
                }
                // Reloads all settings and Bar_Max after each write.
                Get_Values();
            }
            else
            {
                return;
            }

            Update_Mantissa();
        }
        private void Get_Values()
        {
            md_Conversion.Get_Val("VOUT_Set", Conversions.ToInteger(this.Name));
            md_Conversion.Get_Val("vfbaovf thresh", Conversions.ToInteger(this.Name));
            md_Conversion.Get_Val("vfbaovf hyst", Conversions.ToInteger(this.Name));
            md_Conversion.Get_Val("vfbaovw thresh", Conversions.ToInteger(this.Name));
            md_Conversion.Get_Val("vfbuvf thresh", Conversions.ToInteger(this.Name));
            md_Conversion.Get_Val("vfbfovr thresh", Conversions.ToInteger(this.Name));
            md_Conversion.Get_Val("vfbfovf thresh", Conversions.ToInteger(this.Name));
            md_Conversion.Get_Val("VOUTOV Flag", Conversions.ToInteger(this.Name));
            md_Conversion.Get_Val("FOVP Flag", Conversions.ToInteger(this.Name));
            md_Conversion.Get_Val("VOUTUV Flag", Conversions.ToInteger(this.Name));
            md_Conversion.Get_Val("UV_warn thresh", Conversions.ToInteger(this.Name));
            Bar_Max[Conversions.ToInteger(this.Name)] = (float)(2048 * Math.Pow(2, md_Declarations.VOUT_Exponent[Conversions.ToInteger(this.Name)] - 3f));


            int exponentValue = (int)Math.Round(2048 * Math.Pow(2, md_Declarations.VOUT_Exponent[Conversions.ToInteger(this.Name)]));

        }
        private void Update_Mantissa()
        {

        }

        /// <summary>
        /// Preview handler on the root canvas, so releasing anywhere over it ends a drag. Enter in
        /// a box also ends up here.
        /// </summary>
        private void canvas_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Fast_OV_Fault_Rise.Current < VFBRise)
            {
                // TextChanged is detached while the box is reset, so the clamp does not pass
                // through current_changed; the floor is then written to the chip.
                Fast_OV_Fault_Rise.dynamicLabel1.TextChanged -= current_changed;
                Fast_OV_Fault_Rise.Current = VFBRise;
                Fast_OV_Fault_Rise.FrontLine.Y1 = calculateCurrentY(startY, Fast_OV_Fault_Rise.current, mulFactor);
                Fast_OV_Fault_Rise.FrontLine.Y2 = Fast_OV_Fault_Rise.FrontLine.Y1;
                Fast_OV_Fault_Rise.SideLine.Y1 = Fast_OV_Fault_Rise.FrontLine.Y1;
                Fast_OV_Fault_Rise.SideLine.Y2 = Fast_OV_Fault_Rise.FrontLine.Y1 - 25;
                Fast_OV_Fault_Rise.ConnectionLine.Y2 = Fast_OV_Fault_Rise.FrontLine.Y1;
                Fast_OV_Fault_Rise.dynamicLabel1.Text = Convert.ToInt32(Fast_OV_Fault_Rise.Current).ToString();
                Fast_OV_Fault_Rise.dynamicLabel1.TextChanged += current_changed;
                md_Declarations.VFBFOVR[Conversions.ToInteger(this.Name)] = VFBRise;
                md_Conversion.Set_Val("vfbfovr thresh", Conversions.ToInteger(this.Name));
            }
            if (Fast_OV_Fault_Fall.Current < VFBFall)
            {
                Fast_OV_Fault_Fall.dynamicLabel1.TextChanged -= current_changed;
                Fast_OV_Fault_Fall.Current = VFBFall;
                Fast_OV_Fault_Fall.FrontLine.Y1 = calculateCurrentY(startY, Fast_OV_Fault_Fall.current, mulFactor);
                Fast_OV_Fault_Fall.FrontLine.Y2 = Fast_OV_Fault_Fall.FrontLine.Y1;
                Fast_OV_Fault_Fall.SideLine.Y1 = Fast_OV_Fault_Fall.FrontLine.Y1;
                Fast_OV_Fault_Fall.SideLine.Y2 = Fast_OV_Fault_Fall.FrontLine.Y1 - 25;
                Fast_OV_Fault_Fall.ConnectionLine.Y2 = Fast_OV_Fault_Fall.FrontLine.Y1;
                Fast_OV_Fault_Fall.dynamicLabel1.Text = Convert.ToInt32(Fast_OV_Fault_Fall.Current).ToString();
                Fast_OV_Fault_Fall.dynamicLabel1.TextChanged += current_changed;
                md_Declarations.VFBFOVF[Conversions.ToInteger(this.Name)] = VFBFall;
                md_Conversion.Set_Val("vfbfovf thresh", Conversions.ToInteger(this.Name));
            }
            if (md_Declarations.VOUTOV_F[1, Conversions.ToInteger(this.Name)] == 3 && Accurate_OV_Hyst != null)
            {
                // Hysteresis may not sit above the fault level.
                if (Accurate_OV_Hyst.Current > Accurate_OV_Fault.Current)
                {
                    Accurate_OV_Hyst.Current = Accurate_OV_Fault.Current;
                    Accurate_OV_Hyst.FrontLine.Y1 = calculateCurrentY(startY, Accurate_OV_Hyst.current, mulFactor);
                    Accurate_OV_Hyst.FrontLine.Y2 = Accurate_OV_Hyst.FrontLine.Y1;
                    Accurate_OV_Hyst.SideLine.Y1 = Accurate_OV_Hyst.FrontLine.Y1;
                    Accurate_OV_Hyst.SideLine.Y2 = Accurate_OV_Hyst.FrontLine.Y1 - 25;
                    Accurate_OV_Hyst.ConnectionLine.Y2 = Accurate_OV_Hyst.FrontLine.Y1;
                    // The handler is still attached here, so setting the text runs current_changed
                    // for the hysteresis box.
                    Accurate_OV_Hyst.dynamicLabel1.Text = Convert.ToInt32(Accurate_OV_Hyst.Current).ToString();
                }
                // The gap between fault and hysteresis is capped at 63. For example, fault 500
                // with hysteresis 400 is a gap of 100, so hysteresis becomes 437.
                if (Accurate_OV_Fault.Current - Accurate_OV_Hyst.Current > 63)
                {
                    Accurate_OV_Hyst.Current = Accurate_OV_Fault.Current - 63;
                    Accurate_OV_Hyst.FrontLine.Y1 = calculateCurrentY(startY, Accurate_OV_Hyst.current, mulFactor);
                    Accurate_OV_Hyst.FrontLine.Y2 = Accurate_OV_Hyst.FrontLine.Y1;
                    Accurate_OV_Hyst.SideLine.Y1 = Accurate_OV_Hyst.FrontLine.Y1;
                    Accurate_OV_Hyst.SideLine.Y2 = Accurate_OV_Hyst.FrontLine.Y1 - 25;
                    Accurate_OV_Hyst.ConnectionLine.Y2 = Accurate_OV_Hyst.FrontLine.Y1;
                    Accurate_OV_Hyst.dynamicLabel1.Text = Convert.ToInt32(Accurate_OV_Hyst.Current).ToString();
                }
            }
            // Apply sorted list to the grids
            List<CustomLine> sortedObjects = ObjectList.OrderBy(customLine => customLine.FrontLine.Y1).ToList();
            setup(sortedObjects);
            // Moves are ignored until the next press on a line.
            lineObject = null;
        }

        /// <summary>
        /// Rebuilds the label column so that its rows follow the lines' vertical order. Every grid
        /// is emptied first, then the sorted lines are dealt into slots 0..6 from the top.
        /// Accurate_OV_Hyst is not in ObjectList, so it is placed by hand under whichever slot ends
        /// up holding Accurate OV Fault.
        /// </summary>
        private void setup(List<CustomLine> sortedObjects)
        {
            int j = 0;
            for (int i = 0; i < GridList.Length; i++)
            {
                GridList[i].Grid1.Children.Clear();
                GridList[i].Grid2.Children.Clear();
            }
            // OrderBy is a stable sort, so lines at the same Y keep their ObjectList (creation)
            // order.
            foreach (var customLine in sortedObjects)
            {
                GridList[j].Grid1.DataContext = customLine;

                if (customLine.dynamicLabel1 != null)
                {
                    GridList[j].Grid1.Children.Add(customLine.dynamicLabel);
                    GridList[j].Grid1.Children.Add(customLine.dynamicLabel1);
                    GridList[j].Grid1.Children.Add(customLine.dynamicLabel2);
                }
                if (customLine.defaultString1 == "Accurate OV Fault = ")
                {
                    GridList[j].Grid2.Children.Clear();

                    if (md_Declarations.VOUTOV_F[1, Conversions.ToInteger(this.Name)] == 3 && Accurate_OV_Hyst != null)
                    {
                        GridList[j].Grid2.DataContext = Accurate_OV_Hyst;
                        GridList[j].Grid2.Children.Add(Accurate_OV_Hyst.dynamicLabel);
                        GridList[j].Grid2.Children.Add(Accurate_OV_Hyst.dynamicLabel1);
                        GridList[j].Grid2.Children.Add(Accurate_OV_Hyst.dynamicLabel2);
                    }
                }
                UpdateGridHeights(GridList[j].Grid1, GridList[j].Grid2);
                j += 1;
            }
            // Each row pair is 40 px tall: a 30 px row plus a 10 px margin, or 15 + 15 + 10 when a
            // hysteresis row is shown. The pairs sit under the 40 px header, and the StackPanel
            // starts at 50, so the row centres fall at 105, 145, 185 … 345. Connection lines start
            // at those centres. This needs exactly seven entries in sortedObjects, one per
            // GridList slot.
            sortedObjects[0].ConnectionLine.Y1 = SecondGridY;
            sortedObjects[1].ConnectionLine.Y1 = ThirdGridY;
            sortedObjects[2].ConnectionLine.Y1 = FourthGridY;
            sortedObjects[3].ConnectionLine.Y1 = FifthGridY;
            sortedObjects[4].ConnectionLine.Y1 = SixthGridY;
            sortedObjects[5].ConnectionLine.Y1 = SeventhGridY;
            sortedObjects[6].ConnectionLine.Y1 = EightthGridY;
            // The hysteresis line shares the fault's row, so it also shares the fault's connection
            // start point.
            if (md_Declarations.VOUTOV_F[1, Conversions.ToInteger(this.Name)] == 3 && Accurate_OV_Hyst != null)
                Accurate_OV_Hyst.ConnectionLine.Y1 = Accurate_OV_Fault.ConnectionLine.Y1;
        }

        /// <summary>
        /// Returns value units per pixel over the chart's vertical span. For example, 2048 /
        /// (387.81 - 59.14) = 2048 / 328.667 ≈ 6.2312.
        /// </summary>
        private double calculateMulFactor(double startY, double endY, double maxVal)
        {
            return 1 / ((startY - endY) / maxVal);
        }

        /// <summary>
        /// Maps a setting to a chart Y. For example, 1024 on the 2048 range gives 387.81 - 1024 /
        /// 6.2312 = 387.81 - 164.33 = 223.48. Values from 0 to the range land between startY and
        /// endY.
        /// </summary>
        private double calculateCurrentY(double startY, double currentVal, double mulFactor)
        {
            return Math.Abs(startY - currentVal / mulFactor);
        }
        /// <summary>
        /// Rounds to 3 decimals, so 387.8095238 becomes 387.81. This keeps float noise in the line
        /// coordinates out of the computed value.
        /// </summary>
        private double roundNumber(double number)
        {
            return Math.Round(number * 1000) / 1000;
        }
        /// <summary>
        /// A row alone is 30 px. With a second row in grid2, the pair splits into 15 + 15, so each
        /// pair stays 40 px and the row-centre constants still hold.
        /// </summary>
        private void UpdateGridHeights(Grid grid1, Grid grid2)
        {
            int leftChildrenCount = grid2.Children.Count;

            if (leftChildrenCount == 0)
            {
                grid2.Height = 0;
                grid1.Height = 30;
            }
            else
            {
                grid1.Height = 15;
                grid2.Height = 15;
            }
        }

        /// <summary>
        /// Stores the combo index, not the range value.
        /// </summary>
        private void SaveData()
        {
            Declaration.VFB_cmb = comboBox.SelectedIndex;
        }

        private void CloseButton(object sender, RoutedEventArgs e)
        {
            // The control is collapsed, not removed, so the instance and its values stay alive.
            this.Visibility = Visibility.Collapsed;
            var mw = Application.Current.MainWindow;
            (mw as MainWindow).FooterButtonRemove((sender as Button).Name.ToString());
        }
    }
}
