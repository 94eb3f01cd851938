/*
 * A WPF control lets the user set three timing values by dragging shapes on a canvas: the soft
 * start start (red circle), the soft start ramp end (second circle) and the inrush start (green
 * line). It also offers a two-way loop choice through radio buttons. Each value lives in an
 * md_Declarations array at the index Convert.ToInt32(Name). After each accepted drag step, the new
 * value is written there and passed to md_Conversion.Set_Val under a matching key. The constructor
 * builds the picture once from the stored values. After that, a press records and captures the
 * shape, each mouse move dispatches on the pressed shape's type and Tag, and release ends the
 * drag. Closing copies marker positions to Declaration, writes the loop choice and hides the
 * control.
 */
using System;
using Microsoft.VisualBasic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
namespace ADP1047_Project
{
    /// <summary>
    /// Interaction logic for SoftStartSettingsControl.xaml
    /// </summary>
    public partial class SoftStartSettingsControl : UserControl
    {
        /// <summary>
        /// Runs the steps in a fixed order. Form_Setup stops at the first Get_Val that returns
        /// false, and the layout draws from the md_Declarations values. issetup becomes true only
        /// at the end, so Checked events raised while setup sets the radio buttons do not call
        /// Set_Val.
        /// </summary>
        public SoftStartSettingsControl()
        {
            InitializeComponent();
            Form_Setup();
            CreateInitialWindowLayout();

            // Form is loaded
            issetup = true;
        }
        //set up for SSS and SST graph
        public void Form_Setup()
        {
            //read SSS and SST
            if (!md_Conversion.Get_Val("SS Start", Convert.ToInt32(Name))) return;
            // Each key is tried in turn; a false return skips the remaining keys and the
            // radio-button choice.
            if (!md_Conversion.Get_Val("SS Time", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Get_Val("INR Start", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Get_Val("SS Loop", Convert.ToInt32(Name))) return;

            // A stored 1 selects FVL; any other value selects NVL.
            if (md_Declarations.SSL[Convert.ToInt32(Name)] == 1)
            {
                FVL.IsChecked = true;
            }
            else
            {
                NVL.IsChecked = true;
            }
        }
        /// <summary>
        /// Holds the 15 dotted vertical guides on DrawingCanvas; element i sits at x = (i + 1) *
        /// 22.5.
        /// </summary>
        public Rectangle[] rectArray = new Rectangle[15];

        int count = 116;
        /// <summary>
        /// Hides the inherited Name. Every array access converts it to an index, which is 0 with
        /// this value.
        /// </summary>
        string Name = "0";
        /// <summary>
        /// Pointer position at the press, in this control's coordinates; move events measure
        /// horizontal travel from it.
        /// </summary>
        System.Windows.Point DragStartPoint;
        System.Windows.Point DragEndPoint;
        /// <summary>
        /// Canvas x of the pressed shape at the press (X1 for the line); the drag target is this
        /// plus the pointer travel.
        /// </summary>
        System.Windows.Point ObjectStartLocation;
        /// <summary>
        /// ACircle1's Canvas.Left at the press, used to keep the ramp width while the start point
        /// moves.
        /// </summary>
        System.Windows.Point ObjectStartLocation1;
        /// <summary>
        /// Non-null only between a press on a marker and the release, so mouse moves do nothing
        /// otherwise.
        /// </summary>
        object ClickedObject;
        Ellipse ACircle1, ACircle;
        double CanvasMargin;

        /// <summary>
        /// ShadowLine extends the ramp's slope down to y = 220; BottomLine runs along y = 225 under
        /// the ramp.
        /// </summary>
        public Line ShadowLine, BottomLine;
        Line ALine;
        Rectangle rect1;
        Path sine;
        /// <summary>
        /// Guards FVL_Checked and NVL_Checked so they only store changes made after construction.
        /// </summary>
        bool issetup = false;
        int pcheck;

        System.Windows.UIElement UI;
        /// <summary>
        /// Maps the soft start time index (SST, 0 to 7) to the milliseconds shown in softStratTime.
        /// </summary>
        int[] val = { 112, 168, 224, 280, 392, 504, 616, 728 };
        double cnt = 0;
        double previouspos = 0;
        double previouspos1 = 0;
        int currentIndex1 = 0;

        private void CreateInitialWindowLayout()
        { 
            #region Create initialColoums & Row of the grey dotted lines

            /*We are adding 8 coloumns to the grid: 
                1. 1-8 -> & add that many rectangle objects in it to crt the grey dotted lines*/
          
            for (int x = 0; x < 8; x++)
            {
                // Adds eight equal columns; the loop below fills columns 1 to 7, so column 0 has
                // no guide.
                CreateInitialColoumns.ColumnDefinitions.Add(new ColumnDefinition());
            }
       
            for(int x=1;x<CreateInitialColoumns.ColumnDefinitions.Count;x++)
            {
                Rectangle rect = CreateRectangle();
                Grid.SetColumn(rect, x);
                rect.Margin = new Thickness(20, 0, 0, 0);
                CreateInitialColoumns.Children.Add(rect);
            }
            
            // One period spans two 22.5 px cells. For example, SSS = 3 shows guides 1 to 6 (up to
            // x = 135) and hides the rest.
            for (int x = 1; x < 16; x++)
            {
                //create rectangle
                Rectangle rect = CreateRectangle();
                DrawingCanvas.Children.Add(rect);
                Canvas.SetLeft(rect, x * 22.5);

                //visibility 
                if (x <= 2 * md_Declarations.SSS[Convert.ToInt32(Name)])
                {
                    rect.Visibility = Visibility.Visible;
                }
                else rect.Visibility = Visibility.Hidden;

                // Stored at x - 1, so the array index starts at 0 for the guide at 22.5.
                rectArray[x - 1] = rect;
            }
            #endregion  

                        
            #region create Circles and line
            // Start marker of the ramp, kept at top 164; ACircle1 below is the end marker, kept at
            // top 124.
            ACircle = new Ellipse { Height = 10, Width = 10, Stroke = Brushes.Black, StrokeThickness = 1, Fill = Brushes.Red };
            ACircle1 = new Ellipse { Height = 10, Width = 10, Stroke = Brushes.Black, StrokeThickness = 1, Fill = Brushes.Red };
            // Vertical inrush marker, placed by X1 and X2 rather than Canvas.Left, two cells per
            // inrush period.
            ALine = new Line
            {
                X1 = P_2_X(md_Declarations.INRS[Convert.ToInt32(Name)]*2),
                Y1 = 97,
                X2 = P_2_X(md_Declarations.INRS[Convert.ToInt32(Name)]*2),
                Y2 = 70,
                Stroke = Brushes.Green,
                StrokeThickness = 4
            };
            ShadowLine = new Line
            {
                Stroke = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFF9090"),
                StrokeThickness = 2
            };
            // Placeholder coordinates; UpdateBottomLine resets X1 and X2 at the end of this
            // method.
            BottomLine = new Line { X1 = 0, Y1 = 225, X2 = 10, Y2 = 225, Stroke = Brushes.Black, StrokeThickness = 2 };
            #endregion

            // The green, blue and middle lines sit 170 px further right than DrawingCanvas shapes,
            // so every crossing adds or removes 170.
            greenlstLine.X1 = 170+P_2_X(md_Declarations.INRS[Convert.ToInt32(Name)]*2);
            greenfirstLine.X2 = 170+P_2_X(md_Declarations.INRS[Convert.ToInt32(Name)] * 2);

            //first line of blue 
            firstLine.X2 = 170+P_2_X(md_Declarations.SSS[Convert.ToInt32(Name)] * 2);

            middleline.X1 = firstLine.X2;
            // Ramp width follows P_2_X2. For example, SST = 3 gives 25 + 3 * 60 / 7 ≈ 50.7 px past
            // the start.
            middleline.X2 = middleline.X1 + P_2_X2( md_Declarations.SST[Convert.ToInt32(Name)] );

            lstLine.X1 = middleline.X2;
            rect1 = CreateRectangle();
            // rect1 marks the ramp end; its left comes from Declaration.rect, which SaveData fills
            // on close.
            rect1.Name = "firstPointLine";

            //circle
            Canvas.SetLeft(ACircle, P_2_X(md_Declarations.SSS[Convert.ToInt32(Name)]*2));
            Canvas.SetTop(ACircle, 164);

            Canvas.SetLeft(ACircle1, P_2_X(md_Declarations.SSS[Convert.ToInt32(Name)]*2) + P_2_X2(md_Declarations.SST[Convert.ToInt32(Name)]));
            Canvas.SetTop(ACircle1, 124);

            // The move handler chooses its branch by these tags: C-1 drags the start, C0 drags the
            // end. ALine's tag is not read there.
            ACircle.Tag = "C-1";
            ACircle1.Tag = "C0";
            ALine.Tag = "L0";
            Canvas.SetLeft(rect1, Declaration.rect);

            //register the events
            ACircle.PreviewMouseLeftButtonDown += ACircle_PreviewMouseLeftButtonDown;
            // All three shapes share one press handler, which records which of them was hit.
            ACircle1.PreviewMouseLeftButtonDown += ACircle_PreviewMouseLeftButtonDown;
            ALine.PreviewMouseLeftButtonDown += ACircle_PreviewMouseLeftButtonDown;

            //Add to Grid
            DrawingCanvas.Children.Add(ACircle);
            DrawingCanvas.Children.Add(ACircle1);
            DrawingCanvas.Children.Add(ALine);
            DrawingCanvas.Children.Add(ShadowLine);
            DrawingCanvas.Children.Add(BottomLine);
            DrawingCanvas.Children.Add(rect1);

            // Must run before UpdateBottomLine, which reads ShadowLine.X2.
            FirstPOintMoves(lstLine.X1, lstLine.Y1, middleline.X1, middleline.Y1);

            #region Create Sine graph
            sine = new System.Windows.Shapes.Path();
            sine.Stroke = Brushes.Blue;
            sine.StrokeThickness = 2;
            // Passes the cell count, the same value the start-marker drag later passes as Xcell.
            CreateSineGraph(md_Declarations.SSS[Convert.ToInt32(Name)]*2);
            sineWave.Children.Add(sine);
            #endregion
            #region Set up Bottom texts
            firstCanvas.Margin = new Thickness(P_2_X(md_Declarations.SSS[Convert.ToInt32(Name)] * 2), 0, 0, 0);

            // Chooses the label: 0 reads Immediately, 1 uses the singular, larger counts the
            // plural.
            if (md_Declarations.SSS[Convert.ToInt32(Name)] == 0)
            {
                redLabel.Content = "Immediately";
            }
            else if (md_Declarations.SSS[Convert.ToInt32(Name)] == 1)
            {
                redLabel.Content = "After " + md_Declarations.SSS[Convert.ToInt32(Name)].ToString() + " Period";
            }
            else
            {
                redLabel.Content = "After " + md_Declarations.SSS[Convert.ToInt32(Name)].ToString() + " Periods";
            }

            secondCanvas.Margin = new Thickness(P_2_X(2 * md_Declarations.INRS[Convert.ToInt32(Name)]), 0, 0, 0);
            cautiontxt.Margin = new Thickness(P_2_X(2*md_Declarations.INRS[Convert.ToInt32(Name)]), 0, 0, 0);
            if (md_Declarations.INRS[Convert.ToInt32(Name)] == 0)
            {
                greenlabel.Content = "Immediately";
            }
            else if (md_Declarations.INRS[Convert.ToInt32(Name)] == 1)
            {
                greenlabel.Content = "After " + md_Declarations.INRS[Convert.ToInt32(Name)].ToString() + " Period";
            }
            else
            {
                greenlabel.Content = "After " + md_Declarations.INRS[Convert.ToInt32(Name)].ToString() + " Periods";
            }
            // Clamps the green lines back to the ramp start if the stored inrush start lies past
            // it.
            InrushGTSST();

            #endregion

            #region Set INR LOOP
            // Repeats the choice made in Form_Setup; issetup is still false, so the Checked
            // handlers store nothing.
            if (md_Declarations.SSL[Convert.ToInt32(Name)] == 1)
            {
                FVL.IsChecked = true;
            }
            else
            {
                NVL.IsChecked = true;
            }
            #endregion
            #region SoftStartTime
            
            Console.WriteLine(md_Declarations.SST[Convert.ToInt32(Name)]);
            // SST indexes val directly, so it must be 0 to 7, the range ChangeValue clamps to.
            softStratTime.Content = "Soft Start time = " + val[md_Declarations.SST[Convert.ToInt32(Name)]] + "  ms";
            UpdateBottomLine();
            #endregion
        }

        /// <summary>
        /// Converts a cell count to canvas px; callers pass periods times two, so one period is 45
        /// px.
        /// </summary>
        double P_2_X(int period)
        {
            return period * 22.5;
        }

        /// <summary>
        /// Truncates to whole cells and rounds odd counts up to even, snapping to a 45 px grid. For
        /// example, 130 → 5 cells → 6 → 135.
        /// </summary>
        double RoundXAxis(double x)
        {
            int factor = (int)(x / 22.5);
            if (factor % 2 == 1)
            {
                factor++;
            }
            return factor * 22.5;
        }
        /// <summary>
        /// Same snapping as RoundXAxis, but returns the even cell count; callers halve it to get
        /// periods.
        /// </summary>
        int X_2_P(double x)
        {
            int period = 0;
            int Xcell = (int)(x / 22.5);
            if (Xcell % 2 == 1)
            {
                Xcell++;
            }
            period = Xcell;
            return period;
        }       
        /// <summary>
        /// Sets the label texts from Declaration.period and period1 and the inrush text position
        /// from secondCanva_margin.
        /// </summary>
        private void changeLabel()
        {
            secondCanvas.Margin = new Thickness(Declaration.secondCanva_margin, 0, 0, 0);
            cautiontxt.Margin = new Thickness(Declaration.secondCanva_margin, 0, 0, 0);
            if (Declaration.period == 0)
            {
                redLabel.Content = "Immediately";
            }
            else redLabel.Content = "After Period " + (Declaration.period).ToString();
            if (Declaration.period1 == 0)
            {
                greenlabel.Content = "Immediately";
            }
            else greenlabel.Content = "After" + (Declaration.period1).ToString();
        }

        /// <summary>
        /// Shows the first Declaration.col_no guides; col_no above 15 would index past rectArray.
        /// </summary>
        void CreateColoumns()
        {
            for (int x = 0; x < Declaration.col_no; x++)
            {
                rectArray[x].Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Builds a 1 px wide, 220 px tall grey dashed guide.
        /// </summary>
        Rectangle CreateRectangle()
        {
            Rectangle rect = new Rectangle
            {
                Width = 1,
                Height = 220,
                Stroke = Brushes.Gray,
                StrokeDashArray = new DoubleCollection(new[] { 2.0, 2.0 }),
                StrokeThickness = 2,
            };
            return rect;
        }
        void ACircle_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var uiElement = sender as System.Windows.UIElement;

            // Takes start x,y coordinates when mouse is down
            DragStartPoint.X = e.GetPosition(this).X;
            DragStartPoint.Y = e.GetPosition(this).Y;

            // Takes current x,y coordinates when the draggable object is selected. The inrush
            // marker is a Line placed by its X1, with no Canvas.Left.
            ObjectStartLocation.X = uiElement is Line ? ((Line)uiElement).X1 : Canvas.GetLeft(uiElement);
            ObjectStartLocation.Y = Canvas.GetTop(uiElement);
            ObjectStartLocation1.X = Canvas.GetLeft(ACircle1);

            UI = uiElement;
            // Capture keeps move and release events coming to the shape even when the pointer
            // leaves it.
            UI.CaptureMouse();
            ClickedObject = uiElement;
        }

        /// <summary>
        /// Ends any drag: later moves return at once, and the hint arrow is hidden.
        /// </summary>
        void DrawingCanvas_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ClickedObject = null;
            if (UI != null) { UI.ReleaseMouseCapture(); }            
            arrowCanvas.Visibility = Visibility.Hidden; 

        }
        /// <summary>
        /// The path starts at (0, 50) with a flat 63.25 px run and five 22.5 px arcs of shrinking
        /// height. It then adds cnt arcs 21 px wide, one per cell, so the wave lengthens with the
        /// soft start start.
        /// </summary>
        void CreateSineGraph(int cnt)
        {
            string loop = " a 100 14 90 0 1 21 0";
            string data = "M 0 50 h 63.25 a 100,20 90 0 1 22.5 0 a 100 18 90 0 1 22.5 0 a 100 16 90 0 1 22.5 0 a 100 15 90 0 1 22.5 0 a 100 14 90 0 1 22.5 0";
            for (int x = 0; x < cnt; x++)
            {
                data += loop;
            }
            sine.Data = System.Windows.Media.Geometry.Parse(data);
        }
        /// <summary>
        /// Runs for every mouse move. An out-of-range step returns without changing anything, so
        /// shapes stay at their last accepted position.
        /// </summary>
        void DrawingCanvas_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (ClickedObject == null) return;

            DragEndPoint.X = e.GetPosition(this).X;

            // Horizontal travel only; every branch moves shapes along x.
            double xdiff = DragEndPoint.X - DragStartPoint.X;
            double ydiff = DragEndPoint.X - DragStartPoint.X;

            #region Drag the Circle

            if (ClickedObject is Ellipse)
            {
                var objectName = ClickedObject as Ellipse;
                if (objectName.Tag.ToString() == "C-1")
                {
                    // Accepts canvas x from -5 to 320. After snapping, this yields 0 to 315, at
                    // most 14 cells, within the 15 guides.
                    if (ObjectStartLocation.X + xdiff >= -5 && ObjectStartLocation.X + xdiff <= 320)
                    {
                        arrowCanvas.Margin = new Thickness(DragEndPoint.X - 120, DragEndPoint.Y + 220, 0, 0);
                        arrowCanvas.Visibility = Visibility.Visible;
                        #region move the point C_1
                        // Snaps the start marker. For example, a press at 90 dragged 40 px gives
                        // 130, which snaps to 135 (six cells, three periods).
                        Canvas.SetLeft(objectName, RoundXAxis(ObjectStartLocation.X + xdiff));
                        Canvas.SetTop(objectName, 164);
                        // firstpoint 
                        firstLine.X2 = 170+RoundXAxis(ObjectStartLocation.X + xdiff);
                        firstLine.Y2 = 170;
                        middleline.X1 = firstLine.X2;
                        middleline.Y1 = firstLine.Y2;
                        #region set the value of INRS
                       
                        // Moving the start point to or before the inrush marker pushes the marker
                        // along with it, and INRS is stored from the same snapped x.
                        if (firstLine.X2 <= greenlstLine.X1)
                        {
                            cautiontxt.Visibility = Visibility.Visible;
                            //point of ALine***
                            ALine.X1 = firstLine.X2-170;
                            ALine.X2 = firstLine.X2-170;
                            int Xcell1 = X_2_P(firstLine.X2 - 170);
                            md_Declarations.INRS[Convert.ToInt32(Name)] = Xcell1 /2;
                            if (Xcell1 == 0)
                            {
                                greenlabel.Content = "Immediately";
                            }
                            else if (Xcell1 / 2 == 1)
                            {
                                greenlabel.Content = "After  " + (Xcell1 / 2).ToString() + " Period";
                            }
                            else
                            {
                                greenlabel.Content = "After  " + (Xcell1 / 2).ToString() + " Periods";
                            }
                            secondCanvas.Margin = new Thickness(RoundXAxis(firstLine.X2 - 170), 0, 0, 0);
                            md_Conversion.Set_Val("INR Start", Convert.ToInt32(Name));
                        }
                        #endregion

                        firstCanvas.Margin = new Thickness(middleline.X1 - 170, 0, 0, 0);
                         // The end point keeps the ramp width it had at the press (ACircle1 less
                         // ACircle), so it follows the snapped start point by the same distance.
                         middleline.X2 = middleline.X1 + ObjectStartLocation1.X - ObjectStartLocation.X;

                        Canvas.SetLeft(ACircle1, middleline.X2-170);
                        lstLine.X1 = middleline.X2;
                        Canvas.SetLeft(rect1, middleline.X2-170);

                        // The shadow is recomputed from the new ramp ends before the bottom line
                        // reads it.
                        FirstPOintMoves(lstLine.X1, lstLine.Y1, middleline.X1, middleline.Y1);
                        UpdateBottomLine();
                        #endregion

                        #region set the value in SSS and SST
                        // Reads back the snapped left, so Xcell is even. For example, 135 gives 6
                        // cells, three periods.
                        int Xcell = X_2_P(Canvas.GetLeft(objectName));
                        

                        // Hides all guides and then shows the first Xcell, so they end exactly at
                        // the start marker.
                        if (Xcell > 0)
                        {
                            for (int x = 0; x < 15; x++)
                            {
                                rectArray[x].Visibility = Visibility.Hidden;

                            }

                            for (int x = 0; x < Xcell; x++)
                            {
                                rectArray[x].Visibility = Visibility.Visible;
                            }
                        }
                        #region  SOFT START START and SOFT START TIME

                        // set sine graph
                        CreateSineGraph(Xcell);
                        #region set the value in SSS and SST
                        if (Xcell == 0)
                        {
                            redLabel.Content = "Immediately";
                        }
                        else if (Xcell / 2 == 1)
                        {
                            redLabel.Content = "After " + (Xcell / 2).ToString() + " Period";
                        }
                        else
                        {
                            redLabel.Content = "After " + (Xcell / 2).ToString() + " Periods";
                        }
                        #endregion
                        // Stored in periods, half the cell count, matching how
                        // CreateInitialWindowLayout doubles SSS.
                        md_Declarations.SSS[Convert.ToInt32(Name)] = Xcell /2;
                        bool ok = md_Conversion.Set_Val("SS Start", Convert.ToInt32(Name));
                        #endregion
                        #endregion       
                        previouspos = middleline.X1-170;
                        // Runs last so the caution text reflects the green lines after this step.
                        InrushGTSST();
                    }
                    else
                    {
                        return;
                    }

                }
                else if (objectName.Tag.ToString() == "C0")
                {
                    // This local hides the val ms table for the rest of this branch. The width from
                    // the start point (middleline.X1, with the 170 margin) is snapped, so the steps
                    // are the same wherever the start point is.
                    double val = middleline.X1 + 25 + RoundXaxis2(170 + ObjectStartLocation.X + xdiff - middleline.X1);
                    double x1 = middleline.X1;
                    // The width must be 25 to 95 px. With the 60 / 7 step this allows 0 to 8
                    // steps. For example, a 70 px pull gives (70 - 25) / 8 = 5 steps, so the width
                    // is 25 + 5 * 60 / 7 ≈ 67.9.
                    if (Math.Abs(val - x1) <= 95 && Math.Abs(val - x1) >=25 && x1<val)
                    {
                        arrowCanvas.Margin = new Thickness(val - 20, DragEndPoint.Y + 178, 0, 0);
                        arrowCanvas.Visibility = Visibility.Visible;
                        double neg = 1;
                        if (xdiff < 0) neg = -1;
                        Canvas.SetTop(objectName, 124);
                       
                        // The end is the start plus the 25 px base width that RoundXaxis2 subtracts
                        // plus the snapped rest.
                        middleline.X2 = val;
                        #region moving 2nd point
                        Canvas.SetLeft(ACircle1, middleline.X2 - 170);
                        middleline.Y2 = 130;
                        lstLine.X1 = middleline.X2;
                        lstLine.Y1 = middleline.Y2;
                        Canvas.SetLeft(rect1, middleline.X2-170);
                        FirstPOintMoves(lstLine.X1, lstLine.Y1, middleline.X1, middleline.Y1);
                        // Passes the snapped width, which ChangeValue turns back into the SST
                        // index.
                        ChangeValue(val-x1);
                        UpdateBottomLine();
                        #endregion

                        bool ok1 = md_Conversion.Set_Val("SS Time", Convert.ToInt32(Name));
                        #endregion
                    }
                    else
                    {
                        return;
                    }
                }
            }

            #region Dragging the Line
            else if (ClickedObject is Line)
            {
               
                // From here xdiff is the marker's canvas x: its X1 at the press plus the pointer's
                // travel. It must stay within 0..315 and not pass the soft start start point.
                xdiff += ObjectStartLocation.X;
                // The start point sits on the 45 px grid. So any xdiff at or below it still snaps
                // to at or below it, and the marker cannot pass the start.
                if (xdiff >= 0 && xdiff <= 315 && 170+xdiff <= firstLine.X2)
                {
                    #region Create Line
                    Line line = ClickedObject as Line;
                    line.X1 = RoundXAxis(xdiff);
                    line.X2 = RoundXAxis(xdiff);
                    line.Y1 = 97;
                    line.Y2 = 70;

                    greenlstLine.X1 = 170+line.X2;
                    greenfirstLine.X2 = 170+line.X1;

                    arrowCanvas.Margin = new Thickness(greenlstLine.X1 - 23, line.Y2 + 50, 0, 0);
                    arrowCanvas.Visibility = Visibility.Visible;
                    #endregion

                    #region Text at the bottom

                    secondCanvas.Margin = new Thickness(RoundXAxis(xdiff), 0, 0, 0);
                    cautiontxt.Margin = new Thickness(RoundXAxis(xdiff), 0, 0, 0);
                    InrushGTSST();
                    #endregion

                    // Same cells as the snap above. For example, xdiff = 100 → 4 cells → INRS = 2.
                    int Xcell = X_2_P(xdiff);

                    md_Declarations.INRS[Convert.ToInt32(Name)] = Xcell / 2;

                    if (Xcell == 0)
                    {
                        greenlabel.Content = "Immediately";
                    }
                    else if (Xcell / 2== 1)
                    {
                        greenlabel.Content = "After " + (Xcell / 2).ToString() + "  Period";
                    }
                    else
                    {
                        greenlabel.Content = "After " + (Xcell / 2).ToString() + "  Periods";
                    }

                   
                    bool ok = md_Conversion.Set_Val("INR Start", Convert.ToInt32(Name));
                    previouspos1 = line.X2;
                }
                else
                {
                    return;
                }
            }
            else
            {
            }
            #endregion
        }

        /// <summary>
        /// With 5 px tolerance, an inrush start past the ramp start moves both green lines back to
        /// the ramp start and shows the caution text; otherwise the caution is hidden.
        /// </summary>
        void InrushGTSST()
        {
            if(greenfirstLine.X2-5>middleline.X1)
            {
                greenfirstLine.X2 = middleline.X1;
                greenlstLine.X1 = middleline.X1;
                cautiontxt.Visibility = Visibility.Visible;
            }
            else
            {
                cautiontxt.Visibility = Visibility.Hidden;
            }          
        }

        /// <summary>
        /// Extends the line through (x1, y1) and (x2, y2) to y = 220. That is x = x2 + slope * (220
        /// - y2), where slope is the x change per unit y, and the result is shifted left by 170
        /// into canvas coordinates.
        /// </summary>
        void FirstPOintMoves(double x1, double y1, double x2, double y2)
        {
            double val = (x2 - x1) / (y2 - y1) * (220 - y2) + x2;
            ShadowLine.X1 = x2 - 170;
            ShadowLine.Y1 = y2;
            ShadowLine.X2 = val - 170;
            ShadowLine.Y2 = 220;

        }
        
        /// <summary>
        /// Stores 1 for this button and 0 for the next handler, without calling Set_Val.
        /// </summary>
        private void RadioButton_Checked(Object sender, RoutedEventArgs e)
        {
            md_Declarations.SSL[Convert.ToInt32(Name)] = 1;
        }
        private void RadioButton_Checked_1(Object sender, RoutedEventArgs e)
        {
            md_Declarations.SSL[Convert.ToInt32(Name)] = 0;
        }
        /// <summary>
        /// Spans from where the shadow meets y = 220 to the ramp end, so ShadowLine must be current
        /// first.
        /// </summary>
        void UpdateBottomLine()
        {
            BottomLine.X2 = lstLine.X1 - 170;
            BottomLine.X1 = ShadowLine.X2;

            BottomCanvas.Margin = new Thickness(270 + BottomLine.X1, 350, 0, 0);
        }
        /// <summary>
        /// Removes the 25 px base and divides by 8, the integer part of 60 / 7, then clamps the
        /// result to 0 to 7. For example, a width of 67.9 → 42 / 8 = 5 → 504 ms.
        /// </summary>
        void ChangeValue(double chngVal)
        {
            double factor = 60.0 / 7;
            chngVal -= 25;
            int value = (int)chngVal / (int)factor;
            if (value < 0) value = 0;
            if (value > 7) value = 7;
            md_Declarations.SST[Convert.ToInt32(Name)] = value;

            softStratTime.Content = "Soft Start time = " + val[value] +"ms";
        }

        /// <summary>
        /// Inverse of ChangeValue for display: 25 px base plus 60 / 7 px per step.
        /// </summary>
        double P_2_X2(int period)
        {
            double factor = 60.0 / 7;
            return factor * period + 25;
        }

        /// <summary>
        /// Same integer division by 8 as ChangeValue, without clamping.
        /// </summary>
        int X2_2_P(double x)
        {
            int period = 0;
            x -= 25;
            double factor = 60.0 / 7;
            int Xcell2 = (int)x / (int)factor;

            period = Xcell2;
            return period;
        }
        /// <summary>
        /// Counts whole steps with integer division by 8, then multiplies back by 60 / 7 so the
        /// result lands on the P_2_X2 grid. For example, 70 → 45 / 8 = 5 → ≈ 42.9.
        /// </summary>
        double RoundXaxis2(double x) {
            x -= 25;
            double factor = 60.0 / 7;
            int Xcell2 = (int)x / (int)factor;
            double Poss = (double)(Xcell2 * factor);
            return Poss;
        }
        /// <summary>
        /// Copies marker positions into Declaration statics; rect is read back for rect1 when a
        /// layout is built.
        /// </summary>
        void SaveData()
        {
            Declaration.C_1 = Canvas.GetLeft(ACircle);
            Declaration.C0 = Canvas.GetLeft(ACircle1);
            Declaration.rect = Canvas.GetLeft(rect1);
            Declaration.firstCanva_margin = firstCanvas.Margin.Left;
        }

        /// <summary>
        /// Takes the loop choice from FVL (checked = 1, otherwise 0) before Set_Val writes it.
        /// </summary>
        void Apply_Changes()
        {
            md_Declarations.SSL[Convert.ToInt32(Name)] = Convert.ToInt32(FVL.IsChecked.Value);    //true = 1 false = 0

            //save all changes
            bool olk = md_Conversion.Set_Val("SS Loop", Convert.ToInt32(Name));
            olk = md_Conversion.Set_Val("SS Loop", Convert.ToInt32(Name));
        }

        /// <summary>
        /// Both loop handlers store FVL's state, so the value is 1 only while FVL is checked.
        /// </summary>
        private void FVL_Checked(Object sender, RoutedEventArgs e)
        {
            if(issetup == true)
            {
                md_Declarations.SSL[Convert.ToInt32(Name)] = Convert.ToInt32(FVL.IsChecked.Value);    //true = 1 false = 0

                //save all changes
                bool olk = md_Conversion.Set_Val("SS Loop", Convert.ToInt32(Name));
            }
            
        }
        private void NVL_Checked(Object sender, RoutedEventArgs e)
        {
            if(issetup == true)
            {
                md_Declarations.SSL[Convert.ToInt32(Name)] = Convert.ToInt32(FVL.IsChecked.Value);    //true = 1 false = 0

                //save all changes
                bool olk = md_Conversion.Set_Val("SS Loop", Convert.ToInt32(Name));
            }
            
        }
        /// <summary>
        /// Saves positions and the loop choice, then hides the control. It asks MainWindow to
        /// remove the footer button named like the pressed button.
        /// </summary>
        private void CloseButton(object sender, RoutedEventArgs e)
        {
            SaveData();
            Apply_Changes();
            this.Visibility = Visibility.Hidden;

            //make footer button visible again
            System.Windows.Window window = System.Windows.Application.Current.MainWindow;
            (window as MainWindow).FooterButtonRemove((sender as Button).Name.ToString());
        }
    }
}
