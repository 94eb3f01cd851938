using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Shapes;
using Microsoft.VisualBasic;

using Microsoft.VisualBasic.CompilerServices;
using Path = System.Windows.Shapes.Path;
using System.Xml.Linq;
using System.Windows.Annotations;

using System.Linq.Expressions;
using Double = System.Double;

namespace ADP1047_Project
{
    /// <summary>
    /// Interaction logic for SmartVoltageSettingsControl.xaml
    /// </summary>
    public partial class SmartVoltageSettingsControl : UserControl
    {
        private Rectangle firstLine;
        private Rectangle SecondLine;
        Path redPath;
        Path BluePath;
        Path PurpelPath;
        Rectangle lineGreen;
        Rectangle linered;
        // Define a dictionary to map names to arrays
        Dictionary<string, double[,]> namePathMapping = new Dictionary<string, double[,]>();
        object ClickefObject;
        UIElement UI;
        UIElement UI1;
        Point DragStart ;
        Point DragEnd ;
        Point LabelEnd;
        float max_thresh;
        float Step_Size, PStep_Size;
        int[] maxValArr;
        float Voltage_Step;
        public int maxValueDrag;
        public int minValueDrag;
        Dictionary<String, double> labelLeftVal = new Dictionary<string, double>();
        Dictionary<String, double> labelRightVal = new Dictionary<string, double>();

        /// <summary>
        /// This field hides the control's inherited Name. Converting "0" to an integer gives the
        /// index used in every md_Declarations array here.
        /// </summary>
        string Name = "0";
        string cmbItem_name=string.Empty;
        int[] ComboArray;
        int isClicked = 0;

      
        public SmartVoltageSettingsControl()
        {
            InitializeComponent();
            // The voltage range must be known before CreateMap, because V_2_Y divides by
            // maxValueDrag − minValueDrag.
            MaxMinValues();    
            // Define the maximum values in an array
            if (md_Declarations.Dev_Type == "ADP1047") 
            {
                maxValArr = new int[] { 180, 360, 723, 1447, 2895, 5791, 11582 };
            }
            else if (md_Declarations.Dev_Type == "ADP1048") 
            {
                if (md_Declarations.Topo[0] == 0)
                {
                    maxValArr = new int[] { 360, 722, 1446, 2894,5790,11582,23704 };
                }
                else
                {
                    maxValArr = new int[] { 69480, 138961, 277922, 555844, 1111688, 1667531, 2223375 };
                }
            }
            // This is rounded to one decimal. For example, Board values 10 and 150 give 1.6 × 160
            // / 2560 = 0.1.
            Step_Size = (float)(1.6 * (md_Declarations.Board[2, Conversions.ToInteger(Name)] + md_Declarations.Board[1, Conversions.ToInteger(Name)]) / (256f * md_Declarations.Board[2, Conversions.ToInteger(Name)]));
            Step_Size = (float)(Math.Round(Step_Size, 1));
            // The watt difference between codes 2 and 1 is the power represented by one code step.
            PStep_Size = md_Conversion.Low_Pow_Th(2f, Conversions.ToInteger(Name), "G") - md_Conversion.Low_Pow_Th(1f, Conversions.ToInteger(Name), "G");
            PStep_Size = (float)(Math.Round(PStep_Size, 1));
            String tstr = "";
            tstr = tstr + Math.Round(md_Conversion.Low_Pow_Th(64f, Conversions.ToInteger(Name), "G"), 0).ToString() + ",";
            tstr = tstr + Math.Round(md_Conversion.Low_Pow_Th(128f, Conversions.ToInteger(Name), "G"), 0).ToString() + ",";
            tstr = tstr + Math.Round(md_Conversion.Low_Pow_Th(256f, Conversions.ToInteger(Name), "G"), 0).ToString() + ",";
            for (int i = 0; i <= 3; i++)
            {
                if (i < 3)
                {
                    tstr = tstr + Math.Round(md_Conversion.Low_Pow_Th((i + 1) * 512, Conversions.ToInteger(Name), "G"), 0).ToString()+",";
                }
                else 
                {
                    tstr += Math.Round(md_Conversion.Low_Pow_Th((i + 1) * 512, Conversions.ToInteger(Name), "G"), 0).ToString();
                }
            }
            // Board[16, ...] must be between 0 and 6 to index maxValArr.
            max_thresh = maxValArr[(int)md_Declarations.Board[16, Conversions.ToInteger(Name)]];
            Get_Data();
            SetInitialConditions();
            // This comes after SetInitialConditions because the selection handler reads firstLine
            // and SecondLine, which are created there.
            FillComboBox();
            MaxpowerComboBox.SelectedIndex = md_Declarations.MaxPowerCmb;
            SuperHighLineChange();
        }

        private void Get_Data()
        {
            // Reads stop at the first failure, and values after it keep whatever they held before.
            if (!md_Conversion.Get_Val("HILine thresh", Conversions.ToInteger(Name))) return;
            if (!md_Conversion.Get_Val("SHILine thresh", Conversions.ToInteger(Name))) return;
            if (!md_Conversion.Get_Val("Smart volt", Conversions.ToInteger(Name))) return;
            if (!md_Conversion.Get_Val("LOLine thresh", Conversions.ToInteger(Name))) return;
            if (!md_Conversion.Get_Val("VOLL thresh", Conversions.ToInteger(Name))) return;
            if (!md_Conversion.Get_Val("VOLH thresh", Conversions.ToInteger(Name))) return;
            if (!md_Conversion.Get_Val("VOHL thresh", Conversions.ToInteger(Name))) return;
            if (!md_Conversion.Get_Val("VOHH thresh", Conversions.ToInteger(Name))) return;
            if (!md_Conversion.Get_Val("VOSH thresh", Conversions.ToInteger(Name))) return;
            if (!md_Conversion.Get_Val("VOP1 thresh", Conversions.ToInteger(Name))) return;
            if (!md_Conversion.Get_Val("VOP2 thresh", Conversions.ToInteger(Name)))
            {

            }

            }

