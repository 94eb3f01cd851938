using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Linq.Expressions;
using System.Windows.Media.Media3D;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Controls.Primitives;


namespace ADP1047_Project
{
    public partial class VACSettingsControl : System.Windows.Controls.UserControl
    {
        String Name = "0";
        private Point start;
        private Point end;        
        private Point ObjectStart;
        private Point line1Start;
        private System.Windows.Controls.Canvas arrowCanvas;
        float[] Bar_Max = new float[64];
        private Object lineObject = null;
        private int prevSelectedIndex = 1;     
        public List<CustomLine> ObjectList;
        CustomLine currentObject = null;
        public CustomGrids[] GridList;
        double mulFactor;
        double ClickedLineLength;
        /// <summary>
        /// Canvas Y of 0 V and of the full range, the bottom and top of the bar's front face (388
        /// and 59 in Polygon1). All voltage-to-pixel conversion for the drawn lines uses these two
        /// values.
        /// </summary>
        double startY = 387.80952380952385;
        double endY = 59.14285714285725;

        int isClicked = 1;
        float temp;
        /// <summary>
        /// Y of each label row's connection point, 40 px apart, top row first.
        /// </summary>
        private const int SecondGridY = 105;
        private const int ThirdGridY = 145;
        private const int FourthGridY = 185;
        private const int FifthGridY = 225;
        private const int SixthGridY = 265;
        private const int SeventhGridY = 305;
        private const int EightthGridY = 345;
        private const int GridX = 345;
        CustomLine OV_Faults;
        CustomLine High_Line;
        CustomLine UV_Hyst;
        CustomLine VIN_On;
        CustomLine UV_Warn;
        CustomLine VIN_Off;
        CustomLine Super_High_Line;
        CustomLine Low_Line;
        CustomLine UV_Fault;
        CustomLine Hysteresis;

