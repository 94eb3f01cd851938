using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Media;

namespace ADP1047_Project
{
    public partial class TemperatureSettingsControl : UserControl
    {
        /// <summary>
        /// Row heights where each connection line begins. setup writes the same 175 and 285
        /// directly, so change both together.
        /// </summary>
        private const int SecondGridY = 175;
        private const int ThirdGridY = 285;
        /// <summary>
        /// Right edge of the label panel (20 + 318), where connection lines start.
        /// </summary>
        private const int GridX = 338;

        private Canvas arrowCanvas;
        private Point start;
        private Point end;
        private Point ObjectStart;
        private object lineObject = null;

        private Point line1Start;

        private double mulFactor;
        private double ClickedLineLength;

        private List<CustomLine> Objects = new List<CustomLine>();

        private CustomLine OT_Warn;
        private CustomLine OT_Fault;

        private CustomLine currentObject = null;

        /// <summary>
        /// These are the pixel ends of the gray scale, zero at the bottom and the maximum at the
        /// top. They must match the polygons in the XAML and the drag bounds.
        /// </summary>
        private double startY = 391.80952380952385;
        private double endY = 61.142857142857224;

        /// <summary>
        /// Alternates between 1 and 0 to pick the next keyboard button image.
        /// </summary>
        private int isClicked = 1;

        /// <summary>
        /// Parsed with Convert.ToInt32 as the index into the md_Declarations arrays and the
        /// md_Conversion calls.
        /// </summary>
        private string Name = "0";
        public TemperatureSettingsControl()
        {
            InitializeComponent();
            // Index 1 is the unnamed Canvas holding the gray scale polygons. Index 0 is the label
            // StackPanel.
            arrowCanvas = this.canvas.Children[1] as Canvas;

            // mulFactor is millivolts per pixel. The span rounds up to 330.667 px, and 781.25 /
            // 330.667 is about 2.363.
            mulFactor = calculateMulFactor(startY, endY, 781.25);

            // Both limit lines are placed from mulFactor and the md_Declarations values, and
            // SortLine needs both lines to exist, so this order matters.
            Get_Values();

            createOTWarnLimit();
            createOTFaultLimit();

            SortLine();
        }

        private void Keyboard_click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            var image = button.Template.FindName("KeyboardImage", button) as Image;

            if(image != null && isClicked == 1)
            {
                image.Source = new BitmapImage(new Uri("Images/btn_arrow.png", UriKind.Relative));
            }
            else
            {
                image.Source = new BitmapImage(new Uri("Images/btn_Keyboard.png", UriKind.Relative));
            }
            isClicked ^= 1;
        }

        private void createOTWarnLimit()
        {

            // create the dynamic line and add it to the canvas
            OT_Warn = new CustomLine(Brushes.Blue);
            OT_Warn.tag = "temp_OTWarn";
            OT_Warn.defaultString1 = "OT Warn Limit = ";
            OT_Warn.defaultString2 = " mV";
            OT_Warn.defaultString3 = "";
            // The stored limit is an integer step count of 3.125 mV each, so 250 steps reach the
            // 781.25 mV top of the scale.
            OT_Warn.current = md_Declarations.OT_WARN[Convert.ToInt32(Name)] * 3.125;
            OT_Warn.rms = "";
            // The front line spans the scale from x 535 to 643. The side line then rises 25 px to
            // x 680, and the connection line joins the label row to the scale.
            OT_Warn.CustomFrontLine(535, calculateCurrentY(startY, OT_Warn.current, mulFactor), 643, calculateCurrentY(startY, OT_Warn.current, mulFactor));
            OT_Warn.CustomSideLine(643, calculateCurrentY(startY, OT_Warn.current, mulFactor), 680, calculateCurrentY(startY, OT_Warn.current, mulFactor) - 25);
            OT_Warn.CustomConnectionLine(GridX, SecondGridY, 535, calculateCurrentY(startY, OT_Warn.current, mulFactor));
            OT_Warn.CustomTextBlock();
            OT_Warn.CustomTextBox();
            OT_Warn.CustomTextBlock2();

            OT_Warn.dynamicLabel1.Text = $"{OT_Warn.Current}";

            OT_Warn.dynamicLabel1.TextChanged += current_changed;

            OT_Warn.dynamicLabel1.KeyDown += set_current;
            OT_Warn.dynamicLabel1.PreviewTextInput += NumericText;

            // dragging the line
            OT_Warn.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            OT_Warn.FrontLine.MouseEnter += line_MouseEnter;
            OT_Warn.FrontLine.MouseLeave += line_MouseLeave;

            this.canvas.Children.Add(OT_Warn.FrontLine);
            this.canvas.Children.Add(OT_Warn.SideLine);
            this.canvas.Children.Add(OT_Warn.ConnectionLine);

            SecondGrid.DataContext = OT_Warn;

            Grid.SetColumn(OT_Warn.dynamicLabel, 0);
            Grid.SetColumn(OT_Warn.dynamicLabel1, 1);
            Grid.SetColumn(OT_Warn.dynamicLabel2, 2);

            SecondGrid.Children.Add(OT_Warn.dynamicLabel);
            SecondGrid.Children.Add(OT_Warn.dynamicLabel1);
            SecondGrid.Children.Add(OT_Warn.dynamicLabel2);
        }