        private void CreateMap()
        {
            // For example, an exponent of −1 gives round(2048 × 0.5) = 1024.
            maxValueDrag = (int)Math.Round(2048 * Math.Pow(2, md_Declarations.VOUT_Exponent[Conversions.ToInteger(Name)]));
            minValueDrag = 160;
           

            // Thresholds are clamped into the drag range before conversion so the curves stay
            // inside the plot area.
            double Vohl = Clamp(md_Declarations.VOHL[Conversions.ToInteger(Name)], minValueDrag, maxValueDrag);
            double Vohh = Clamp(md_Declarations.VOHH[Conversions.ToInteger(Name)], minValueDrag, maxValueDrag);
            double Voll = Clamp(md_Declarations.VOLL[Conversions.ToInteger(Name)], minValueDrag, maxValueDrag);
            double Volh = Clamp(md_Declarations.VOLH[Conversions.ToInteger(Name)], minValueDrag, maxValueDrag);

            double p1 = Clamp(md_Declarations.VOP1[Conversions.ToInteger(Name)], minValueDrag, maxValueDrag);
            double p2 = Clamp(md_Declarations.VOP2[Conversions.ToInteger(Name)], minValueDrag, maxValueDrag);

            // Each curve has four points: a flat level from x 0 to P1, a segment from P1 to P2,
            // and a flat level from P2 to x 618. Points 0 and 1 carry the left threshold (VOHL or
            // VOLL), and points 2 and 3 carry the right one (VOHH or VOLH).
            namePathMapping["RedPath"] = new double[,]
            {
               {0,V_2_Y((float)Vohl) },
               {P_2_X((float)p1),V_2_Y ((float)Vohl)},
               {P_2_X((float)p2),V_2_Y ((float)Vohh)},
               {618,V_2_Y((float)Vohh)}
            };
            namePathMapping["bluePath"] = new double[,]
            {
               {0,V_2_Y((float)Voll) },
               {P_2_X((float)p1),V_2_Y ((float)Voll)},
               {P_2_X((float)p2),V_2_Y ((float)Volh)},
               {618,V_2_Y((float)Volh)}
            };
        }
        private static double Clamp(double value, double minValue, double maxValue)
        {
            if (value < minValue)
                return minValue;
            else if (value > maxValue)
                return maxValue;
            else
                return value;
        }
        private void SetInitialConditions()
        {
            // Add throws on a duplicate key, so this method can run only once per instance.
            labelLeftVal.Add("RedPath", 356);
            labelLeftVal.Add("purplePath", 384);
            labelLeftVal.Add("bluePath", 334);

            CreateMap();
            CreateGraph();
            ChangeBotttomLAbelPos();
        }
        private void InitalCombobox()
        {
            Declaration.keyValuePairs["2888"] = Declaration.Val2888;
            Declaration.keyValuePairs["2166"] = Declaration.Val2166;
            Declaration.keyValuePairs["1444"] = Declaration.Val1444;
            Declaration.keyValuePairs["722"] = Declaration.Val722;
            Declaration.keyValuePairs["361"] = Declaration.Val361;
            Declaration.keyValuePairs["180"] = Declaration.Val181;
            Declaration.keyValuePairs["90"] = Declaration.Val90;

        }
        private void MaxpowerComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                // Reading the new maximum and then placing the lines from the stored VOP1 and VOP2
                // keeps each breakpoint at the same wattage on the new scale.
                max_thresh = maxValArr[comboBox.SelectedIndex];
                Canvas.SetLeft(SecondLine, P_2_X(md_Declarations.VOP2[Conversions.ToInteger(Name)]));
                Canvas.SetLeft(firstLine, P_2_X(md_Declarations.VOP1[Conversions.ToInteger(Name)]));

                p1Canvas.Margin = new Thickness(P_2_X(md_Declarations.VOP1[Conversions.ToInteger(Name)]), 0, 0, 0);
                p2Canvas.Margin = new Thickness(P_2_X(md_Declarations.VOP2[Conversions.ToInteger(Name)]), 0, 0, 0);
            }