        /// <summary>
        /// Initializes a new instance of VACSettingsControl class.
        /// </summary>
        public VACSettingsControl()
        {

            InitializeComponent();
            // Fills md_Declarations first. AddItemsToMaxAndMinPeriodComboBox, Bar_Max and every
            // create* method read from it.
            Get_Values();
            AddItemsToMaxAndMinPeriodComboBox();
            
            // Index 1 is the unnamed Canvas that holds Polygon1 and FilledVIN_On, so this depends
            // on the child order in the XAML.
            arrowCanvas = canvas.Children[1] as Canvas;
            ObjectList = new List<CustomLine>(); // creating an empty object list 
            // Seven rows, one per entry of ObjectList. setup fills them by index, so ObjectList
            // must end up holding exactly seven lines.
            GridList = new CustomGrids[7];
            //setting parameters values to MAX range charts

            Bar_Max[Convert.ToInt32(Name)] = (float)(2048 * Math.Pow(2, md_Declarations.VIN_Exponent[Convert.ToInt32(Name)]));
            // Default 1024 V scale. Form_Setup then selects the stored range, and the range
            // handler replaces this factor.
            mulFactor = calculateMulFactor(startY, endY, 1024); // in default setting       
            // Runs before any line exists. ObjectList is already an empty list, so the range
            // handler stores the exponent, but setLines finds nothing to move and skips Low_Line,
            // which is still null.
            Form_Setup();

            // Creation order fixes each line's first row and GridList slot. After the first
            // mouse-up pass or Enter, setup re-sorts the rows by position on the bar.
            createOVFaults();
            createSuperHighLine();
            createHysteresis();
            createHighLine();
            createLowLine();
            createUVHyst();
            createUVFault();
            createVINON();
            createUVWarn();
            createVINOff();
            Get_Values();
            Console.WriteLine(md_Declarations.VINON[Convert.ToInt32(Name)]);
            md_Conversion.Get_Val("vinon thresh", Convert.ToInt32(Name));
        }
        private void Form_Setup()
        {
            // Inverse of the exponent written in comboBox_SelectionChanged: exponent -3 selects
            // index 0 ("256") and -1 selects index 2 ("1024"). Setting the index raises
            // comboBox_SelectionChanged.
            comboBox.SelectedIndex = (int)(md_Declarations.VIN_Exponent[
                Convert.ToInt32(Name)]) + 3;         
        }
        // checks if the values are in between the range
        private void comboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Rescales the bar to the chosen range. A switch to 256 or 512 is refused while any
            // line in ObjectList is above the new maximum. The selection then reverts to
            // prevSelectedIndex, which raises this handler again. 1024 is the largest choice, so
            // it needs no check.
            ComboBox comboBox = sender as ComboBox;
            ComboBoxItem selectedItem = comboBox.SelectedItem as ComboBoxItem;
            bool bypassBreak = false;
            string comboVal = selectedItem.Content.ToString();
            if (ObjectList != null && comboVal == "256")
            {

                foreach (CustomLine obj in ObjectList)
                {
                    if (obj.Current > 256)
                    {
                        MessageBox.Show("One of the threshold settings is higher than the max range you are trying to set");
                        comboBox.SelectedIndex = prevSelectedIndex;
                        bypassBreak = true;
                        break;
                    }
                }
                if (!bypassBreak)
                {
                    mulFactor = calculateMulFactor(startY, endY, 256);
                    prevSelectedIndex = comboBox.SelectedIndex;
                    comboBox.SelectedIndex = 0;
                    setLines();
                }
            }
            else if (ObjectList != null && comboVal == "512")
            {
                foreach (CustomLine obj in ObjectList)
                {
                    if (obj.Current > 512)
                    {
                        MessageBox.Show("One of the threshold settings is higher than the max range you are trying to set");
                        comboBox.SelectedIndex = prevSelectedIndex;
                        bypassBreak = true;
                        break;
                    }
                }
                if (!bypassBreak)
                {
                    mulFactor = calculateMulFactor(startY, endY, 512);
                    prevSelectedIndex = comboBox.SelectedIndex;
                    comboBox.SelectedIndex = 1;
                    setLines();
                }
            }
            else if (ObjectList != null && comboVal == "1024")
            {
                mulFactor = calculateMulFactor(startY, endY, 1024); // in default setting 
                prevSelectedIndex = comboBox.SelectedIndex;
                comboBox.SelectedIndex = 2;
                setLines();
            }
            if (ObjectList != null)
            {
                // Range index 0, 1 or 2 becomes exponent -3, -2 or -1. The thresholds below are
                // written again after the new exponent.
                md_Declarations.VIN_Exponent[Convert.ToInt32(Name)] = (float)(comboBox.SelectedIndex - 3d);
                md_Conversion.Set_Val("VIN_Exponent", Convert.ToInt32(Name));
                md_Conversion.Set_Val("vinovf thresh", Convert.ToInt32(Name));
                md_Conversion.Set_Val("vinon thresh", Convert.ToInt32(Name));
                md_Conversion.Set_Val("vinoff thresh", Convert.ToInt32(Name));
                md_Conversion.Set_Val("vinuvw thresh", Convert.ToInt32(Name));
                md_Conversion.Set_Val("vinuvf thresh", Convert.ToInt32(Name));
                md_Conversion.Set_Val("vinuvf hyst", Convert.ToInt32(Name));
            }
        }
        /// <summary>
        /// Moves every line to the Y of its stored value under the current mulFactor. Hysteresis
        /// and UV_Fault are not in ObjectList, so they are repositioned inside the loop, and
        /// Low_Line after it. Side lines rise 25 px, matching the slant of the bar's right face in
        /// Polygon1.
        /// </summary>
        private void setLines()
        {
            if (ObjectList != null)
            {
                foreach (CustomLine cl in ObjectList)
                {
                    cl.FrontLine.Y1 = calculateCurrentY(startY, cl.current, mulFactor);
                    cl.FrontLine.Y2 = calculateCurrentY(startY, cl.current, mulFactor);

                    cl.SideLine.Y1 = calculateCurrentY(startY, cl.current, mulFactor);
                    cl.SideLine.Y2 = calculateCurrentY(startY, cl.current, mulFactor) - 25;

                    cl.ConnectionLine.Y2 = calculateCurrentY(startY, cl.current, mulFactor);

                    Hysteresis.FrontLine.Y1 = calculateCurrentY(startY, Hysteresis.current, mulFactor);
                    Hysteresis.FrontLine.Y2 = calculateCurrentY(startY, Hysteresis.current, mulFactor);

                    Hysteresis.SideLine.Y1 = calculateCurrentY(startY, Hysteresis.current, mulFactor);
                    Hysteresis.SideLine.Y2 = calculateCurrentY(startY, Hysteresis.current, mulFactor) - 25;

                    Hysteresis.ConnectionLine.Y2 = calculateCurrentY(startY, Hysteresis.current, mulFactor);

                    UV_Fault.FrontLine.Y1 = calculateCurrentY(startY, UV_Fault.current, mulFactor);
                    UV_Fault.FrontLine.Y2 = calculateCurrentY(startY, UV_Fault.current, mulFactor);

                    UV_Fault.SideLine.Y1 = calculateCurrentY(startY, UV_Fault.current, mulFactor);
                    UV_Fault.SideLine.Y2 = calculateCurrentY(startY, UV_Fault.current, mulFactor) - 25;

                    UV_Fault.ConnectionLine.Y2 = calculateCurrentY(startY, UV_Fault.current, mulFactor);
                }
            }

            if (Low_Line != null)
            {
                Low_Line.FrontLine.Y1 = calculateCurrentY(startY, Low_Line.current, mulFactor);
                Low_Line.FrontLine.Y2 = calculateCurrentY(startY, Low_Line.current, mulFactor);

                Low_Line.SideLine.Y1 = calculateCurrentY(startY, Low_Line.current, mulFactor);
                Low_Line.SideLine.Y2 = calculateCurrentY(startY, Low_Line.current, mulFactor) - 25;

                Low_Line.ConnectionLine.Y2 = calculateCurrentY(startY, Low_Line.current, mulFactor);

                // The top edge of the shaded area follows the VIN_On line. The other three points
                // stay at the bar bottom, so the shading covers 0 V up to VIN_On.
                FilledVIN_On.Points[0] = new Point(510, VIN_On.FrontLine.Y1);
                FilledVIN_On.Points[1] = new Point(618, VIN_On.FrontLine.Y1);
                FilledVIN_On.Points[2] = new Point(655, VIN_On.FrontLine.Y1 - 25);
            }
        }
        /// <summary>
        /// Position on a 415-pixel scale with 0 V at y 479 and Bar_Max as full scale. This is
        /// separate from calculateCurrentY, which places the drawn lines. Example: with Bar_Max
        /// 1024, 512 V gives 207.5, which Math.Round takes to the even 208, so the result is 479 -
        /// 208 = 271.
        /// </summary>
        public float V_2_Y(ref float val)
        {
            float temp = 0;
            temp = (float)(479 - Math.Round((val / Bar_Max[Convert.ToInt32(Name)] * 415f)));
            return temp;
        }
        /// <summary>
        /// Inverse of V_2_Y. val is passed by ref and is rounded to a whole number in place, so a
        /// caller that ignores the return value still gets its argument rounded. The drag and
        /// mouse-up code use only that rounding, to round a line's value before building its peak
        /// text. Example: with Bar_Max 1024, y 271 gives (479 - 271) / 415 * 1024 ≈ 513.2.
        /// </summary>
        public float Y_2_V(ref float val)
        {
            float temp = 0;
            val = (float)Math.Round(val, 0);
            temp = (479f - val) / 415f * Bar_Max[Convert.ToInt32(Name)];
            return temp;
        }
        private void createOVFaults()
        {
            // Create Line1
            OV_Faults = new CustomLine(Brushes.Red);
            OV_Faults.tag = "OV Faults = ";
            OV_Faults.defaultString1 = "OV Faults = ";
            OV_Faults.defaultString2 = "V rms [";
            OV_Faults.defaultString3 = "V pk]";

            float val = md_Declarations.VINOVF[Convert.ToInt32(Name)];
            float y = V_2_Y(ref val);
            OV_Faults.current = val;
            // The value times 1.414 (about √2) is the text placed between "V rms [" and "V pk]".
            // For example, 230 gives 325.
            OV_Faults.rms = ((int)(val * 1.414)).ToString();
            OV_Faults.CustomFrontLine(510, calculateCurrentY(startY, OV_Faults.current, mulFactor),
                618, calculateCurrentY(startY, OV_Faults.current, mulFactor));
            OV_Faults.CustomSideLine(618, calculateCurrentY(startY, OV_Faults.current, mulFactor),
                655, (calculateCurrentY(startY, OV_Faults.current, mulFactor) - 25));
            OV_Faults.CustomConnectionLine(345, SecondGridY, 510, calculateCurrentY(startY, OV_Faults.current, mulFactor));
            OV_Faults.CustomTextBlock();
            OV_Faults.CustomTextBox();
            OV_Faults.CustomTextBlock2();
            OV_Faults.dynamicLabel1.Text = OV_Faults.Current.ToString();
            OV_Faults.dynamicLabel1.TextChanged += current_changed;
            OV_Faults.dynamicLabel1.KeyDown += set_current;
            OV_Faults.dynamicLabel1.PreviewTextInput += NumericText;

            OV_Faults.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            OV_Faults.FrontLine.MouseEnter += line_MouseEnter;
            OV_Faults.FrontLine.MouseLeave += line_MouseLeave;
            canvas.Children.Add(OV_Faults.FrontLine);
            canvas.Children.Add(OV_Faults.SideLine);
            canvas.Children.Add(OV_Faults.ConnectionLine);
            SecondGrid1.DataContext = OV_Faults;
            Grid.SetColumn(OV_Faults.dynamicLabel, 0);
            Grid.SetColumn(OV_Faults.dynamicLabel1, 1);
            Grid.SetColumn(OV_Faults.dynamicLabel2, 2);
            SecondGrid1.Children.Add(OV_Faults.dynamicLabel);
            SecondGrid1.Children.Add(OV_Faults.dynamicLabel1);
            SecondGrid1.Children.Add(OV_Faults.dynamicLabel2);
            ObjectList.Add(OV_Faults);
            GridList[0] = new CustomGrids(SecondGrid1, SecondGrid2);
            UpdateGridHeights(SecondGrid1, SecondGrid2);
        }
        private void Keyboard_click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            Image keyboardImage = button.Template.FindName("KeyboardImage", button) as Image;
            if(keyboardImage != null)
            {
                if (isClicked == 1)
                {
                    keyboardImage.Source = new BitmapImage(new Uri("Images/btn_arrow.png", UriKind.Relative));
                }
                else
                {
                    keyboardImage.Source = new BitmapImage(new Uri("Images/btn_Keyboard.png", UriKind.Relative));
                }
            }
            // Flips isClicked between 1 and 0. The image above is chosen from the value before the
            // flip.
            isClicked ^= 1;
        }
        private void createHighLine()
        {
            // Create Line1
            High_Line = new CustomLine(Brushes.Green);
            High_Line.tag = "High Line = ";
            High_Line.defaultString1 = "High Line = ";
            High_Line.defaultString2 = " V rms [";
            High_Line.defaultString3 = " V pk]";

            float val = md_Declarations.HILine[Convert.ToInt32(Name)];
            float y = V_2_Y(ref val);
            High_Line.current = (int)val;
            High_Line.rms = ((int)(val * 1.414)).ToString();
            High_Line.CustomFrontLine(510, calculateCurrentY(startY, High_Line.current, mulFactor),
                618, calculateCurrentY(startY, High_Line.current, mulFactor));
            High_Line.CustomSideLine(618, calculateCurrentY(startY, High_Line.current, mulFactor),
                655, (calculateCurrentY(startY, High_Line.current, mulFactor) - 25));
            High_Line.CustomConnectionLine(345, FourthGridY, 510, calculateCurrentY(startY, High_Line.current, mulFactor));
            High_Line.CustomTextBlock();
            High_Line.CustomTextBox();
            High_Line.CustomTextBlock2();
            High_Line.dynamicLabel1.Text = High_Line.Current.ToString();
            High_Line.dynamicLabel1.TextChanged += current_changed;
            High_Line.dynamicLabel1.KeyDown += set_current;
            High_Line.dynamicLabel1.PreviewTextInput += NumericText;

            High_Line.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            High_Line.FrontLine.MouseEnter += line_MouseEnter;
            High_Line.FrontLine.MouseLeave += line_MouseLeave;
            canvas.Children.Add(High_Line.FrontLine);
            canvas.Children.Add(High_Line.SideLine);
            canvas.Children.Add(High_Line.ConnectionLine);
            FourthGrid1.DataContext = High_Line;
            Grid.SetColumn(High_Line.dynamicLabel, 0);
            Grid.SetColumn(High_Line.dynamicLabel1, 1);
            Grid.SetColumn(High_Line.dynamicLabel2, 2);
            FourthGrid1.Children.Add(High_Line.dynamicLabel);
            FourthGrid1.Children.Add(High_Line.dynamicLabel1);
            FourthGrid1.Children.Add(High_Line.dynamicLabel2);
            ObjectList.Add(High_Line);

            GridList[2] = new CustomGrids(FourthGrid1, FourthGrid2);
        }
        private void createLowLine()
        {
            // Low_Line, like Hysteresis and UV_Fault, is never added to ObjectList. It is the
            // second row under High_Line, shares that row's connection Y and has no GridList slot
            // of its own.
            Low_Line = new CustomLine(Brushes.Green);
            Low_Line.tag = "Low Line = ";
            Low_Line.defaultString1 = "Low Line = ";
            Low_Line.defaultString2 = " V rms [";
            Low_Line.defaultString3 = " V pk]";

            Low_Line.current = md_Declarations.LOLine[Convert.ToInt32(Name)];

            float val = md_Declarations.LOLine[Convert.ToInt32(Name)];
            float y = V_2_Y(ref val);
            Low_Line.current = (int)val;
            Low_Line.rms = ((int)(val * 1.414)).ToString();
            Low_Line.CustomFrontLine(510, calculateCurrentY(startY, Low_Line.current, mulFactor),
                618, calculateCurrentY(startY, Low_Line.current, mulFactor));
            Low_Line.CustomSideLine(618, calculateCurrentY(startY, Low_Line.current, mulFactor),
                655, (calculateCurrentY(startY, Low_Line.current, mulFactor) - 25));
            Low_Line.CustomConnectionLine(345, FourthGridY, 510, calculateCurrentY(startY, Low_Line.current, mulFactor));
            Low_Line.CustomTextBlock();
            Low_Line.CustomTextBlock2();
            Low_Line.CustomTextBox();
            Low_Line.dynamicLabel1.Text = Low_Line.Current.ToString();
            Low_Line.dynamicLabel1.TextChanged += current_changed;
            Low_Line.dynamicLabel1.KeyDown += set_current;
            Low_Line.dynamicLabel1.PreviewTextInput += NumericText;

            Low_Line.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            Low_Line.FrontLine.MouseEnter += line_MouseEnter;
            Low_Line.FrontLine.MouseLeave += line_MouseLeave;
            canvas.Children.Add(Low_Line.FrontLine);
            canvas.Children.Add(Low_Line.SideLine);
            canvas.Children.Add(Low_Line.ConnectionLine);
            Grid.SetColumn(Low_Line.dynamicLabel, 0);
            Grid.SetColumn(Low_Line.dynamicLabel1, 1);
            Grid.SetColumn(Low_Line.dynamicLabel2, 2);
            FourthGrid2.Children.Add(Low_Line.dynamicLabel);
            FourthGrid2.Children.Add(Low_Line.dynamicLabel1);
            FourthGrid2.Children.Add(Low_Line.dynamicLabel2);
            FourthGrid2.DataContext = Low_Line;

            UpdateGridHeights(FourthGrid1, FourthGrid2);
        }
        private void MaxPeriodComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The stored setting is the list index, not the milliseconds. The frequency is 1000 /
            // period in ms, so 20.00 gives 50.00 Hz. Index 0 holds 0, and double division then
            // gives Infinity rather than throwing. If Max falls below Min, Max is raised to Min,
            // which raises this handler again and stores the corrected index.
            md_Declarations.VINMaxP[Convert.ToInt32(Name)] = MaxPeriodComboBox.SelectedIndex;
            md_Conversion.Set_Val("Vin Max Period", Convert.ToInt32(Name));
            double selectedPeriod = Convert.ToDouble(MaxPeriodComboBox.SelectedItem);

            double frequency = 1000 / selectedPeriod;

            MaxFreq_TB.Text = frequency.ToString("0.00");

            if (MaxPeriodComboBox.SelectedIndex < MinPeriodComboBox.SelectedIndex)
            {
                MaxPeriodComboBox.SelectedIndex = MinPeriodComboBox.SelectedIndex;
            }
        }
        private void MinPeriodComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Mirror of the Max handler. If Min rises above Max, Min is lowered to Max, and the
            // re-raised handler stores the corrected index.
            md_Declarations.VINMinP[Convert.ToInt32(Name)] = MinPeriodComboBox.SelectedIndex;
            md_Conversion.Set_Val("Vin Min Period", Convert.ToInt32(Name));

            double selectedPeriod = Convert.ToDouble(MinPeriodComboBox.SelectedItem);
            double frequency = 1000 / selectedPeriod;

            MinFreq_TB.Text = frequency.ToString("0.00");

            if (MinPeriodComboBox.SelectedIndex > MaxPeriodComboBox.SelectedIndex)
            {
                MinPeriodComboBox.SelectedIndex = MaxPeriodComboBox.SelectedIndex;
            }
        }
        private void cmb_Page_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            md_Declarations.AC_Loss[Convert.ToInt32(Name)] = cmb_Page.SelectedIndex;
            md_Conversion.Set_Val("AC Loss", Convert.ToInt32(Name));
        }
        private void createUVHyst()
        {
            // Create Line1
            UV_Hyst = new CustomLine(Brushes.Red);
            UV_Hyst.tag = "UV Hyst = ";
            UV_Hyst.defaultString1 = "UV Hyst = ";
            UV_Hyst.defaultString2 = " V rms [";
            UV_Hyst.defaultString3 = " V pk]";

            float val = md_Declarations.VINUVF_hyst[Convert.ToInt32(Name)];
            float y = V_2_Y(ref val);
            UV_Hyst.current = val;
            UV_Hyst.rms = ((int)(val * 1.414)).ToString();
            UV_Hyst.CustomFrontLine(510, calculateCurrentY(startY, UV_Hyst.current, mulFactor),
                618, calculateCurrentY(startY, UV_Hyst.current, mulFactor));
            UV_Hyst.CustomSideLine(618, calculateCurrentY(startY, UV_Hyst.current, mulFactor),
                655, (calculateCurrentY(startY, UV_Hyst.current, mulFactor) - 25));
            UV_Hyst.CustomConnectionLine(345, SixthGridY, 510, calculateCurrentY(startY, UV_Hyst.current, mulFactor));
            UV_Hyst.CustomTextBlock();
            UV_Hyst.CustomTextBox();
            UV_Hyst.CustomTextBlock2();
            UV_Hyst.dynamicLabel1.Text = UV_Hyst.Current.ToString();
            UV_Hyst.dynamicLabel1.TextChanged += current_changed;
            UV_Hyst.dynamicLabel1.KeyDown += set_current;
            UV_Hyst.dynamicLabel1.PreviewTextInput += NumericText;

            UV_Hyst.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            UV_Hyst.FrontLine.MouseEnter += line_MouseEnter;
            UV_Hyst.FrontLine.MouseLeave += line_MouseLeave;
            canvas.Children.Add(UV_Hyst.FrontLine);
            canvas.Children.Add(UV_Hyst.SideLine);
            canvas.Children.Add(UV_Hyst.ConnectionLine);
            SixthGrid1.DataContext = UV_Hyst;
            Grid.SetColumn(UV_Hyst.dynamicLabel, 0);
            Grid.SetColumn(UV_Hyst.dynamicLabel1, 1);
            Grid.SetColumn(UV_Hyst.dynamicLabel2, 2);
            SixthGrid1.Children.Add(UV_Hyst.dynamicLabel);
            SixthGrid1.Children.Add(UV_Hyst.dynamicLabel1);
            SixthGrid1.Children.Add(UV_Hyst.dynamicLabel2);
            ObjectList.Add(UV_Hyst);
            GridList[4] = new CustomGrids(SixthGrid1, SixthGrid2);
        }
        /// <summary>
        /// Second row under UV_Hyst. It is not in ObjectList and has no GridList slot.
        /// </summary>
        private void createUVFault()
        {
            // Create Line1
            UV_Fault = new CustomLine(Brushes.Red);
            UV_Fault.tag = "UV Fault = ";
            UV_Fault.defaultString1 = "UV Fault = ";
            UV_Fault.defaultString2 = " V rms [";
            UV_Fault.defaultString3 = " V pk]";

            float val = md_Declarations.VINUVF[Convert.ToInt32(Name)];
            float y = V_2_Y(ref val);
            UV_Fault.current = val;
            UV_Fault.rms = ((int)(val * 1.414)).ToString();
            UV_Fault.CustomFrontLine(510, calculateCurrentY(startY, UV_Fault.current, mulFactor),
                618, calculateCurrentY(startY, UV_Fault.current, mulFactor));
            UV_Fault.CustomSideLine(618, calculateCurrentY(startY, UV_Fault.current, mulFactor),
                655, (calculateCurrentY(startY, UV_Fault.current, mulFactor) - 25));
            UV_Fault.CustomConnectionLine(345, SixthGridY, 510, calculateCurrentY(startY, UV_Fault.current, mulFactor));
            UV_Fault.CustomTextBlock();
            UV_Fault.CustomTextBlock2();
            UV_Fault.CustomTextBox();
            UV_Fault.dynamicLabel1.Text = UV_Fault.Current.ToString();
            UV_Fault.dynamicLabel1.TextChanged += current_changed;
            UV_Fault.dynamicLabel1.KeyDown += set_current;
            UV_Fault.dynamicLabel1.PreviewTextInput += NumericText;

            UV_Fault.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            UV_Fault.FrontLine.MouseEnter += line_MouseEnter;
            UV_Fault.FrontLine.MouseLeave += line_MouseLeave;
            canvas.Children.Add(UV_Fault.FrontLine);
            canvas.Children.Add(UV_Fault.SideLine);
            canvas.Children.Add(UV_Fault.ConnectionLine);
            SixthGrid2.DataContext = UV_Fault;
            Grid.SetColumn(UV_Fault.dynamicLabel, 0);
            Grid.SetColumn(UV_Fault.dynamicLabel1, 1);
            Grid.SetColumn(UV_Fault.dynamicLabel2, 2);
            SixthGrid2.Children.Add(UV_Fault.dynamicLabel);
            SixthGrid2.Children.Add(UV_Fault.dynamicLabel1);
            SixthGrid2.Children.Add(UV_Fault.dynamicLabel2);

            UpdateGridHeights(SixthGrid1, SixthGrid2);
        }
        private void createVINON()
        {
            // Create Line1
            VIN_On = new CustomLine(Brushes.Gray);
            VIN_On.tag = "VIN_On = ";
            VIN_On.defaultString1 = "VIN_On = ";
            VIN_On.defaultString2 = " V rms [";
            VIN_On.defaultString3 = " V pk]";

            float val = md_Declarations.VINON[Convert.ToInt32(Name)];
            float y = V_2_Y(ref val);
            VIN_On.current = val;
            VIN_On.rms = ((int)(val * 1.414)).ToString();
            double calY = calculateCurrentY(startY, VIN_On.current, mulFactor);
            VIN_On.CustomFrontLine(510, calY, 618, calY);
            VIN_On.CustomSideLine(618, calY, 655, (calY - 25));
            VIN_On.CustomConnectionLine(345, FifthGridY, 510, calY);
            VIN_On.CustomTextBlock();
            VIN_On.CustomTextBox();
            VIN_On.CustomTextBlock2();
            VIN_On.dynamicLabel1.Text = VIN_On.Current.ToString();
            VIN_On.dynamicLabel1.TextChanged += current_changed;
            VIN_On.dynamicLabel1.KeyDown += set_current;
            VIN_On.dynamicLabel1.PreviewTextInput += NumericText;

            // The shaded area starts at the VIN_On line and reaches down to the bar bottom.
            FilledVIN_On.Points[0] = new Point(510, calY);
            FilledVIN_On.Points[1] = new Point(618, calY);
            FilledVIN_On.Points[2] = new Point(655, (calY - 25));

            VIN_On.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            VIN_On.FrontLine.MouseEnter += line_MouseEnter;
            VIN_On.FrontLine.MouseLeave += line_MouseLeave;
            canvas.Children.Add(VIN_On.FrontLine);
            canvas.Children.Add(VIN_On.SideLine);
            canvas.Children.Add(VIN_On.ConnectionLine);
            FifthGrid1.DataContext = VIN_On;
            Grid.SetColumn(VIN_On.dynamicLabel, 0);
            Grid.SetColumn(VIN_On.dynamicLabel1, 1);
            Grid.SetColumn(VIN_On.dynamicLabel2, 2);
            FifthGrid1.Children.Add(VIN_On.dynamicLabel);
            FifthGrid1.Children.Add(VIN_On.dynamicLabel1);
            FifthGrid1.Children.Add(VIN_On.dynamicLabel2);
            ObjectList.Add(VIN_On);
            GridList[3] = new CustomGrids(FifthGrid1, FifthGrid2);

            UpdateGridHeights(FifthGrid1, FifthGrid2);
        }
        private void createUVWarn()
        {
            // Create Line1
            UV_Warn = new CustomLine(Brushes.Blue);
            UV_Warn.tag = "UV Warn = ";
            UV_Warn.defaultString1 = "UV Warn = ";
            UV_Warn.defaultString2 = " V rms [";
            UV_Warn.defaultString3 = " V pk]";

            float val = md_Declarations.VINUVW[Convert.ToInt32(Name)];
            float y = V_2_Y(ref val);
            UV_Warn.current = val;
            UV_Warn.rms = ((int)(val * 1.414)).ToString();
            UV_Warn.CustomFrontLine(510, calculateCurrentY(startY, UV_Warn.current, mulFactor),
                618, calculateCurrentY(startY, UV_Warn.current, mulFactor));
            UV_Warn.CustomSideLine(618, calculateCurrentY(startY, UV_Warn.current, mulFactor),
                655, (calculateCurrentY(startY, UV_Warn.current, mulFactor) - 25));
            UV_Warn.CustomConnectionLine(345, SeventhGridY, 510, calculateCurrentY(startY, UV_Warn.current, mulFactor));
            UV_Warn.CustomTextBlock();
            UV_Warn.CustomTextBox();
            UV_Warn.CustomTextBlock2();
            UV_Warn.dynamicLabel1.Text = UV_Warn.Current.ToString();
            UV_Warn.dynamicLabel1.TextChanged += current_changed;
            UV_Warn.dynamicLabel1.KeyDown += set_current;
            UV_Warn.dynamicLabel1.PreviewTextInput += NumericText;

            UV_Warn.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            UV_Warn.FrontLine.MouseEnter += line_MouseEnter;
            UV_Warn.FrontLine.MouseLeave += line_MouseLeave;
            canvas.Children.Add(UV_Warn.FrontLine);
            canvas.Children.Add(UV_Warn.SideLine);
            canvas.Children.Add(UV_Warn.ConnectionLine);
            SeventhGrid1.DataContext = UV_Warn;
            Grid.SetColumn(UV_Warn.dynamicLabel, 0);
            Grid.SetColumn(UV_Warn.dynamicLabel1, 1);
            Grid.SetColumn(UV_Warn.dynamicLabel2, 2);
            SeventhGrid1.Children.Add(UV_Warn.dynamicLabel);
            SeventhGrid1.Children.Add(UV_Warn.dynamicLabel1);
            SeventhGrid1.Children.Add(UV_Warn.dynamicLabel2);

            ObjectList.Add(UV_Warn);
            GridList[5] = new CustomGrids(SeventhGrid1, SeventhGrid2);

            UpdateGridHeights(SeventhGrid1, SeventhGrid2);
        }
        private void createVINOff()
        {
            // Create Line1
            VIN_Off = new CustomLine(Brushes.Red);
            VIN_Off.tag = "VIN Off = ";
            VIN_Off.defaultString1 = "VIN Off = ";
            VIN_Off.defaultString2 = " V rms [";
            VIN_Off.defaultString3 = " V pk]";


            VIN_Off.current = md_Declarations.VINOFF[Convert.ToInt32(Name)];

            float val = md_Declarations.VINOFF[Convert.ToInt32(Name)];
            float y = V_2_Y(ref val);
            VIN_Off.current = val;
            VIN_Off.rms = ((int)(val * 1.414)).ToString();
            VIN_Off.CustomFrontLine(510, calculateCurrentY(startY, VIN_Off.current, mulFactor),
                618, calculateCurrentY(startY, VIN_Off.current, mulFactor));
            VIN_Off.CustomSideLine(618, calculateCurrentY(startY, VIN_Off.current, mulFactor),
                655, (calculateCurrentY(startY, VIN_Off.current, mulFactor) - 25));
            VIN_Off.CustomConnectionLine(345, EightthGridY, 510, calculateCurrentY(startY, VIN_Off.current, mulFactor));
            VIN_Off.CustomTextBlock();
            VIN_Off.CustomTextBox();
            VIN_Off.CustomTextBlock2();
            VIN_Off.dynamicLabel1.Text = VIN_Off.Current.ToString();
            VIN_Off.dynamicLabel1.TextChanged += current_changed;
            VIN_Off.dynamicLabel1.KeyDown += set_current;
            VIN_Off.dynamicLabel1.PreviewTextInput += NumericText;

            VIN_Off.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            VIN_Off.FrontLine.MouseEnter += line_MouseEnter;
            VIN_Off.FrontLine.MouseLeave += line_MouseLeave;
            canvas.Children.Add(VIN_Off.FrontLine);
            canvas.Children.Add(VIN_Off.SideLine);
            canvas.Children.Add(VIN_Off.ConnectionLine);
            EightthGrid1.DataContext = VIN_Off;
            Grid.SetColumn(VIN_Off.dynamicLabel, 0);
            Grid.SetColumn(VIN_Off.dynamicLabel1, 1);
            Grid.SetColumn(VIN_Off.dynamicLabel2, 2);
            EightthGrid1.Children.Add(VIN_Off.dynamicLabel);
            EightthGrid1.Children.Add(VIN_Off.dynamicLabel1);
            EightthGrid1.Children.Add(VIN_Off.dynamicLabel2);
            ObjectList.Add(VIN_Off);
            GridList[6] = new CustomGrids(EightthGrid1, EightthGrid2);

            UpdateGridHeights(EightthGrid1, EightthGrid2);
        }
        private void NumericText(object sender, TextCompositionEventArgs e)
        {
            // Rejects any typed text that contains a non-digit, so the boxes take only whole,
            // non-negative numbers. Text set from code, such as the three-decimal value written
            // during a drag, is not filtered.
            var regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }
        private void set_current(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter runs the mouse-up rule pass. That handler reads neither argument, so it can be
            // passed nulls.
            if (e.Key == Key.Return)
            {
                canvas_PreviewMouseLeftButtonUp(null, null);
            }
        }
        private void current_changed(object sender, TextChangedEventArgs e)
        {
            // Applies a typed value. Empty text counts as 0. A value from 0 up to the selected
            // range moves the line and is stored. Anything else is refused, and the box reverts to
            // its own line's value, which raises this handler again. Text that is not a number
            // (pasted words) is left in the box and not applied.
            var s = sender as TextBox;
            if (s != null)
            {
                var tbox = sender as TextBox;
                double val = 0;

                if (tbox.Text != "")
                {
                    tbox.FontSize = 12;
                    if (!double.TryParse(tbox.Text, out val))
                    {
                        return;
                    }
                }
                ComboBoxItem selectedItem = comboBox.SelectedItem as ComboBoxItem;
                double comboboxvalue = Convert.ToDouble(selectedItem.Content);
                // The box's Tag is its CustomLine, which the alert branch also reads to restore
                // the box.
                CustomLine AssociatedObject = tbox.Tag as CustomLine;
                if (AssociatedObject != null && val >= 0 && val <= comboboxvalue)
                {
                    currentObject = AssociatedObject;
                    currentObject.Current = val;
                    currentObject.RMS = ((int)(currentObject.current * 1.414)).ToString();
                    currentObject.CustomFrontLine(510, calculateCurrentY(startY, currentObject.current, mulFactor),
                        618, calculateCurrentY(startY, currentObject.current, mulFactor));
                    currentObject.CustomSideLine(618, calculateCurrentY(startY, currentObject.current, mulFactor),
                        655, (calculateCurrentY(startY, currentObject.current, mulFactor) - 25));
                    // Keeps the row end (Y1) and moves only the bar end.
                    currentObject.CustomConnectionLine(345, currentObject.ConnectionLine.Y1,
                        510, calculateCurrentY(startY, currentObject.current, mulFactor));
                    // The shaded area follows a typed VIN_On value.
                    if (currentObject.defaultString1 == "VIN_On = ")
                    {
                        FilledVIN_On.Points[0] = new Point(510, currentObject.FrontLine.Y1);
                        FilledVIN_On.Points[1] = new Point(618, currentObject.FrontLine.Y1);
                        FilledVIN_On.Points[2] = new Point(655, (currentObject.FrontLine.Y1 - 25));
                    }

                    // Update corresponding array element
                    if (currentObject.tag == "High Line = ")
                    {
                        md_Declarations.HILine[Convert.ToInt32(Name)] = (float)val;
                        md_Conversion.Set_Val("HIline thresh", Convert.ToInt32(Name));
                    }
                    else if (currentObject.tag == "Low Line = ")
                    {
                        md_Declarations.LOLine[Convert.ToInt32(Name)] = (float)val;
                        md_Conversion.Set_Val("LOline thresh", Convert.ToInt32(Name));

                    }
                    else if (currentObject.tag == "OV Faults = ")
                    {
                        md_Declarations.VINOVF[Convert.ToInt32(Name)] = (float)val;
                        md_Conversion.Set_Val("vinovf thresh", Convert.ToInt32(Name));
                    }
                    else if (currentObject.tag == "Super High Line = ")
                    {
                        md_Declarations.SHILine[Convert.ToInt32(Name)] = (float)val;
                        // Same cap as in the drag handler: no more than what
                        // md_Conversion.SHL_Line returns for 2047.
                        if (md_Declarations.SHILine[Convert.ToInt32(Name)] > md_Conversion.SHL_Line(2047, Convert.ToInt32(Name), "G"))
                        {
                            md_Declarations.SHILine[Convert.ToInt32(Name)] = md_Conversion.SHL_Line(2047, Convert.ToInt32(Name), "G");
                        }
                        md_Conversion.Set_Val("SHIline thresh", Convert.ToInt32(Name));
                    }
                    else if (currentObject.tag == "UV Fault = ")
                    {
                        md_Declarations.VINUVF[Convert.ToInt32(Name)] = (float)val;
                        md_Conversion.Set_Val("vinuvf thresh", Convert.ToInt32(Name));
                    }
                    else if (currentObject.tag == "UV Hyst = ")
                    {
                        md_Declarations.VINUVF_hyst[Convert.ToInt32(Name)] = (float)val;
                        md_Conversion.Set_Val("vinuvf hyst", Convert.ToInt32(Name));
                    }
                    else if (currentObject.tag == "Hysteresis = ")
                    {
                        md_Declarations.SLOLine[Convert.ToInt32(Name)] = (float)val;
                        md_Conversion.Set_Val("SLOline thresh", Convert.ToInt32(Name));
                    }
                    else if (currentObject.tag == "UV Warn = ")
                    {
                        md_Declarations.VINUVW[Convert.ToInt32(Name)] = (float)val;
                        md_Conversion.Set_Val("vinuvw thresh", Convert.ToInt32(Name));
                    }
                    else if (currentObject.tag == "VIN Off = ")
                    {
                        md_Declarations.VINOFF[Convert.ToInt32(Name)] = (float)val;
                        md_Conversion.Set_Val("vinoff thresh", Convert.ToInt32(Name));
                    }
                    else if (currentObject.tag == "VIN_On = ")
                    {
                        md_Declarations.VINON[Convert.ToInt32(Name)] = (float)val;
                        md_Conversion.Set_Val("vinon thresh", Convert.ToInt32(Name));
                    }
                }
                else
                {
                    MessageBox.Show("Input value is higher than the max range", "Alert", MessageBoxButton.OK, MessageBoxImage.Information);
                    tbox.Text = AssociatedObject.Current.ToString();
                }
            }

        }
        private void createSuperHighLine()
        {
            // Create Line1
            Super_High_Line = new CustomLine(Brushes.Green);
            Super_High_Line.tag = "Super High Line = ";
            Super_High_Line.defaultString1 = "Super High Line = ";
            Super_High_Line.defaultString2 = " V rms [";
            Super_High_Line.defaultString3 = " V pk]";

            float val = md_Declarations.SHILine[Convert.ToInt32(Name)];
            float y = V_2_Y(ref val);
            Super_High_Line.current = (int)val;
            Super_High_Line.rms = ((int)(val * 1.414)).ToString();
            Super_High_Line.CustomFrontLine(510, calculateCurrentY(startY, Super_High_Line.current, mulFactor),
                618, calculateCurrentY(startY, Super_High_Line.current, mulFactor));
            Super_High_Line.CustomSideLine(618, calculateCurrentY(startY, Super_High_Line.current, mulFactor),
                655, (calculateCurrentY(startY, Super_High_Line.current, mulFactor) - 25));
            Super_High_Line.CustomConnectionLine(345, ThirdGridY, 510, calculateCurrentY(startY, Super_High_Line.current, mulFactor));
            Super_High_Line.CustomTextBlock();
            Super_High_Line.CustomTextBox();
            Super_High_Line.CustomTextBlock2();
            Super_High_Line.dynamicLabel1.Text = Super_High_Line.Current.ToString();
            Super_High_Line.dynamicLabel1.TextChanged += current_changed;
            Super_High_Line.dynamicLabel1.KeyDown += set_current;
            Super_High_Line.dynamicLabel1.PreviewTextInput += NumericText;

            Super_High_Line.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            Super_High_Line.FrontLine.MouseEnter += line_MouseEnter;
            Super_High_Line.FrontLine.MouseLeave += line_MouseLeave;
            canvas.Children.Add(Super_High_Line.FrontLine);
            canvas.Children.Add(Super_High_Line.SideLine);
            canvas.Children.Add(Super_High_Line.ConnectionLine);
            ThirdGrid1.DataContext = Super_High_Line;
            Grid.SetColumn(Super_High_Line.dynamicLabel, 0);
            Grid.SetColumn(Super_High_Line.dynamicLabel1, 1);
            Grid.SetColumn(Super_High_Line.dynamicLabel2, 2);
            ThirdGrid1.Children.Add(Super_High_Line.dynamicLabel);
            ThirdGrid1.Children.Add(Super_High_Line.dynamicLabel1);
            ThirdGrid1.Children.Add(Super_High_Line.dynamicLabel2);
            ObjectList.Add(Super_High_Line);
            GridList[1] = new CustomGrids(ThirdGrid1, ThirdGrid2);
        }
        /// <summary>
        /// Second row under Super_High_Line. It is not in ObjectList and has no GridList slot.
        /// </summary>
        private void createHysteresis()
        {
            // Create Line1
            Hysteresis = new CustomLine(Brushes.Green);
            Hysteresis.tag = "Hysteresis = ";
            Hysteresis.defaultString1 = "Hysteresis = ";
            Hysteresis.defaultString2 = " V rms [";
            Hysteresis.defaultString3 = " V pk]";

            float val = md_Declarations.SLOLine[Convert.ToInt32(Name)];
            float y = V_2_Y(ref val);
            Hysteresis.current = (int)val;
            Hysteresis.rms = ((int)(val * 1.414)).ToString();
            Hysteresis.CustomFrontLine(510, calculateCurrentY(startY, Hysteresis.current, mulFactor),
                618, calculateCurrentY(startY, Hysteresis.current, mulFactor));
            Hysteresis.CustomSideLine(618, calculateCurrentY(startY, Hysteresis.current, mulFactor),
                655, (calculateCurrentY(startY, Hysteresis.current, mulFactor) - 25));
            Hysteresis.CustomConnectionLine(345, ThirdGridY, 510, calculateCurrentY(startY, Hysteresis.current, mulFactor));
            Hysteresis.CustomTextBlock();
            Hysteresis.CustomTextBox();
            Hysteresis.CustomTextBlock2();
            Hysteresis.dynamicLabel1.Text = Hysteresis.Current.ToString();
            Hysteresis.dynamicLabel1.TextChanged += current_changed;
            Hysteresis.dynamicLabel1.KeyDown += set_current;
            Hysteresis.dynamicLabel1.PreviewTextInput += NumericText;

            Hysteresis.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            Hysteresis.FrontLine.MouseEnter += line_MouseEnter;
            Hysteresis.FrontLine.MouseLeave += line_MouseLeave;
            canvas.Children.Add(Hysteresis.FrontLine);
            canvas.Children.Add(Hysteresis.SideLine);
            canvas.Children.Add(Hysteresis.ConnectionLine);
            ThirdGrid2.DataContext = Hysteresis;
            Grid.SetColumn(Hysteresis.dynamicLabel, 0);
            Grid.SetColumn(Hysteresis.dynamicLabel1, 1);
            Grid.SetColumn(Hysteresis.dynamicLabel2, 2);
            ThirdGrid2.Children.Add(Hysteresis.dynamicLabel);
            ThirdGrid2.Children.Add(Hysteresis.dynamicLabel1);
            ThirdGrid2.Children.Add(Hysteresis.dynamicLabel2);
            UpdateGridHeights(ThirdGrid1, ThirdGrid2);
        }
        private void Get_Values()
        {

            md_Conversion.Get_Val("VIN_Exponent", Convert.ToInt32(Name));
            md_Conversion.Get_Val("AC Loss", Convert.ToInt32(Name));
            md_Conversion.Get_Val("vinovf thresh", Convert.ToInt32(Name));
            md_Conversion.Get_Val("vinuvf thresh", Convert.ToInt32(Name));
            md_Conversion.Get_Val("vinuvf hyst", Convert.ToInt32(Name));
            md_Conversion.Get_Val("vinuvw thresh", Convert.ToInt32(Name));
            md_Conversion.Get_Val("vinon thresh", Convert.ToInt32(Name));
            md_Conversion.Get_Val("vinoff thresh", Convert.ToInt32(Name));
            md_Conversion.Get_Val("HILine thresh", Convert.ToInt32(Name));
            md_Conversion.Get_Val("LOLine thresh", Convert.ToInt32(Name));
            md_Conversion.Get_Val("SHILine thresh", Convert.ToInt32(Name));
            md_Conversion.Get_Val("SLOLine thresh", Convert.ToInt32(Name));
            md_Conversion.Get_Val("Vin Max Period", Convert.ToInt32(Name));
            md_Conversion.Get_Val("Vin Min Period", Convert.ToInt32(Name));
            md_Conversion.Get_Val("VINOV Flag", Convert.ToInt32(Name));
            md_Conversion.Get_Val("VINUV Flag", Convert.ToInt32(Name));
            int VIN_Max = (int)Math.Round(2048 * Math.Pow(2, md_Declarations.VIN_Exponent[Convert.ToInt32(Name)]));
        }
        private void line_MouseEnter(object sender, MouseEventArgs e)
        {
            // The arrows go on aCanvas, which has hit testing off, so they never take the pointer
            // and raise MouseLeave on the line beneath. Both are centred on the line; one points
            // up from Y1 and the other down from Y2.
            Line line = sender as Line;

            Path arrow1 = new Path
            {
                Data = Geometry.Parse("M0,-1 L0,-20 L8,-12 M0,-20 L-8,-12"),  // Arrowhead geometry
                StrokeThickness = 2,
                Stroke = Brushes.Black,
                Opacity = 0.7
            };
            Path arrow = arrow1 as Path;
            Canvas.SetLeft(arrow, line.X1 + (line.X2 - line.X1) / 2);
            Canvas.SetTop(arrow, line.Y1);
            aCanvas.Children.Add(arrow);
            Path arrow2 = new Path
            {
                Data = Geometry.Parse("M0,1 L0,20 L-8,12 M0,20 L8,12"),  // Arrowhead geometry
                StrokeThickness = 2,
                Stroke = Brushes.Black,
                Opacity = 0.7
            };
            Path arrowhead = arrow2 as Path;
            Canvas.SetLeft(arrowhead, line.X1 + (line.X2 - line.X1) / 2);
            Canvas.SetTop(arrowhead, line.Y2);
            aCanvas.Children.Add(arrowhead);
        }
        private void line_MouseLeave(object sender, MouseEventArgs e)
        {
            // Removes every arrow. aCanvas holds nothing else.
            aCanvas.Children.Clear();
        }
        private void line_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Records what a drag needs: the CustomLine in the front line's Tag, and the pointer
            // position in this control's coordinates, the same coordinates canvas_PreviewMouseMove
            // uses. currentObject keeps its previous value if the Tag is not a CustomLine.
            Line line = sender as Line;
            if (line != null)
            {
                // Determine which line is clicked
                CustomLine clickedObject = line.Tag as CustomLine;
                if (clickedObject != null)
                {
                    currentObject = clickedObject;
                }
            }

            Line l = sender as Line;
            ClickedLineLength = l.X1 - l.X2;

            lineObject = l;

            ObjectStart.X = l.X1;
            ObjectStart.Y = l.Y1;


            start.X = e.GetPosition(this).X;
            start.Y = e.GetPosition(this).Y;
        }
        private void canvas_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // lineObject is set only by a mouse-down on a front line and cleared by
            // canvas_PreviewMouseLeftButtonUp, so plain hovering does nothing.
            if (lineObject == null)
            {
                return;
            }
            end.X = e.GetPosition(this).X;
            end.Y = e.GetPosition(this).Y;

            //ensure that if the user releases the mouse outside the canvas then the PreviewMouseLeftButtonUp event still fires
            if (end.Y < 0) end.Y = 0;
            if (end.Y > canvas.ActualHeight) end.Y = canvas.ActualHeight;

            ComboBoxItem selectedItem = comboBox.SelectedItem as ComboBoxItem;
            double comboboxvalue = Convert.ToDouble(selectedItem.Content);
            // start.Y + diff equals end.Y, so the line follows the pointer's position, not an
            // offset from the point where it was grabbed.
            double diff = end.Y - start.Y;


            // A move is applied only while the pointer is within the bar (59 to 388 px) and while
            // Hysteresis ≤ Super_High_Line and UV_Hyst ≥ UV_Fault. Otherwise it is ignored.
            if (lineObject is Line && currentObject != null && (start.Y + diff) <= 388 &&
                (start.Y + diff) >= 59 && Hysteresis.Current <= Super_High_Line.Current && UV_Hyst.Current >= UV_Fault.Current)
            {
                Line newLine1 = lineObject as Line;

                double oldY = currentObject.FrontLine.Y1;
                currentObject.FrontLine.Y1 = start.Y + diff;
                double newY = currentObject.FrontLine.Y1;

                currentObject.FrontLine.Y2 = start.Y + diff;
                currentObject.SideLine.Y1 = currentObject.FrontLine.Y2;
                currentObject.SideLine.Y2 = currentObject.FrontLine.Y2 - 25;
                currentObject.ConnectionLine.Y2 = currentObject.FrontLine.Y1;

                float val_Line;
                float valline;
                if (Hysteresis.FrontLine.Y1 <= 388)
                {
                    if (currentObject.defaultString1 == "Super High Line = ")
                    {
                        // Dragging Super_High_Line moves Hysteresis by the same pixel step, which
                        // keeps the gap between them.
                        Hysteresis.FrontLine.Y1 += (newY - oldY);
                        Hysteresis.FrontLine.Y2 = Hysteresis.FrontLine.Y1;
                        Hysteresis.SideLine.Y1 = Hysteresis.FrontLine.Y2;
                        Hysteresis.SideLine.Y2 = Hysteresis.FrontLine.Y2 - 25;
                        Hysteresis.ConnectionLine.Y2 = Hysteresis.FrontLine.Y1;
                        Hysteresis.Current = (int)Math.Abs((roundNumber(startY) - roundNumber(Hysteresis.FrontLine.Y1)) * mulFactor);
                        // The handler is detached while the text is set, so current_changed does
                        // not run for Hysteresis and store it a second time through the
                        // typed-value path.
                        Hysteresis.dynamicLabel1.TextChanged -= current_changed;
                        Hysteresis.dynamicLabel1.Text = Hysteresis.Current.ToString();
                        float temp1;
                        temp1 = (float)Hysteresis.Current;
                        float temp2 = Y_2_V(ref temp1);
                        Hysteresis.rms = (roundNumber(temp1 * 1.4141)).ToString();
                        Hysteresis.dynamicLabel1.TextChanged += current_changed;
                    }

                }
                if (UV_Hyst.FrontLine.Y1 >= 59)
                {
                    if (currentObject.defaultString1 == "UV Fault = ")
                    {
                        // Dragging UV_Fault moves UV_Hyst by the same pixel step, as above for
                        // Super_High_Line and Hysteresis.
                        UV_Hyst.FrontLine.Y1 += (newY - oldY);
                        UV_Hyst.FrontLine.Y2 = UV_Hyst.FrontLine.Y1;
                        UV_Hyst.SideLine.Y1 = UV_Hyst.FrontLine.Y2;
                        UV_Hyst.SideLine.Y2 = UV_Hyst.FrontLine.Y2 - 25;
                        UV_Hyst.ConnectionLine.Y2 = UV_Hyst.FrontLine.Y1;
                        UV_Hyst.Current = (int)Math.Abs((roundNumber(startY) - roundNumber(UV_Hyst.FrontLine.Y1)) * mulFactor);
                        UV_Hyst.dynamicLabel1.TextChanged -= current_changed;
                        UV_Hyst.dynamicLabel1.Text = UV_Hyst.Current.ToString();
                        float temp1;
                        temp1 = (float)UV_Hyst.Current;
                        float temp2 = Y_2_V(ref temp1);
                        UV_Hyst.rms = (roundNumber(temp1 * 1.4141)).ToString();
                        UV_Hyst.dynamicLabel1.TextChanged += current_changed;
                    }

                }
                if (currentObject.defaultString1 == "VIN_On = ")
                {
                    FilledVIN_On.Points[0] = new Point(510, currentObject.FrontLine.Y1);
                    FilledVIN_On.Points[1] = new Point(618, currentObject.FrontLine.Y1);
                    FilledVIN_On.Points[2] = new Point(655, (currentObject.FrontLine.Y1 - 25));
                }
                // Value read back from the pixel position. At the 1024 range, a line at y 223
                // gives (387 - 223) * 3.116 ≈ 510.96, stored as 510. One pixel is about 3.1 V at
                // this range and 0.78 V at 256.
                currentObject.Current = (int)Math.Abs((roundNumber(startY) - roundNumber(currentObject.FrontLine.Y1)) * mulFactor);
                val_Line = (float)currentObject.Current;
                valline = Y_2_V(ref val_Line);
                currentObject.rms = (val_Line * 1.4141).ToString();
                // Written with three decimals. This raises current_changed, which parses the text
                // back and stores the value again.
                currentObject.dynamicLabel1.Text = (currentObject.Current).ToString("F3");
                // Tags must equal the strings set in the create* methods character for character,
                // including the underscore in "VIN_On = " and the space in "VIN Off = ".
                if (currentObject.tag == "High Line = ")
                {
                    md_Declarations.HILine[Convert.ToInt32(Name)] = (float)val_Line;
                    md_Conversion.Set_Val("HIline thresh", Convert.ToInt32(Name));
                }
                else if (currentObject.tag == "Low Line = ")
                {
                    md_Declarations.LOLine[Convert.ToInt32(Name)] = (float)val_Line;
                    md_Conversion.Set_Val("LOline thresh", Convert.ToInt32(Name));
                }
                else if (currentObject.tag == "OV Faults = ")
                {
                    md_Declarations.VINOVF[Convert.ToInt32(Name)] = (float)val_Line;
                    md_Conversion.Set_Val("vinovf thresh", Convert.ToInt32(Name));
                }
                else if (currentObject.tag == "Super High Line = ")
                {
                    md_Declarations.SHILine[Convert.ToInt32(Name)] = (float)val_Line;
                    // The stored Super High Line value is capped at whatever
                    // md_Conversion.SHL_Line returns for 2047.
                    if (val_Line > md_Conversion.SHL_Line(2047, Convert.ToInt32(Name), "G"))
                    {
                        md_Declarations.SHILine[Convert.ToInt32(Name)] = md_Conversion.SHL_Line(2047, Convert.ToInt32(Name), "G");
                    }
                    md_Conversion.Set_Val("SHIline thresh", Convert.ToInt32(Name));
                }
                else if (currentObject.tag == "UV Fault = ")
                {
                    md_Declarations.VINUVF[Convert.ToInt32(Name)] = (float)val_Line;
                    md_Conversion.Set_Val("vinuvf thresh", Convert.ToInt32(Name));
                }
                else if (currentObject.tag == "Hysteresis = ")
                {
                    md_Declarations.SLOLine[Convert.ToInt32(Name)] = (float)val_Line;
                    md_Conversion.Set_Val("SLOline thresh", Convert.ToInt32(Name));
                }
                else if (currentObject.tag == "UV Hyst = ")
                {
                    md_Declarations.VINUVF_hyst[Convert.ToInt32(Name)] = (float)val_Line;
                    md_Conversion.Set_Val("vinuvf hyst", Convert.ToInt32(Name));
                }
                else if (currentObject.tag == "UV Warn = ")
                {
                    md_Declarations.VINUVW[Convert.ToInt32(Name)] = (float)val_Line;
                    md_Conversion.Set_Val("vinuvw thresh", Convert.ToInt32(Name));
                }
                else if (currentObject.tag == "VIN Off = ")
                {
                    md_Declarations.VINOFF[Convert.ToInt32(Name)] = (float)val_Line;
                    md_Conversion.Set_Val("vinoff thresh", Convert.ToInt32(Name));
                }
                else if (currentObject.tag == "VIN_On = ")
                {
                    md_Declarations.VINON[Convert.ToInt32(Name)] = (float)val_Line;
                    md_Conversion.Set_Val("vinon thresh", Convert.ToInt32(Name));
                }
            }
            else
            {
                return; // No line object selected
            }
        }
        private void canvas_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Puts the lines back in their allowed order after a drag or an Enter, in this
            // sequence: Hysteresis no more than 38 below Super_High_Line; UV_Hyst at least
            // UV_Fault; Super_High_Line at most 308 (stored and written), with Hysteresis moved
            // down by the same amount; Hysteresis no higher than Super_High_Line. SLOLine is then
            // stored and the label rows are rebuilt. Example: 300 and 250 become 300 and 262.
            ComboBoxItem selectedItem = comboBox.SelectedItem as ComboBoxItem;
            List<CustomLine> sortedObjects;
            if (Super_High_Line.Current - Hysteresis.Current > 38)
            {
                Hysteresis.Current = (Super_High_Line.Current - 38);

                Hysteresis.FrontLine.Y1 = (double)calculateCurrentY
                    (startY, Hysteresis.current, mulFactor);
                Hysteresis.FrontLine.Y2 = Hysteresis.FrontLine.Y1;
                Hysteresis.SideLine.Y1 = Hysteresis.FrontLine.Y1;
                Hysteresis.SideLine.Y2 = Hysteresis.FrontLine.Y1 - 25;
                Hysteresis.ConnectionLine.Y2 = Hysteresis.FrontLine.Y1;
                Hysteresis.dynamicLabel1.TextChanged -= current_changed;
                Hysteresis.dynamicLabel1.Text = Hysteresis.Current.ToString();
                float temp1;
                temp1 = (float)Hysteresis.Current;
                float temp2 = Y_2_V(ref temp1);
                Hysteresis.rms = (roundNumber(temp1 * 1.4141)).ToString();
                Hysteresis.dynamicLabel1.TextChanged += current_changed;
            }
            if (UV_Fault.Current > UV_Hyst.Current)
            {

                UV_Hyst.Current = UV_Fault.Current;
                UV_Hyst.FrontLine.Y1 = (double)calculateCurrentY
                    (startY, UV_Hyst.current, mulFactor);
                UV_Hyst.FrontLine.Y2 = UV_Hyst.FrontLine.Y1;
                UV_Hyst.SideLine.Y1 = UV_Hyst.FrontLine.Y1;
                UV_Hyst.SideLine.Y2 = UV_Hyst.FrontLine.Y1 - 25;
                UV_Hyst.ConnectionLine.Y2 = UV_Hyst.FrontLine.Y1;
                UV_Hyst.dynamicLabel1.TextChanged -= current_changed;
                UV_Hyst.dynamicLabel1.Text = UV_Hyst.Current.ToString();
                float temp1;
                temp1 = (float)UV_Hyst.Current;
                float temp2 = Y_2_V(ref temp1);
                UV_Hyst.rms = (roundNumber(temp1 * 1.4141)).ToString();
                UV_Hyst.dynamicLabel1.TextChanged += current_changed;
                // temp1 was rounded to whole volts by Y_2_V, so the stored hysteresis is always a
                // whole number.
                md_Declarations.VINUVF_hyst[Convert.ToInt32(Name)] = temp1;
                md_Conversion.Set_Val("vinuvf hyst", Convert.ToInt32(Name));
            }
            if(Super_High_Line.Current > 308)
            {
                // Limit the Super High Line threshold to 308
                double diff = Super_High_Line.Current - Hysteresis.Current;
                Super_High_Line.Current = 308;
                Hysteresis.Current = Super_High_Line.Current - diff;
                Hysteresis.FrontLine.Y1 = (double)calculateCurrentY
                    (startY, Hysteresis.current, mulFactor);
                Hysteresis.FrontLine.Y2 = Hysteresis.FrontLine.Y1;
                Hysteresis.SideLine.Y1 = Hysteresis.FrontLine.Y1;
                Hysteresis.SideLine.Y2 = Hysteresis.FrontLine.Y1 - 25;
                Hysteresis.ConnectionLine.Y2 = Hysteresis.FrontLine.Y1;
                Hysteresis.dynamicLabel1.TextChanged -= current_changed;
                Hysteresis.dynamicLabel1.Text = Hysteresis.Current.ToString();
                float temp1;
                temp1 = (float)Hysteresis.Current;
                float temp2 = Y_2_V(ref temp1);
                Hysteresis.rms = (roundNumber(temp1 * 1.4141)).ToString();
                Hysteresis.dynamicLabel1.TextChanged += current_changed;

                Super_High_Line.FrontLine.Y1 = (double)calculateCurrentY
                    (startY, Super_High_Line.current, mulFactor);
                Super_High_Line.FrontLine.Y2 = Super_High_Line.FrontLine.Y1;
                Super_High_Line.SideLine.Y1 = Super_High_Line.FrontLine.Y1;
                Super_High_Line.SideLine.Y2 = Super_High_Line.FrontLine.Y1 - 25;
                Super_High_Line.ConnectionLine.Y2 = Super_High_Line.FrontLine.Y1;
                Super_High_Line.dynamicLabel1.TextChanged -= current_changed;
                Super_High_Line.dynamicLabel1.Text = Super_High_Line.Current.ToString();
                temp1 = (float)Super_High_Line.Current;
                temp2 = Y_2_V(ref temp1);
                Super_High_Line.rms = (roundNumber(temp1 * 1.4141)).ToString();
                Super_High_Line.dynamicLabel1.TextChanged += current_changed;
                // The clamped threshold is stored and written, with the same cap as a typed value,
                // before SLOLine below is written against it.
                md_Declarations.SHILine[Convert.ToInt32(Name)] = Math.Min((float)Super_High_Line.Current, md_Conversion.SHL_Line(2047, Convert.ToInt32(Name), "G"));
                md_Conversion.Set_Val("SHIline thresh", Convert.ToInt32(Name));
            }
            if (Hysteresis.Current > Super_High_Line.Current)
            {
                Hysteresis.Current = (Super_High_Line.Current);

                Hysteresis.FrontLine.Y1 = (double)calculateCurrentY
                    (startY, Hysteresis.current, mulFactor);
                Hysteresis.FrontLine.Y2 = Hysteresis.FrontLine.Y1;
                Hysteresis.SideLine.Y1 = Hysteresis.FrontLine.Y1;
                Hysteresis.SideLine.Y2 = Hysteresis.FrontLine.Y1 - 25;
                Hysteresis.ConnectionLine.Y2 = Hysteresis.FrontLine.Y1;
                Hysteresis.dynamicLabel1.TextChanged -= current_changed;
                Hysteresis.dynamicLabel1.Text = Hysteresis.Current.ToString();
                float temp1;
                temp1 = (float)Hysteresis.Current;
                float temp2 = Y_2_V(ref temp1);
                Hysteresis.rms = (roundNumber(temp1 * 1.4141)).ToString();
                Hysteresis.dynamicLabel1.TextChanged += current_changed;
            }
            // Stored on every call, whether or not Hysteresis was changed above.
            md_Declarations.SLOLine[Convert.ToInt32(Name)] = (float)Hysteresis.current;
            md_Conversion.Set_Val("SLOline thresh", Convert.ToInt32(Name));
            // Ascending Y1 puts the highest voltage first, so the label rows list the lines top to
            // bottom in bar order.
            sortedObjects = ObjectList.OrderBy(customLine => customLine.FrontLine.Y1).ToList();
            setup(sortedObjects);
            // Ends the drag. canvas_PreviewMouseMove ignores movement until the next mouse-down on
            // a line.
            lineObject = null;
        }
        /// <summary>
        /// Rebuilds the seven label rows from the sorted lines. Grid1 of row i gets line i, and
        /// each of the three paired lines goes into Grid2 of its partner's row. sortedObjects must
        /// hold exactly seven lines, because indexes 0 to 6 are written below.
        /// </summary>
        private void setup(List<CustomLine> sortedObjects)
        {
            
            int i = 0;
            for (i = 0; i < GridList.Length; i++)
            {
                // Every label is removed first. A WPF element can have only one parent, so adding
                // it to a new row while it is still in its old one throws.
                GridList[i].Grid1.Children.Clear();
                GridList[i].Grid2.Children.Clear();
            }
            i = 0;
            foreach (CustomLine l in sortedObjects)
            {
                GridList[i].Grid1.DataContext = l;
                if (l.dynamicLabel1 != null)
                {
                    GridList[i].Grid1.Children.Add(l.dynamicLabel);
                    GridList[i].Grid1.Children.Add(l.dynamicLabel1);
                    GridList[i].Grid1.Children.Add(l.dynamicLabel2);
                }
                if (l.defaultString1 == "High Line = ")
                {
                    GridList[i].Grid2.Children.Clear();
                    GridList[i].Grid2.DataContext = Low_Line;
                    GridList[i].Grid2.Children.Add(Low_Line.dynamicLabel);
                    GridList[i].Grid2.Children.Add(Low_Line.dynamicLabel1);
                    GridList[i].Grid2.Children.Add(Low_Line.dynamicLabel2);
                }
                else if (l.defaultString1 == "Super High Line = ")
                {
                    GridList[i].Grid2.Children.Clear();
                    GridList[i].Grid2.DataContext = Hysteresis;
                    GridList[i].Grid2.Children.Add(Hysteresis.dynamicLabel);
                    GridList[i].Grid2.Children.Add(Hysteresis.dynamicLabel1);
                    GridList[i].Grid2.Children.Add(Hysteresis.dynamicLabel2);
                }
                else if (l.defaultString1 == "UV Hyst = ")
                {
                    GridList[i].Grid2.Children.Clear();
                    GridList[i].Grid2.DataContext = UV_Fault;
                    GridList[i].Grid2.Children.Add(UV_Fault.dynamicLabel);
                    GridList[i].Grid2.Children.Add(UV_Fault.dynamicLabel1);
                    GridList[i].Grid2.Children.Add(UV_Fault.dynamicLabel2);
                }
                UpdateGridHeights(GridList[i].Grid1, GridList[i].Grid2);
                i++;
            }
            // Row connection points are fixed at y 105, 145 and so on to 345, 40 px apart,
            // assigned top to bottom.
            sortedObjects[0].ConnectionLine.Y1 = SecondGridY;
            sortedObjects[1].ConnectionLine.Y1 = ThirdGridY;
            sortedObjects[2].ConnectionLine.Y1 = FourthGridY;
            sortedObjects[3].ConnectionLine.Y1 = FifthGridY;
            sortedObjects[4].ConnectionLine.Y1 = SixthGridY;
            sortedObjects[5].ConnectionLine.Y1 = SeventhGridY;
            sortedObjects[6].ConnectionLine.Y1 = EightthGridY;

            // These three lines are not in sortedObjects, so their connection ends follow their
            // partner's row.
            Low_Line.ConnectionLine.Y1 = High_Line.ConnectionLine.Y1;
            Hysteresis.ConnectionLine.Y1 = Super_High_Line.ConnectionLine.Y1;
            UV_Fault.ConnectionLine.Y1 = UV_Hyst.ConnectionLine.Y1;
        }
        /// <summary>
        /// Volts per pixel for the bar. The bar spans startY - endY ≈ 328.67 px, so a 1024 V range
        /// gives about 3.116 V per pixel, 512 V about 1.558 and 256 V about 0.779. Dividing a
        /// voltage by this factor gives its height in pixels above startY.
        /// </summary>
        private double calculateMulFactor(double startY, double endY, double maxVal)
        {
            return (1 / ((startY - endY) / maxVal));
        }
        /// <summary>
        /// Maps a voltage to a canvas Y, with 0 V at startY and the full range at endY, truncated
        /// to a whole pixel. Example at the 1024 V range: 512 / 3.116 ≈ 164.3, and 387.81 - 164.3 ≈
        /// 223.5, which gives 223.
        /// </summary>
        private int calculateCurrentY(double startY, double currentVal, double mulFactor)
        {
            return (int)Math.Abs(startY - (currentVal / mulFactor));
        }
        /// <summary>
        /// Integer division after the cast: Ceiling(387.8095 * 1000) is 387810, and 387810 / 1000
        /// is 387. For positive input this drops the fraction, except that a value within 0.001
        /// below the next whole number rounds up to it.
        /// </summary>
        private int roundNumber(double number)
        {
            int temp = (int)Math.Ceiling(number * 1000) / 1000;
            return temp;
        }
        /// <summary>
        /// Gives one 30 px row when Grid2 is empty, otherwise two 15 px rows, so a paired line
        /// shares its partner's slot.
        /// </summary>
        private void UpdateGridHeights(Grid grid1, Grid grid2)
        {
            int childCount = grid2.Children.Count;

            if (childCount == 0)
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
        private void ToggleSidePanel_Click(object sender, RoutedEventArgs e)
        {
            SidePanel.Visibility = SidePanel.Visibility == Visibility.Visible ?
                Visibility.Collapsed : Visibility.Visible;
        }
        private void AddItemsToMaxAndMinPeriodComboBox()
        {
            // Both lists get the same ascending entries, so comparing their indexes compares
            // periods.
            double[] timeList = new double[] { 0, 0.16, 0.33, 0.49, 0.66, 0.82, 0.98, 1.15, 1.31, 1.47, 1.64, 1.8, 1.97, 2.13, 2.29, 2.46, 2.62, 2.78, 2.95, 3.11, 3.28, 3.44, 3.6, 3.77, 3.93, 4.1, 4.26, 4.42, 4.59, 4.75, 4.92, 5.08, 5.24, 5.41, 5.57, 5.73, 5.9, 6.06, 6.23, 6.39, 6.55, 6.72, 6.88, 7.05, 7.21, 7.37, 7.54, 7.7, 7.86, 8.03, 8.19, 8.36, 8.52, 8.68, 8.85, 9.01, 9.18, 9.34, 9.5, 9.67, 9.83, 9.99, 10.16, 10.32, 10.49, 10.65, 10.81, 10.98, 11.14, 11.3, 11.47, 11.63, 11.8, 11.96, 12.12, 12.29, 12.45, 12.62, 12.78, 12.94, 13.11, 13.27, 13.43, 13.6, 13.76, 13.93, 14.09, 14.25, 14.42, 14.58, 14.75, 14.91, 15.07, 15.24, 15.4, 15.56, 15.73, 15.89, 16.06, 16.22, 16.38, 16.55, 16.71, 16.88, 17.04, 17.2, 17.37, 17.53, 17.69, 17.86, 18.02, 18.19, 18.35, 18.51, 18.68, 18.84, 19.00, 19.17, 19.33, 19.5, 19.66, 19.82, 19.99, 20.15, 20.32, 20.48, 20.64, 20.81, 20.97, 21.14, 21.3, 21.46, 21.63, 21.79, 21.95, 22.12, 22.28, 22.45, 22.61, 22.77, 22.94, 23.1, 23.26, 23.43, 23.59, 23.76, 23.92, 24.08, 24.25, 24.41, 24.58, 24.74, 24.9, 25.07, 25.23, 25.4, 25.56, 25.72, 25.89, 26.05, 26.21, 26.38, 26.54, 26.71, 26.87, 27.03, 27.2, 27.36, 27.53, 27.69, 27.85, 28.02, 28.18, 28.34, 28.51, 28.67, 28.84, 29.00, 29.16, 29.33, 29.49, 29.66, 29.82, 29.98, 30.15, 30.31, 30.47, 30.64, 30.8, 30.97, 31.13, 31.29, 31.46, 31.62, 31.78, 31.95, 32.11, 32.28, 32.44, 32.6, 32.77, 32.93, 33.1, 33.26, 33.42, 33.59, 33.75, 33.91, 34.08, 34.24, 34.41, 34.57, 34.73, 34.9, 35.06, 35.23, 35.39, 35.55, 35.72, 35.88, 36.04, 36.21, 36.37, 36.54, 36.7, 36.86, 37.03, 37.19, 37.36, 37.52, 37.68, 37.85, 38.01, 38.17, 38.34, 38.50, 38.67, 38.83, 38.99, 39.16, 39.32, 39.49, 39.65, 39.81, 39.98, 40.14, 40.30, 40.47, 40.63, 40.80, 40.96, 41.12, 41.29, 41.45, 41.62, 41.78 };
            

            foreach (double microsecond in timeList)
            {
                MaxPeriodComboBox.Items.Add(microsecond.ToString("0.00"));
                MinPeriodComboBox.Items.Add(microsecond.ToString("0.00"));
            }
            // Setting the index raises the selection handler, which stores it back and fills the
            // frequency box. Max is set first, so the Min handler clamps against it.
            MaxPeriodComboBox.SelectedIndex = Convert.ToInt32(md_Declarations.VINMaxP[Convert.ToInt32(Name)]);
            double selectedPeriod = Convert.ToDouble(MaxPeriodComboBox.SelectedItem);
            double frequency = 1000 / selectedPeriod;
            MaxFreq_TB.Text = frequency.ToString("0.00");

            MinPeriodComboBox.SelectedIndex = Convert.ToInt32(md_Declarations.VINMinP[Convert.ToInt32(Name)]);
            double selectedMinPeriod = Convert.ToDouble(MinPeriodComboBox.SelectedItem);
            double minFreq = 1000 / selectedMinPeriod;
            MinFreq_TB.Text = minFreq.ToString("0.00");

            // Index 0 is Disabled and 1 is Enabled, in XAML order. Setting it raises
            // cmb_Page_SelectionChanged, which writes it back.
            cmb_Page.SelectedIndex = md_Declarations.AC_Loss[Convert.ToInt32(Name)];
        }
        private void SaveData()
        {
            // Holds the range index (0 to 2), not the voltage.
            Declaration.VAC_cmb = comboBox.SelectedIndex;
            md_Declarations.AC_Loss[Convert.ToInt32(Name)] = cmb_Page.SelectedIndex;
            md_Declarations.VINMaxP[Convert.ToInt32(Name)] = MaxPeriodComboBox.SelectedIndex;
            md_Declarations.VINMinP[Convert.ToInt32(Name)] = MinPeriodComboBox.SelectedIndex;
        }
        private void CloseButton(object sender, RoutedEventArgs e)
        {
            // Stores the range and period indexes before the panel is hidden, then passes this
            // button's name to MainWindow.FooterButtonRemove.
            SaveData();
            Visibility = Visibility.Collapsed;
            Window mainWindow = (Window)Application.Current.MainWindow;
            (mainWindow as MainWindow).FooterButtonRemove(((Button)sender).Name.ToString());
        }
    }
}