        private void createOTFaultLimit()
        {
            // create the dynamic line and add it to the canvas
            OT_Fault = new CustomLine(Brushes.Red);
            OT_Fault.tag = "temp_OT_fault";
            Objects.Add(OT_Fault);
            OT_Fault.defaultString1 = "OT Fault Limit = ";
            OT_Fault.defaultString2 = " mV";
            OT_Fault.defaultString3 = "";
            OT_Fault.current = md_Declarations.OT_FAULT[Convert.ToInt32(Name)] * 3.125;
            OT_Fault.rms = "";
            OT_Fault.CustomFrontLine(535, calculateCurrentY(startY, OT_Fault.current, mulFactor), 643, calculateCurrentY(startY, OT_Fault.current, mulFactor));
            OT_Fault.CustomSideLine(643, calculateCurrentY(startY, OT_Fault.current, mulFactor), 680, calculateCurrentY(startY, OT_Fault.current, mulFactor) - 25);
            OT_Fault.CustomConnectionLine(GridX, ThirdGridY, 535, calculateCurrentY(startY, OT_Fault.current, mulFactor));
            OT_Fault.CustomTextBlock();
            OT_Fault.CustomTextBox();
            OT_Fault.CustomTextBlock2();

            OT_Fault.dynamicLabel1.Text = $"{OT_Fault.Current}";

            OT_Fault.dynamicLabel1.TextChanged += current_changed;

            OT_Fault.dynamicLabel1.KeyDown += set_current;
            OT_Fault.dynamicLabel1.PreviewTextInput += NumericText;

            // dragging the line
            OT_Fault.FrontLine.MouseLeftButtonDown += line_MouseLeftButtonDown;
            OT_Fault.FrontLine.MouseEnter += line_MouseEnter;
            OT_Fault.FrontLine.MouseLeave += line_MouseLeave;

            this.canvas.Children.Add(OT_Fault.FrontLine);
            this.canvas.Children.Add(OT_Fault.SideLine);
            this.canvas.Children.Add(OT_Fault.ConnectionLine);

            ThirdGrid.DataContext = OT_Fault;

            Grid.SetColumn(OT_Fault.dynamicLabel, 0);
            Grid.SetColumn(OT_Fault.dynamicLabel1, 1);
            Grid.SetColumn(OT_Fault.dynamicLabel2, 2);

            ThirdGrid.Children.Add(OT_Fault.dynamicLabel);
            ThirdGrid.Children.Add(OT_Fault.dynamicLabel1);
            ThirdGrid.Children.Add(OT_Fault.dynamicLabel2);
        }
        private void NumericText(object sender, TextCompositionEventArgs e)
        {
            // Blocks any typed character other than digits and '.', and a second '.'.
            Regex regex = new Regex("[^0-9.]+");
            e.Handled = regex.IsMatch(e.Text);

            if(e.Text == "." && ((TextBox)sender).Text.Contains("."))
            {
                e.Handled = true;
            }
        }
        private void set_current(object sender, KeyEventArgs e)
        {
            //enter key
            if(e.Key == Key.Enter)
            {
                // The sender and event args are not used there, so nulls are passed. This re-sorts
                // the rows as if a drag had ended.
                canvas_PreviewMouseLeftButtonUp(null, null);
            }
        }
        private void current_changed(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null)
            {
                return;
            }

            TextBox txt = sender as TextBox;
            // Empty text leaves val at 0, so clearing the box sets the limit to zero. Text that
            // does not parse changes nothing.
            double val = 0;

            // can be empty because key input is alphabet -> Text property will be return nothing
            if(txt.Text != "")
            {
                if (!double.TryParse(txt.Text, out val))
                {
                    return;
                }
            }

            double validVal = 781.25;

            @CustomLine current = txt.Tag as CustomLine;