            // The items are strings, so this parses the selected text as a number.
            double val = Convert.ToDouble(MaxpowerComboBox.SelectedValue);
            double p1_pow = Math.Round(X_2_P((float)Canvas.GetLeft(firstLine)));
            double p2_pow = Math.Round(X_2_P((float)Canvas.GetLeft(SecondLine)));
            // When the new maximum is below a breakpoint, that breakpoint is pulled inside it,
            // with P1 placed 20 W lower. For example, a maximum of 361 with P1 at 400 gives P1 =
            // 341.
            if (val < p1_pow)
            {
                p1_pow = val-20;
                Canvas.SetLeft(firstLine, P_2_X((float)p1_pow));
            }
            if(val < p2_pow)
            {
                p2_pow= val;
                Canvas.SetLeft(SecondLine, P_2_X((float)p2_pow));
            }
            // SetAll rebuilds the curves from the stored thresholds, so the stored values, not the
            // old point arrays, determine the result.
            SetAll();
            ChangeBotttomLAbelPos();
        }
        private void CreateGraph()
        {

            // This draws vertical grid lines every 23.1 px, from 23.1 to 600.6.
            for (int i = 1; i < 27; i++)
            {
                Rectangle line = CreateRectangle();
                line.Stroke = Brushes.Gray;
                graphCanvas.Children.Add(line);
                Canvas.SetLeft(line, i * 23.1);
            }
            // This draws horizontal grid lines every 21 px, from 21 to 294.
            for (int i = 1; i < 15; i++)
            {
                Rectangle line = CreateRectanglerow();
                line.Stroke = Brushes.Gray;
                graphCanvas.Children.Add(line);
                Canvas.SetTop(line, i * 21);
            }
             lineGreen = CreateRectanglerow();
            lineGreen.Stroke = Brushes.Green;
            lineGreen.StrokeThickness = 5;
            graphCanvas.Children.Add(lineGreen);
            Canvas.SetTop(lineGreen, (int)md_Declarations.HILine[Conversions.ToInteger(Name)]);
            linered = CreateRectanglerow();
            linered.Stroke = Brushes.Orange;
            linered.StrokeThickness = 5;
            graphCanvas.Children.Add(linered);
            Canvas.SetTop(linered, (int)md_Declarations.SHILine[Conversions.ToInteger(Name)]);

            BluePath = CreatePath(Brushes.Blue, "bluePath");
            BluePath.Data = Geometry.Parse(GetPathVal("bluePath"));

            redPath = CreatePath(Brushes.Red, "RedPath");
            redPath.Data = Geometry.Parse(GetPathVal("RedPath"));


            PurpelPath = CreatePath(Brushes.Purple, "purplePath");
            // The y value is rounded away from zero and formatted with invariant culture so the
            // path string parses in every locale.
            string val_vosh = "M 0 " + Math.Round(V_2_Y(md_Declarations.VOSH[Conversions.ToInteger(Name)]), MidpointRounding.AwayFromZero).ToString(System.Globalization.CultureInfo.InvariantCulture) + " H 618";
            PurpelPath.Data = Geometry.Parse(val_vosh);

            PurpelPath.PreviewMouseLeftButtonDown += Path_MouseLeftDown;
            redPath.PreviewMouseLeftButtonDown += Path_MouseLeftDown;
            BluePath.PreviewMouseLeftButtonDown += Path_MouseLeftDown;

            firstLine = new Rectangle();
            firstLine.Name = "FirstLine";
            firstLine.Stroke = Brushes.Black;
            firstLine.StrokeThickness = 5;
            Canvas.SetLeft(firstLine, P_2_X(md_Declarations.VOP1[Conversions.ToInteger(Name)]));
            firstLine.StrokeDashArray = new DoubleCollection(new double[] { 1, 2 });

            graphCanvas.Children.Add(firstLine);

            SecondLine = new Rectangle();
            SecondLine.Name = "SecondLine";
            SecondLine.Stroke = Brushes.Black;
            SecondLine.StrokeThickness = 5;
            Canvas.SetLeft(SecondLine, P_2_X(md_Declarations.VOP2[Conversions.ToInteger(Name)]));

            Canvas.SetTop(SecondLine, graphCanvas.ActualHeight - V_2_Y(Math.Min(md_Declarations.VOHH[Conversions.ToInteger(Name)], md_Declarations.VOLH[Conversions.ToInteger(Name)])) + 300);
            SecondLine.Height = V_2_Y(Math.Min(md_Declarations.VOHH[Conversions.ToInteger(Name)], md_Declarations.VOLH[Conversions.ToInteger(Name)]));
            SecondLine.StrokeDashArray = new DoubleCollection(new double[] { 1, 2 });

            graphCanvas.Children.Add(SecondLine);

            firstLine.PreviewMouseLeftButtonDown += Path_MouseLeftDown;
            SecondLine.PreviewMouseLeftButtonDown += Path_MouseLeftDown;

            //handle labels
            for (int i = 0; i < 3; i++)
            {
                // These indexes follow the XAML order of the label canvases: 0 is VOLL, 1 is VOSH
                // and 2 is VOHL. The same order is used by ChangeLabelPos_DraggingPath and
                // ChangeLabelValue.
                LabelCanvas.Children[i].PreviewMouseLeftButtonDown += Path_MouseLeftDown;
            }

            //handle smart voltage label
            isClicked = md_Declarations.Smart_voltage_e[Conversions.ToInteger(Name)];
            // isClicked holds the state to apply, not the current one. This call applies the
            // stored device state and writes it back unchanged, then flips isClicked so the first
            // real click applies the opposite.
            DisableButton_Click(null, null);

            VoHH_Canvas.PreviewMouseLeftButtonDown += Path_MouseLeftDown;
            VoLH_Canvas.PreviewMouseLeftButtonDown += Path_MouseLeftDown;
            p1Canvas.PreviewMouseLeftButtonDown += Path_MouseLeftDown;
            p2Canvas.PreviewMouseLeftButtonDown += Path_MouseLeftDown;

            ChangeLabelPos_DraggingPath("RedPath", V_2_Y(md_Declarations.VOHL[Conversions.ToInteger(Name)]), 0);
            ChangeLabelValue(V_2_Y(md_Declarations.VOHL[Conversions.ToInteger(Name)]), "RedPath");
          
            ChangeLabelPos_DraggingPath("RedPath", V_2_Y(md_Declarations.VOHH[Conversions.ToInteger(Name)]), 1);
            ChangeLabelValueR(V_2_Y(md_Declarations.VOHH[Conversions.ToInteger(Name)]), "RedPath");

            ChangeLabelPos_DraggingPath("bluePath", V_2_Y(md_Declarations.VOLL[Conversions.ToInteger(Name)]), 0);
            ChangeLabelValue(V_2_Y(md_Declarations.VOLL[Conversions.ToInteger(Name)]), "bluePath");

            ChangeLabelPos_DraggingPath("bluePath", V_2_Y(md_Declarations.VOLH[Conversions.ToInteger(Name)]), 1);
            ChangeLabelValueR(V_2_Y(md_Declarations.VOLH[Conversions.ToInteger(Name)]), "bluePath");

            ChangeLabelPos_DraggingPath("purplePath", V_2_Y(md_Declarations.VOSH[Conversions.ToInteger(Name)]), 0);
            ChangeLabelValue(V_2_Y(md_Declarations.VOSH[Conversions.ToInteger(Name)]), "purplePath");
            Canvas.SetTop(firstLine, Math.Min(namePathMapping["bluePath"][0, 1], namePathMapping["RedPath"][0, 1]));
            firstLine.Height = 295 - Math.Min(namePathMapping["bluePath"][0, 1], namePathMapping["RedPath"][0, 1]);

            Canvas.SetTop(SecondLine, Math.Min(namePathMapping["bluePath"][2, 1], namePathMapping["RedPath"][2, 1]));
            SecondLine.Height = 295 - Math.Min(namePathMapping["bluePath"][2, 1], namePathMapping["RedPath"][2, 1]);
        }

        private void BottomLableCanvas_MouseMove(object sender, MouseEventArgs e)
        {

            DragEnd.Y = e.GetPosition(BottomLabelCanvas).Y;
            DragEnd.X = e.GetPosition(BottomLabelCanvas).X;
            if (ClickefObject is Canvas)
            {
                //labels of p1 and p2 dragging
                Canvas element = ClickefObject as Canvas;
                if (element.Name == "p1Canvas") //left one
                {
                    // The same ordering rule applies to the labels: P1 stays at or left of P2, and
                    // both stay within 0 to 616 px.
                    if (DragEnd.X <= p2Canvas.Margin.Left && DragEnd.X <= 616 && DragEnd.X >= 0)
                    {
                        p1Canvas.Margin = new Thickness(DragEnd.X, 0, 0, 0);
                        Canvas.SetLeft(firstLine, DragEnd.X);
                        md_Declarations.VOP1[Conversions.ToInteger(Name)] = (int)(Math.Round(X_2_P((float)DragEnd.X)));
                    }
                }
                else//right one
                {
                    if (DragEnd.X >= p1Canvas.Margin.Left && DragEnd.X <= 616 && DragEnd.X >= 0)
                    {
                        p2Canvas.Margin = new Thickness(DragEnd.X, 0, 0, 0);
                        Canvas.SetLeft(SecondLine, DragEnd.X);
                        md_Declarations.VOP2[Conversions.ToInteger(Name)] = (int)(Math.Round(X_2_P((float)DragEnd.X)));
                    }
                }
                SetAll();
                ChangeBotttomLAbelPos();
            }

        }
        private void SetAll()
        {
            double[,] redArr = new double[,]
            {
                {0,V_2_Y(md_Declarations.VOHL[Conversions.ToInteger(Name)]) },
                {Canvas.GetLeft(firstLine),V_2_Y(md_Declarations.VOHL[Conversions.ToInteger(Name)])},
                {Canvas.GetLeft(SecondLine),V_2_Y(md_Declarations.VOHH[Conversions.ToInteger(Name)])},
                {618,V_2_Y(md_Declarations.VOHH[Conversions.ToInteger(Name)])}
            };
            double[,] blueArr = new double[,]
            {
                {0,V_2_Y(md_Declarations.VOLL[Conversions.ToInteger(Name)]) },
                {Canvas.GetLeft(firstLine),V_2_Y(md_Declarations.VOLL[Conversions.ToInteger(Name)])},
                {Canvas.GetLeft(SecondLine),V_2_Y(md_Declarations.VOLH[Conversions.ToInteger(Name)])},
                {618,V_2_Y(md_Declarations.VOLH[Conversions.ToInteger(Name)])}
            };

            namePathMapping["bluePath"] = blueArr;
            namePathMapping["RedPath"] = redArr;

            string str_path = GetPathVal("bluePath");
            BluePath.Data = Geometry.Parse(str_path);

            str_path = GetPathVal("RedPath");
            redPath.Data = Geometry.Parse(str_path);

            string val_vosh = "M 0 " + Math.Round(V_2_Y(md_Declarations.VOSH[Conversions.ToInteger(Name)]), MidpointRounding.AwayFromZero).ToString(System.Globalization.CultureInfo.InvariantCulture) + " H 618";
            PurpelPath.Data = Geometry.Parse(val_vosh);


            ChangefirstOrSecondLine();
        }
        private void BottomCanvas_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            ClickefObject = null;
            if (UI != null)
            {
                UI.ReleaseMouseCapture();
            }
        }

        private void graphCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            DragEnd.Y = e.GetPosition(graphCanvas).Y;
            DragEnd.X = e.GetPosition(graphCanvas).X;
            if (ClickefObject is Path)
            {
                string newStr = string.Empty;
                Path pathobj = ClickefObject as Path;
                double[,] arr = new double[0, 0];
                if (pathobj.Name != "purplePath")
                {
                    // Dictionary keys must match the Path.Name strings exactly, including case.
                    // purplePath has no entry because it is a single horizontal line rebuilt from
                    // its y.
                    arr = namePathMapping[pathobj.Name];
                }
               
                if (pathobj.Name == "bluePath")
                {
                    // The lower bound of 20 keeps the curve about at or below the y of
                    // maxValueDrag (21.22).
                    if (DragEnd.Y >= 20 && DragEnd.Y <= graphCanvas.ActualHeight)
                    {
                        // The x position at press time picks the segment. Left of P1 moves points
                        // 0 and 1, right of P2 moves points 2 and 3, and a press between the
                        // breakpoints moves nothing.
                        if (DragEnd.X >= 0 && DragEnd.X <= Canvas.GetLeft(firstLine))
                        {
                            SetPath(pathobj.Name,0, arr[0,0],DragEnd.Y);
                            SetPath(pathobj.Name,1, arr[1,0],DragEnd.Y);

                            ChangeLabelPos_DraggingPath(pathobj.Name, DragEnd.Y, 0);
                            ChangeLabelValue(DragEnd.Y, "bluePath");

                        }
                        else if (DragEnd.X >= Canvas.GetLeft(SecondLine) && DragEnd.X <= graphCanvas.ActualWidth)
                        {
                            SetPath(pathobj.Name, 2, arr[2, 0], DragEnd.Y);
                            SetPath(pathobj.Name, 3, arr[3, 0], DragEnd.Y);

                            ChangeLabelPos_DraggingPath(pathobj.Name, DragEnd.Y, 1);
                            ChangeLabelValueR(DragEnd.Y, "bluePath");
                        }
                        else
                        {
                            return;
                        }
                    }
                    ChangefirstOrSecondLine();
                    pathobj.Data = Geometry.Parse(GetPathVal(pathobj.Name));
                }
                else if (pathobj.Name == "purplePath")
                {
                    if (DragEnd.Y >= 20 && DragEnd.Y <= graphCanvas.ActualHeight)
                    {
                        newStr = "M 0 " + DragEnd.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + " H 618";
                        // The raw y is stored as text in invariant culture.
                        Declaration.purplepath = DragEnd.Y.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        pathobj.Data = Geometry.Parse(newStr);
                        ChangeLabelPos_DraggingPath(pathobj.Name, DragEnd.Y,0);
                        ChangeLabelValue(DragEnd.Y, "purplePath");
                    }
                }
                else if (pathobj.Name == "RedPath")
                {
                    if (DragEnd.Y >= 20 && DragEnd.Y <= graphCanvas.ActualHeight)
                    {
                        if (DragEnd.X >= 0 && DragEnd.X <= Canvas.GetLeft(firstLine))
                        {
                            SetPath(pathobj.Name, 0, arr[0, 0], DragEnd.Y);
                            SetPath(pathobj.Name, 1, arr[1, 0], DragEnd.Y);

                            ChangeLabelPos_DraggingPath(pathobj.Name, DragEnd.Y, 0);
                            ChangeLabelValue(DragEnd.Y, "RedPath");

                        }
                        else if (DragEnd.X >= Canvas.GetLeft(SecondLine) && DragEnd.X <= graphCanvas.ActualWidth)
                        {
                            SetPath(pathobj.Name, 2, arr[2, 0], DragEnd.Y);
                            SetPath(pathobj.Name, 3, arr[3, 0], DragEnd.Y);

                            ChangeLabelPos_DraggingPath(pathobj.Name, DragEnd.Y, 1);
                            ChangeLabelValueR(DragEnd.Y, "RedPath");
                        }
                        else
                        {
                            return;
                        }
                        ChangefirstOrSecondLine();
                        pathobj.Data = Geometry.Parse(GetPathVal(pathobj.Name));
                    }
                }
            }
            else if (ClickefObject is Rectangle)
            {
                Rectangle lineRectangleObj = ClickefObject as Rectangle;
                double[,] arr = namePathMapping["RedPath"];
                double[,] arr1 = namePathMapping["bluePath"];


                // Each breakpoint may only move up to the other one, so P1 never passes P2.
                if (lineRectangleObj.Name == "FirstLine" && Canvas.GetLeft(SecondLine) >= DragEnd.X && DragEnd.X >= 0 && DragEnd.X <= graphCanvas.ActualWidth)
                {
                    Canvas.SetLeft(lineRectangleObj, DragEnd.X);
                    SetPath("RedPath", 1, DragEnd.X, arr[1, 1]);
                    SetPath("bluePath", 1, DragEnd.X, arr1[1, 1]);
                }
                else if (lineRectangleObj.Name == "SecondLine" && Canvas.GetLeft(firstLine) <= DragEnd.X && DragEnd.X <= graphCanvas.ActualWidth)
                {
                    Canvas.SetLeft(lineRectangleObj, DragEnd.X);
                    SetPath("RedPath", 2, DragEnd.X, arr[2, 1]);
                    SetPath("bluePath", 2, DragEnd.X, arr1[2, 1]);
                }

                redPath.Data = Geometry.Parse(GetPathVal("RedPath"));
                BluePath.Data = Geometry.Parse(GetPathVal("bluePath"));
                ChangeBotttomLAbelPos();
            }
            else
            {
            }
        }
        public float P_2_X(float val)
        {
            float retVal = 0;
            // Converts watts to x using the selected maximum power. For example, with max_thresh
            // 723, 361.5 W lands at x 309.7. The full width of 618 px is about 99.8 percent of
            // max_thresh. max_thresh must be nonzero before any call.
            retVal = 619.42f / max_thresh * val;         
            return retVal;
        }
        public float X_2_P(float val)
        {
            float retVal = 0;
            retVal = val *( max_thresh / (float)619.42);
            return retVal;
        }
        public float V_2_Y(float val)
        {
            float retVal = 0;
            // Maps a voltage onto the canvas so that minValueDrag sits at y 293.9 and maxValueDrag
            // at y 21.22, with higher voltages drawn higher. For example, with maxValueDrag 2048
            // the scale is 272.68/1888, about 0.1444 px per unit, so 1104 lands at about y 157.6.
            retVal = (minValueDrag - val) * (272.68f / (maxValueDrag - minValueDrag)) + 293.9f;
            return retVal;
        }
        public float Y_2_V(float val)
        {
            float retval = 0;
            if (val > 294)
                val = 294;
            // This is the inverse of V_2_Y. It is not truncated, so a y that maps to 1103.99 yields
            // 1103.99 and the callers round it to 1104; any y above 294 is treated as 294, which
            // gives about minValueDrag.
            retval = (float)((maxValueDrag - minValueDrag) / 272.68 * (293.9f - val) + minValueDrag);
            return retval;
        }

        private void MaxMinValues()
        {
            md_Conversion.Get_Val("VOUT_Set", Conversions.ToInteger(Name));
            maxValueDrag = (int)Math.Round(2048 * Math.Pow(2, md_Declarations.VOUT_Exponent[Conversions.ToInteger(Name)]));
            minValueDrag = 160;
        }
        private void ChangeBotttomLAbelPos()
        {
            // Children 0 and 1 are p1Canvas and p2Canvas, in XAML order.
            if (BottomLabelCanvas.Children[0] is Canvas canvasElement)
            {
                canvasElement.Margin = new Thickness(Canvas.GetLeft(firstLine), 0, 0, 0);
                var p1Canvas = canvasElement;
                if (p1Canvas.Children[0] is Label lable) 
                {
                    lable.Content = "P1 = " + (Math.Round(X_2_P((float)Canvas.GetLeft(firstLine)))).ToString() + " W";
                    // Every call writes both breakpoints to the device, so a drag sends one write
                    // per mouse move.
                    md_Declarations.VOP1[Conversions.ToInteger(Name)] = (int)(Math.Round(X_2_P((float)Canvas.GetLeft(firstLine))));
                    bool tstt = md_Conversion.Set_Val("VOP1 thresh", Conversions.ToInteger(Name));
                }
            }
            if (BottomLabelCanvas.Children[1] is Canvas canvasElement_1)
            {
                canvasElement_1.Margin = new Thickness(Canvas.GetLeft(SecondLine), 0, 0, 0);
                var p2Canvas = canvasElement_1;
                if (p2Canvas.Children[0] is Label lable)
                {
                    lable.Content = "P2 = " +( Math.Round(X_2_P((float)Canvas.GetLeft(SecondLine)))).ToString() + " W";
                    md_Declarations.VOP2[Conversions.ToInteger(Name)] = (int)(Math.Round(X_2_P((float)Canvas.GetLeft(SecondLine))));
                    bool tstt = md_Conversion.Set_Val("VOP2 thresh", Conversions.ToInteger(Name));
                }
            }
        }
        private void ChangeLabelPos_DraggingPath(String name, double y, int isRight)
        {
           // If no child matches, the position is set on this unattached canvas and nothing
           // visible moves.
           Canvas labelneedTobechnaged = new Canvas();
            if (isRight == 0)
            {
                if (name == "bluePath")
                {
                    if (LabelCanvas.Children[0] is Canvas blueCanvas)
                    {
                        labelneedTobechnaged = blueCanvas;
                    }
                }
                else if (name == "purplePath")
                {
                    if (LabelCanvas.Children[1] is Canvas purpleCanvas)
                    {
                        labelneedTobechnaged = purpleCanvas;
                    }
                }
                else
                {
                    if (LabelCanvas.Children[2] is Canvas redCanvas)
                    {
                        labelneedTobechnaged = redCanvas;
                    }
                }
            }
            else
            {
                if (name == "RedPath")
                {
                    // Right-side order is 0 for VOHH and 1 for VOLH. Any name other than RedPath
                    // goes to the VOLH label.
                    if (LabelCanvasRight.Children[0] is Canvas redCanvas)
                    {
                        labelneedTobechnaged = redCanvas;
                    }
                }
                else
                {
                    if (LabelCanvasRight.Children[1] is Canvas blueCanvas)
                    {
                        labelneedTobechnaged = blueCanvas;
                    }
                }
            }
            Canvas.SetTop(labelneedTobechnaged, y);
        }
        private void LableCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            LabelEnd.Y = e.GetPosition(LabelCanvas).Y;
           

            if (ClickefObject is Canvas)
            {
                Canvas element = ClickefObject as Canvas;
                if (LabelCanvas.Children[0] == element)
                {
                    if (LabelEnd.Y >= 24 && LabelEnd.Y <= LabelCanvas.ActualHeight +5)
                    {
                        Canvas.SetTop(element, LabelEnd.Y);
                        double[,] arr = new double[0,0];
                        arr = namePathMapping["bluePath"]; 
                        double diff = LabelEnd.Y - arr[0, 1];
                        ChangeLabelValue(arr[0, 1] + diff, "bluePath");
                        for (int i = 0; i < 2; i++)
                        {
                            SetPath("bluePath", i, arr[i,0], arr[i, 1] + diff);
                        }
                        BluePath.Data = Geometry.Parse(GetPathVal("bluePath"));
                    }
                }
                else if (LabelCanvas.Children[1] == element)
                {
                    if (LabelEnd.Y >= 24 && LabelEnd.Y <= LabelCanvas.ActualHeight + 5)
                    {

                        Canvas.SetTop(element, LabelEnd.Y);
                        string gg = "M 0 " + LabelEnd.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + " H 618";
                        PurpelPath.Data = Geometry.Parse(gg);
                        ChangeLabelValue(LabelEnd.Y, "PurpelPath");
                    }
                }
                else
                {
                    if (LabelEnd.Y >= 24 && LabelEnd.Y <= LabelCanvas.ActualHeight + 5)
                    {

                        Canvas.SetTop(element, LabelEnd.Y);
                        double[,] arr = new double[0, 0];
                        arr = namePathMapping["RedPath"];
                        double diff = LabelEnd.Y - arr[0, 1]; 
                        ChangeLabelValue(arr[0, 1] + diff, "RedPath");
                        for (int i = 0; i < 2; i++)
                        {
                            SetPath("RedPath", i, arr[i, 0], arr[i, 1] + diff);
                        }
                        redPath.Data = Geometry.Parse(GetPathVal("RedPath"));
                    }
                }
                ChangefirstOrSecondLine();

            }
            else
            {
            }
        }
        /// <summary>
        /// The dashed breakpoint markers start at whichever curve is higher at that point and run
        /// down to y 295. For example, red at y 60 and blue at y 200 give a top of 60 and a height
        /// of 235.
        /// </summary>
        private void ChangefirstOrSecondLine()
        {
            Canvas.SetTop(firstLine, Math.Min(namePathMapping["bluePath"][0, 1], namePathMapping["RedPath"][0, 1]));
            firstLine.Height = 295 - Math.Min(namePathMapping["bluePath"][0, 1], namePathMapping["RedPath"][0, 1]);
            Declaration.firstLineHeight = firstLine.Height;

            Canvas.SetTop(SecondLine, Math.Min(namePathMapping["bluePath"][2, 1], namePathMapping["RedPath"][2, 1]));
            SecondLine.Height = 295 - Math.Min(namePathMapping["bluePath"][2, 1], namePathMapping["RedPath"][2, 1]);
            Declaration.secondLineHeight = SecondLine.Height;
        }
        private string GetPathVal(string name)
        {
            // Builds "M x0 y0 L x1 y1 L x2 y2 L x3 y3" from the four points.
            string retVal = "M ";
            double[,] arr1 = namePathMapping[name];
            for (int i = 0; i < 4; i++)
            {
                // Invariant culture keeps '.' as the decimal separator. Geometry.Parse would
                // misread a locale comma as a coordinate separator.
                String x = arr1[i, 0].ToString(System.Globalization.CultureInfo.InvariantCulture) ;
                String y = arr1[i, 1].ToString(System.Globalization.CultureInfo.InvariantCulture);
                retVal += x + " " + y;
                if (i != 3)
                {
                    retVal += " L ";
                }
            }
            return retVal;
        }
        private void SetPath(string name, int ind, double x, double y)
        {
            // This writes into the array held in the dictionary, so callers that cached it see the
            // change.
            double[,] arr1 = namePathMapping[name];
            arr1[ind, 0] = x;
            arr1[ind, 1] = y;
        }
        private void graphCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clearing ClickefObject ends the drag. Each canvas has its own button-up handler
            // because capture routes the release through the canvas that holds the captured
            // element.
            ClickefObject = null;
            if (UI != null)
            {
                UI.ReleaseMouseCapture();
            }
        }
        private void graphCanvas_MouseLeftButtonUp_right(object sender, MouseButtonEventArgs e)
        {
            ClickefObject = null;
            if (UI != null)
            {
                UI.ReleaseMouseCapture();

            }
        }

        private void ChangeLabelValueR(double deltaY, string name)
        {
            maxValueDrag = (int)Math.Round(2048 * Math.Pow(2, md_Declarations.VOUT_Exponent[Conversions.ToInteger(Name)]));
            minValueDrag = 160;


            string t = string.Empty;
            // maxValueDrag is recomputed first so the conversion uses the current output exponent.
            labelRightVal[name] = Math.Round(Y_2_V((float)deltaY));
            int ind = 0;
            double tVal = Clamp((double)labelRightVal[name], minValueDrag, maxValueDrag);
            if (name == "RedPath")
            {
                ind = 0;
                t = "VOHH = ";
                md_Declarations.VOHH[Conversions.ToInteger(Name)] = (int)tVal;
                // Each call writes to the device immediately, once per mouse move while dragging.
                bool tstt = md_Conversion.Set_Val("VOHH thresh", Conversions.ToInteger(Name));
            }
            else if (name == "bluePath")
            {
                ind = 1;
                t = "VOLH = ";
                md_Declarations.VOLH[Conversions.ToInteger(Name)] = (int)tVal;
                bool tstt = md_Conversion.Set_Val("VOLH thresh", Conversions.ToInteger(Name));
            }
            if(LabelCanvasRight.Children[ind] is Canvas canvasElement_1)
            {
                var p2Canvas = canvasElement_1;
                if (p2Canvas.Children[0] is Label lable)
                {
                    lable.Content =t+ Math.Round(tVal) + " V";
                }
            }
        }
        private void ChangeLabelValue(double deltaY, string name)
        {
            maxValueDrag = (int)Math.Round(2048 * Math.Pow(2, md_Declarations.VOUT_Exponent[Conversions.ToInteger(Name)]));
            minValueDrag = 160;

            string t = string.Empty;
            labelLeftVal[name] = Math.Round(Y_2_V((float)deltaY));
            int ind = 0;
            double tVal = Clamp((double)labelLeftVal[name], minValueDrag, maxValueDrag);
            if (name == "RedPath")
            {
                ind = 2;
                t = "VOHL = ";
                // The left thresholds are stored as the clamped value, rounded away from zero, as
                // the right thresholds in ChangeLabelValueR are.
                md_Declarations.VOHL[Conversions.ToInteger(Name)] = (int)(Math.Round(tVal, MidpointRounding.AwayFromZero));
                bool tstt = md_Conversion.Set_Val("VOHL thresh", Conversions.ToInteger(Name));
            }
            else if (name == "bluePath")
            {
                ind = 0;
                t = "VOLL = ";
                md_Declarations.VOLL[Conversions.ToInteger(Name)] = (int)(Math.Round(tVal, MidpointRounding.AwayFromZero));
                bool tstt = md_Conversion.Set_Val("VOLL thresh", Conversions.ToInteger(Name));
            }
            else
            {
                ind = 1;
                t = "VOSH = ";
                md_Declarations.VOSH[Conversions.ToInteger(Name)] = (int)(Math.Round(tVal, MidpointRounding.AwayFromZero));
                bool tstt = md_Conversion.Set_Val("VOSH thresh", Conversions.ToInteger(Name));
            }
            if (LabelCanvas.Children[ind] is Canvas canvasElement_1)
            {
                var p2Canvas = canvasElement_1;
                if (p2Canvas.Children[0] is Label lable)
                {
                    lable.Content = t + Math.Round(tVal) + " V";
                }
            }          
        }
        private void DisableButton_Click(object sender, RoutedEventArgs e)
        {
           
            if (isClicked == 1)
            {
                lowerGrid.IsEnabled = true;
                lowerGrid.Background = Brushes.Transparent;
                opacity_mask.Background = Brushes.Transparent;
                graphCanvas.Opacity = 1.0;
                opacity_mask.Visibility = Visibility.Collapsed;
                EnabledButton.Content = "Smart Output Voltage Enabled";
            }
            else
            {
                lowerGrid.IsEnabled = false;
                opacity_mask.Background = Brushes.Gainsboro; 
                opacity_mask.Visibility = Visibility.Visible; 
                graphCanvas.Opacity = 0.5;
                EnabledButton.Content = "Smart Output Voltage Disabled";
            }
            // 1 means enabled. Every call, including the one at load, writes the value to the
            // device.
            md_Declarations.Smart_voltage_e[Conversions.ToInteger(Name)] = isClicked;
            bool tstt = md_Conversion.Set_Val("Smart volt", Conversions.ToInteger(Name));
            // The toggle happens after the write, so the value sent to the device is the state
            // just shown.
            isClicked ^= 1;
        }
        private void LabelCanvasRight_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            double newY = e.GetPosition(LabelCanvasRight).Y;
            if (ClickefObject is Canvas)
            {
                Canvas element = ClickefObject as Canvas;
                if (LabelCanvasRight.Children[1] == element)
                {
                    if (newY >= 21 && newY <= LabelCanvasRight.ActualHeight)
                    {
                        Canvas.SetTop(element, newY);
                        double[,] arr = new double[0, 0];
                        arr = namePathMapping["bluePath"];
                        // A right label drag shifts points 2 and 3 by the offset measured from
                        // point 2.
                        double diff = newY - arr[2, 1];
                        ChangeLabelValueR(newY, "bluePath");
                        for (int i = 2; i < 4; i++)
                        {
                            SetPath("bluePath", i, arr[i, 0], arr[i, 1] + diff);
                        }
                        BluePath.Data = Geometry.Parse(GetPathVal("bluePath"));
                    }
                }
                else
                {
                    if (newY >= 21 && newY <= LabelCanvasRight.ActualHeight)
                    {
                        Canvas.SetTop(element, newY);
                        double[,] arr = new double[0, 0];
                        arr = namePathMapping["RedPath"];
                        double diff = newY - arr[2, 1];
                        ChangeLabelValueR(newY, "RedPath");
                        for (int i = 2; i < 4; i++)
                        {
                            SetPath("RedPath", i, arr[i, 0], arr[i, 1] + diff);
                        }
                        redPath.Data = Geometry.Parse(GetPathVal("RedPath"));
                    }
                }
                ChangefirstOrSecondLine();
            }
            else
            {
            }
        }

        /// <summary>
        /// Capturing the mouse on the pressed element keeps move and button-up events routed
        /// through that element's parent canvas even after the pointer leaves it. So each canvas's
        /// move handler sees only drags that started on its own children, and its range checks are
        /// what keep the drag inside the graph.
        /// </summary>
        private void Path_MouseLeftDown(object sender, MouseButtonEventArgs e)
        {
            UIElement element = sender as UIElement;
            UI = element;

            DragStart.X = e.GetPosition(this).X;
            DragStart.Y = e.GetPosition(this).Y;


            UI.CaptureMouse();
            ClickefObject = element;
        }
        private void Path_MouseLeftDown_right(object sender, MouseButtonEventArgs e)
        {
            UIElement element = sender as UIElement;
            UI1 = element;

            DragStart.X = e.GetPosition(this).X;
            DragStart.Y = e.GetPosition(this).Y;


            UI1.CaptureMouse();
            ClickefObject = element;
        }
        private Rectangle CreateRectangle()
        {
            Rectangle result;
            var rectangle = new Rectangle();
            rectangle.Width = 1;
            rectangle.Height = 297;
            rectangle.StrokeDashArray = new DoubleCollection(new double[] { 1, 2 });
            result = rectangle;
            return result;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs again on load, re-reading both line thresholds and repositioning the lines.
            SuperHighLineChange();
        }
        private void  SuperHighLineChange( )
        {
            md_Conversion.Get_Val("SHILine thresh", Conversions.ToInteger(Name));
            md_Conversion.Get_Val("HILine thresh", Conversions.ToInteger(Name));
            SuperHIghLine_lbl.Content = "--------- Super High Line =" + (int)(md_Declarations.SHILine[Conversions.ToInteger(Name)]) + " V rms[" + (int)(md_Declarations.SHILine[Conversions.ToInteger(Name)] * 1.414) + " V pk]";
            HighLine_lbl.Content = "--------- High Line =" + (int)(md_Declarations.HILine[Conversions.ToInteger(Name)]) + " V rms[" + (int)(md_Declarations.HILine[Conversions.ToInteger(Name)] * 1.414) + " V pk]";
            maxValueDrag = (int)Math.Round(2048 * Math.Pow(2, md_Declarations.VOUT_Exponent[Conversions.ToInteger(Name)]));
            minValueDrag = 160;
            // Multiplying by 1.414 converts rms to peak. For example, 265 V rms gives 374 V pk.
            // The result is clamped so the line stays inside the plot.
            float his_val = (float)(md_Declarations.HILine[Conversions.ToInteger(Name)] * 1.414);
            float shis_val = (float)(md_Declarations.SHILine[Conversions.ToInteger(Name)] * 1.414);

             his_val = Math.Min(Math.Max(his_val, minValueDrag), maxValueDrag);
             shis_val = Math.Min(Math.Max(shis_val, minValueDrag), maxValueDrag);

            double his_y = V_2_Y(his_val);
            double shis_y= V_2_Y(shis_val);

            Canvas.SetTop(lineGreen, (int)his_y);
            Canvas.SetTop(linered, (int)shis_y);
        }
        private Rectangle CreateRectanglerow()
        {
            Rectangle result;
            var rectangle = new Rectangle();
            rectangle.Width = 618;
            rectangle.Height = 1;
            rectangle.StrokeDashArray = new DoubleCollection(new double[] { 1, 2 });

            result = rectangle;
            return result;
        }

        private Path CreatePath(Brush clr, string name)
        {
            Path path_obj = new Path();
            path_obj.Stroke = clr;
            path_obj.StrokeThickness = 5;
            path_obj.Name = name;
            // Paths are added in creation order, so later paths draw above earlier ones.
            graphCanvas.Children.Add(path_obj);
            return path_obj;
        }
        private void FillComboBox() 
        {
            if (md_Declarations.Dev_Type == "ADP1047")
            {
               ComboArray= new int[] {   180, 361, 723, 1447, 2895, 5791,11582};
            }
            else if (md_Declarations.Dev_Type == "ADP1048") 
            {
                if (md_Declarations.Topo[0] == 0)
                {
                    ComboArray = new int[] {360, 722, 1446, 2894, 5790, 11582, 23704 };
                }
                else
                {
                    ComboArray = new int[] { 69480, 138961, 277922, 555844, 1111688, 1667531, 2223375 };
                }
            }
            foreach (int item in ComboArray)
            {
                MaxpowerComboBox.Items.Add(item.ToString());
            }

        }

        private void SaveData()
        {
            Declaration.redArr = namePathMapping["RedPath"];
            Declaration.blueArr = namePathMapping["bluePath"];
            Declaration.Val2888=Declaration.keyValuePairs["2888"];
            Declaration.Val2166 = Declaration.keyValuePairs["2166"];
            Declaration.Val1444 = Declaration.keyValuePairs["1444"];
            Declaration.Val722 = Declaration.keyValuePairs["722"] ;
            Declaration.Val361 = Declaration.keyValuePairs["361"] ;
            Declaration.Val181 = Declaration.keyValuePairs["180"] ;
            Declaration.Val90 = Declaration.keyValuePairs["90"];

        }
        private void CloseButton(object sender, RoutedEventArgs e)
        {
            // The selected index is kept so the next instance can restore it in its constructor.
            md_Declarations.MaxPowerCmb= MaxpowerComboBox.SelectedIndex;  
            this.Visibility = Visibility.Collapsed;
            // The main window must be a MainWindow. This button's name identifies which footer
            // button to remove.
            Window window = Application.Current.MainWindow;
            (window as MainWindow).FooterButtonRemove((sender as Button).Name.ToString());

        }
    }
}