            if (current != null && val >= 0 && val <= validVal) // object update
            {
                currentObject = current;

                currentObject.Current = val;

                currentObject.CustomFrontLine(535, calculateCurrentY(startY, currentObject.current, mulFactor), 643, calculateCurrentY(startY, currentObject.current, mulFactor));
                currentObject.CustomSideLine(643, calculateCurrentY(startY, currentObject.current, mulFactor), 680, calculateCurrentY(startY, currentObject.current, mulFactor) - 25);
                currentObject.CustomConnectionLine(GridX, currentObject.ConnectionLine.Y1, 535, calculateCurrentY(startY, currentObject.current, mulFactor));


                // Converts the line's pixel height back to whole steps, rounded as in the drag
                // handler, so 107.9 steps are stored as 108.
                var CurrentY = Math.Round(Math.Abs((roundNumber(startY) - roundNumber(currentObject.FrontLine.Y1)) * mulFactor) / 3.125);
                currentObject.Current = CurrentY * 3.125;

                if (currentObject.tag == "temp_OTWarn")
                {
                    md_Declarations.OT_WARN[Convert.ToInt32(Name)] = (int)CurrentY;
                    md_Conversion.Set_Val("OT WARN", Convert.ToInt32(Name));
                }
                else if (currentObject.tag == "temp_OT_fault")
                {
                    md_Declarations.OT_FAULT[Convert.ToInt32(Name)] = (int)CurrentY;
                    md_Conversion.Set_Val("OT FAULT", Convert.ToInt32(Name));
                }
            }
            else
            {
                MessageBox.Show("Input value is higher than the max range", "Alert", MessageBoxButton.OK, MessageBoxImage.Information);
                // The box gets back its own line's value. Assigning Text raises TextChanged again,
                // so this handler runs once more with the restored text.
                txt.Text = $"{current.Current}";
            }
        }

        private void line_MouseEnter(object sender, MouseEventArgs e)
        {
            // create arrow

            Line dynamicLabel = sender as Line;

            Path upArrow = new Path
            {
                Data = Geometry.Parse("M0,-1 L0,-20 L8,-12 M0,-20 L-8,-12"),
                StrokeThickness = 2,
                Stroke = Brushes.Black,
                Opacity=0.7
            };


            // Both arrows sit at the horizontal middle of the line, the up arrow above it and the
            // down arrow below.
            Canvas.SetLeft(upArrow, dynamicLabel.X1 + (dynamicLabel.X2 - dynamicLabel.X1) / 2);
            Canvas.SetTop(upArrow, dynamicLabel.Y1);

            this.aCanvas.Children.Add(upArrow);


            Path downArrow = new Path
            {
                Data = Geometry.Parse("M0,1 L0,20 L-8,12 M0,20 L8,12"),
                StrokeThickness = 2,
                Stroke = Brushes.Black,
                Opacity=0.7
            };

            Canvas.SetLeft(downArrow, dynamicLabel.X1 + (dynamicLabel.X2 - dynamicLabel.X1) / 2);
            Canvas.SetTop(downArrow, dynamicLabel.Y2);

            this.aCanvas.Children.Add(downArrow);
        }

        private void line_MouseLeave(object sender, MouseEventArgs e)
        {
            // Removes every arrow on aCanvas, which holds only these hover arrows.
            this.aCanvas.Children.Clear();
        }
        private void line_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            Line s = sender as Line;

            // Only a line whose Tag is a CustomLine becomes the dragged object. Otherwise the
            // previous currentObject stays.
            @CustomLine current = s?.Tag as @CustomLine;

            if (current != null) // object update
            {
                currentObject = current;
            }

            Line bvm = sender as Line;
            ClickedLineLength = bvm.X1 - bvm.X2;


            lineObject = s;
            ObjectStart.X = s.X1;
            ObjectStart.Y = s.Y1;
            start.X = e.GetPosition(this).X;
            start.Y = e.GetPosition(this).Y;

            line1Start.X = OT_Warn.SideLine.X1;
            line1Start.Y = OT_Warn.SideLine.Y1;

        }
        private void canvas_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // No drag is in progress. lineObject is set on mouse down and cleared by SortLine on
            // mouse up or Enter.
            if (lineObject == null) { 
                return;
            }

            
            end.X = e.GetPosition(this).X;
            end.Y = e.GetPosition(this).Y;

            // Keeps the pointer within the canvas before the scale bounds are checked.
            if (end.Y < 0) end.Y = 0;
            if (end.Y > canvas.ActualHeight) end.Y = canvas.ActualHeight;

            double diffValue = end.Y - start.Y;

            // start.Y + diffValue equals end.Y, so the line follows the pointer. Positions outside
            // 61 to 392 leave the line where it was.
            if (lineObject is Line && currentObject != null && start.Y + diffValue <=  392 && start.Y + diffValue >= 61)
            {
                Line line = lineObject as Line;


                currentObject.FrontLine.Y1 = start.Y + diffValue;
                currentObject.FrontLine.Y2 = start.Y + diffValue;

                currentObject.SideLine.Y1 = currentObject.FrontLine.Y2;
                currentObject.SideLine.Y2 = currentObject.FrontLine.Y2 - 25;


                // dynamic origin Line Y2 
                currentObject.ConnectionLine.Y2 = currentObject.FrontLine.Y1;

                // Snaps to whole steps. For example, a line at y 250 is 141.81 px above the
                // rounded zero line at 391.81, and 141.81 * 2.363 / 3.125 is about 107.2. That
                // gives 107 steps, shown as 334.375 mV.
                double CurrentY = Math.Round(Math.Abs((roundNumber(startY) - roundNumber(currentObject.FrontLine.Y1)) * mulFactor) / 3.125);
                currentObject.Current = CurrentY * 3.125;
                // Setting this text raises TextChanged, so current_changed also runs with the new
                // value.
                currentObject.dynamicLabel1.Text = $"{currentObject.Current:F3}";


                if (currentObject.tag == "temp_OTWarn")
                {
                    md_Declarations.OT_WARN[Convert.ToInt32(Name)] = (int)CurrentY;
                    md_Conversion.Set_Val("OT WARN", Convert.ToInt32(Name));
                }
                else
                {
                    md_Declarations.OT_FAULT[Convert.ToInt32(Name)] = (int)CurrentY;
                    md_Conversion.Set_Val("OT FAULT", Convert.ToInt32(Name));
                }
            }
            else
            {
                return;
            }


        }

        private void SortLine()
        {

            // The larger limit goes to the upper row (y 175) and the smaller to the lower row (y
            // 285), so the connection lines do not cross. On a tie the fault limit takes the upper
            // row.
            if(OT_Warn.Current > OT_Fault.Current)
            {
                setup(OT_Warn, OT_Fault);
            }
            else
            {
                setup(OT_Fault, OT_Warn);
            }
            // Ends any drag in progress.
            lineObject = null;
        }
        private void canvas_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            SortLine();
        }

        private double calculateMulFactor(double startY, double endY, double maxVal)
        {
            // The span is rounded up to three decimals before dividing, so 330.6667 px becomes
            // 330.667.
            double mulFactor = (roundNumber(startY - endY) / maxVal);
            return 1 / mulFactor;
        }
        private double calculateCurrentY(double startY, double currentVal, double mulFactor)
        {
            // Inverse of the drag conversion: 0 mV gives startY, and 781.25 mV gives about 61.14.
            return Math.Abs(startY - (currentVal / mulFactor));
        }
        private double roundNumber(double number)
        {
            // Rounds up to three decimals, so 391.80952 becomes 391.81.
            return Math.Ceiling(number * 1000) / 1000;
        }

        private void CloseButton(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            Window mainWindow = Application.Current.MainWindow;
            (mainWindow as MainWindow).FooterButtonRemove((sender as Button).Name.ToString());
        }

        private void Get_Values()
        {
            md_Conversion.Get_Val("OT WARN", Convert.ToInt32(Name));
            md_Conversion.Get_Val("OT FAULT", Convert.ToInt32(Name));
        }

        private void setup(CustomLine first, CustomLine second)
        {
            // Both grids are cleared before any label is added, because a WPF element can have
            // only one parent and the labels may move between rows.
            SecondGrid.Children.Clear();
            ThirdGrid.Children.Clear();

            SecondGrid.DataContext = first;

            if (first.dynamicLabel1 != null)
            {
                SecondGrid.Children.Add(first.dynamicLabel);
                SecondGrid.Children.Add(first.dynamicLabel1);
                SecondGrid.Children.Add(first.dynamicLabel2);
            }
            

            // Same value as SecondGridY. It moves the connection start to the row that now shows
            // this limit.
            first.ConnectionLine.Y1 = 175;

            ThirdGrid.DataContext = second;

            if (second.dynamicLabel1 != null)
            {
                ThirdGrid.Children.Add(second.dynamicLabel);
                ThirdGrid.Children.Add(second.dynamicLabel1);
                ThirdGrid.Children.Add(second.dynamicLabel2);
            }

            second.ConnectionLine.Y1 = 285;
        }
    }
}
