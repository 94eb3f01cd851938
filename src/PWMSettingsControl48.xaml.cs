using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using static ADP1047_Project.VisualTreeSearch;

namespace ADP1047_Project
{
    /// <summary>
    /// Interaction logic for PWMSettingsControl48.xaml
    /// </summary>
    public partial class PWMSettingsControl48 : UserControl
    {
        /// <summary>
        /// Vertex tables of the two output waveforms, keyed by path name; GetPath turns a table
        /// into path markup.
        /// </summary>
        Dictionary<string, double[,]> namePath = new Dictionary<string, double[,]>();

        /// <summary>
        /// Device index as text. Every per-device array is indexed by Convert.ToInt32(Name), here
        /// 0. This field hides the inherited FrameworkElement.Name.
        /// </summary>
        string Name = "0";

        // Fields to store the current position or mouse state
        private bool isDragging;
        private bool isDragging_OUT;
        private Point lastMousePosition;
        private Point lastMousePosition_OUT;
        private bool issetup = false;
        private double deltaX = 0.0;
        private double CurrPos = 165.0;
        private double objStartPos = 0.0;
        /// <summary>
        /// Control X of each edge plus 281, used as the ±5 px drag start target; UpdateCurrentValue
        /// refreshes these.
        /// </summary>
        private double CurrPosA = 281.0;
        private double CurrPosA2 = 352.0;
        private double CurrPosB = 281.0;
        private double CurrPosB2 = 352.0;
        private double TrA1 = 0.0;
        private double Tf1 = 5.12;
        private double TrB1 = 0.0;
        private double Tf2 = 5.12;
        /// <summary>
        /// The element pressed last, or null outside a drag. Its type, Path or Canvas, decides
        /// which move handler acts.
        /// </summary>
        private object ClickefObject;
        private UIElement UI;
        Path rightArrow;
        Path leftArrow;
        bool Variable_Change = false;
        bool Setup = false;

        bool A1 = true;
        bool A2 = true;

        private float MR1 = 0;
        private  float MF1 = 0F;
        float MR2 = 0;
        float MF2 = 0;

        public PWMSettingsControl48()
        {
            InitializeComponent();
            BasicInitial();
            OutAStackPanel.PreviewMouseLeftButtonDown += StackPanel_MouseLeftButtonDown;
            OutAStackPanelTf.PreviewMouseLeftButtonDown += StackPanel_MouseLeftButtonDown;
            // This is set last because cmb_Gain's handler ignores selection changes until now.
            // Loading the box during construction therefore neither writes Ibal_Gain nor marks a
            // change.
            issetup = true;
        }

        private void BasicInitial() 
        {
            cmb_Freq.Items.Clear();
            // Insert items at the beginning of the combobox
            for (int i = 0; i <= 63; i++)
            {
                // There are 64 frequency choices. The list index is the register code stored in
                // SwitchFreq_Reg, and the text is the converted frequency rounded to 0.1.
                cmb_Freq.Items.Insert(i, Math.Round(md_Conversion.SF_Conversion(i), 1));
            }

            // Insert items at the beginning of the combobox
            cmb_SFreq.Items.Clear();
            for (int i = 0; i <= 63; i++)
            {
                cmb_SFreq.Items.Insert(i, Math.Round(md_Conversion.SF_Conversion(i), 1));
            }

            cmb_MONT.Items.Clear();
            for (int i = 0; i <= 15; i++)
            {
                // Min ON choices run from 0 to 1200 ns in 80 ns steps; the index is stored, not
                // the ns value.
                cmb_MONT.Items.Insert(i, i * 80);
            }            
            cmb_Gain.Items.Clear();
            for (int i = 0; i <= 127; i++)
            {
                cmb_Gain.Items.Insert(i, i);
            }
            cmb_MOFT.Items.Clear();
            for (int i = 0; i <= 15; i++)
            {
                // Min OFF index 0 is listed as 40 ns; the others are index × 80 ns.
                if (i == 0)
                {
                    cmb_MOFT.Items.Insert(i, 40);
                }
                else
                {
                    cmb_MOFT.Items.Insert(i, i * 80);
                }
            }
            cmb_FreqDith.Items.Clear();
            for (int i = 0; i <= 127; i++)
            {
                // Dithering choices run from 0 to 5.08 us in 0.04 us steps; the index is stored.
                cmb_FreqDith.Items.Insert(i, Math.Round(i * 0.04, 2));
            }       
            Get_Values();
        }

        private void Get_Values() 
        {
            // If a read fails, Win_Setup is skipped and the controls are not loaded. The graph is
            // still drawn from the values already in md_Declarations.
            if (Read_Values())
            {
                Win_Setup();
                // Win_Setup changes combo selections, which runs handlers that set
                // Variable_Change. Clearing it afterwards keeps values just read from the device
                // from triggering the unsaved-changes prompt on close.
                Variable_Change = false;
            }
            InitializeGraph();
        }

        private bool Read_Values()
        {
            // Reads stop at the first failure, leaving the later registers unread.
            if (!md_Conversion.Get_Val("SwitchFreq", Convert.ToInt32(Name))) return false;
            if (!md_Conversion.Get_Val("ModE",Convert.ToInt32(Name))) return false;
            if (!md_Conversion.Get_Val("ModS", Convert.ToInt32(Name))) return false;
            if (!md_Conversion.Get_Val("OUTA_R", Convert.ToInt32(Name))) return false;
            if (!md_Conversion.Get_Val("OUTA_F", Convert.ToInt32(Name))) return false;
            if (!md_Conversion.Get_Val("OUTB_R", Convert.ToInt32(Name))) return false;
            if (!md_Conversion.Get_Val("OUTB_F", Convert.ToInt32(Name))) return false;
            if (!md_Conversion.Get_Val("PWMD", Convert.ToInt32(Name))) return false;
            if (!md_Conversion.Get_Val("Freq Dith", Convert.ToInt32(Name))) return false;
            if (!md_Conversion.Get_Val("Freq Dith time", Convert.ToInt32(Name))) return false;
            if (!md_Conversion.Get_Val("Smart Freq T", Convert.ToInt32(Name))) return false;
            if (!md_Conversion.Get_Val("Smart Freq E", Convert.ToInt32(Name))) return false;
            if (!md_Conversion.Get_Val("Min ON", Convert.ToInt32(Name))) return false;
            if (!md_Conversion.Get_Val("Min OFF", Convert.ToInt32(Name))) return false;
            if (!md_Conversion.Get_Val("Ibal Enable", Convert.ToInt32(Name))) return false;
            if (!md_Conversion.Get_Val("Ibal Gain", Convert.ToInt32(Name))) return false;
            if (!md_Conversion.Get_Val("SyncE", Convert.ToInt32(Name))) return false;
            if (!md_Conversion.Get_Val("SyncFreqDiv", Convert.ToInt32(Name))) return false;
            if (!md_Conversion.Get_Val("SyncDel", Convert.ToInt32(Name))) return false;
            return true;
        }

        /// <summary>
        /// Maps a time in us to canvas pixels, with one switching period (1000 / kHz us) spanning
        /// 142.2 px. At 200 kHz the period is 5 us, so 2.5 us gives 71.1 px and 7 us is clamped to
        /// 142.2 px.
        /// </summary>
        public float Time_2_X(float time) 
        {
            float X = 0;
            // Times past one period are clamped to the period, so X never exceeds 142.2.
            if (time > (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)])) time = (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)]);
            X = (time * 142.2F * md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)] / 1000);
            return X;
        }
        public float Time_2_X_S(float time)
        {
            float X = 0;
            X = (time * 143.3F * md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)] / 1000);
            return X;
        }
        /// <summary>
        /// Inverse of Time_2_X, snapped to 0.04 us steps: rounding time/40 to three decimals and
        /// multiplying back by 40 keeps multiples of 0.04. At 200 kHz, 50 px gives 1.758 us, then
        /// 0.044 × 40 = 1.76 us.
        /// </summary>
        public float X_2_Time(float x) 
        {
            float time = 0;
            time = (x*1000) / (142.2F * md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)]);
            time = (float)Math.Round(time/40,3);
            time = time * 40;
            time = (float)Math.Round(time, 3);
            return time;
        }
        public float X_2_Time_S(float x)
        {
            float time = 0;
            time = ((226-x) * 1000) / (200 * md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)]);
            time = syncdel_round(time.ToString());
            return time;
        }
        /// <summary>
        /// Converts a sync delay in us to the sync waveform's left offset. The largest delay, 1.125
        /// periods, moves it 165 px left. At 200 kHz that maximum is 5.625 us, so 2 us gives about
        /// -58.7 px.
        /// </summary>
        private float T_SYncX(float val)
        {
            float del = (float)(((1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)]) * 1.125));
            return ((-165 / del) * val);
        }
        /// <summary>
        /// Inverse of T_SYncX: an offset of -165 px reads back as 1.125 periods, and any positive
        /// offset as a negative delay.
        /// </summary>
        private float X_SYncT(float val)
        {
            float del = (float)(((1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)]) * 1.125));
            return (del / (-165)) * val;
        }
        /// <summary>
        /// Snaps a delay to 40 ns steps and caps it at 327. For example, 5.625 is round(140.625) =
        /// 141 steps, which gives 5.64.
        /// </summary>
        private float syncdel_round(string val)
        {
            float valRD = 0;
            string[] sp = new string[2];
            int res;
            int ind = Microsoft.VisualBasic.Strings.InStr(val, ".");
            if (ind != 0 || Microsoft.VisualBasic.Information.IsNumeric(val))
            {
                res = (int)Math.Round(Convert.ToDouble(val) * 1000 / 40);
                res = res * 40;
                valRD = (float)Math.Round(res / 1000d, 2);
            }
            if (valRD > 327) valRD = 327;
            return valRD;
        }

        private void Win_Setup() 
        {
            Setup = true;
            // Edge pixel positions are computed before cmb_Freq.Text is set below, because the
            // frequency handler fired by that assignment converts these X values back into times.
            md_Declarations.OUTA_X[0, Convert.ToInt32(Name)] = Time_2_X(md_Declarations.OUTA_T[0, Convert.ToInt32(Name)]);
            md_Declarations.OUTA_X[1, Convert.ToInt32(Name)] = Time_2_X(md_Declarations.OUTA_T[1, Convert.ToInt32(Name)]);
            md_Declarations.OUTB_X[0, Convert.ToInt32(Name)] = Time_2_X(md_Declarations.OUTB_T[0, Convert.ToInt32(Name)]);
            md_Declarations.OUTB_X[1, Convert.ToInt32(Name)] = Time_2_X(md_Declarations.OUTB_T[1, Convert.ToInt32(Name)]);

            // Register values are used as item indexes. They must stay within the ranges filled in
            // BasicInitial (0–63 for both frequencies, 0–15 for min on/off, 0–127 for dithering),
            // or the indexer throws.
            cmb_Freq.Text = Convert.ToString(cmb_Freq.Items[md_Declarations.SwitchFreq_Reg[Convert.ToInt32(Name)]]);
            cmb_SFreq.Text = Convert.ToString(cmb_SFreq.Items[md_Declarations.Smart_freq_T[Convert.ToInt32(Name)]]);
            cmb_MONT.Text = Convert.ToString(cmb_MONT.Items[md_Declarations.Min_ON[Convert.ToInt32(Name)]]);
            cmb_MOFT.Text = Convert.ToString(cmb_MOFT.Items[md_Declarations.Min_OFF[Convert.ToInt32(Name)]]);
            // The sense bit follows the chosen edge: rising-edge modulation forces ModS[0] false
            // and falling-edge modulation forces ModS[1] true. Otherwise the device value is kept.
            md_Declarations.ModS[0, Convert.ToInt32(Name)] = Convert.ToBoolean(Microsoft.VisualBasic.Interaction.IIf(md_Declarations.ModE[0, Convert.ToInt32(Name)] == true, false, md_Declarations.ModS[0, Convert.ToInt32(Name)]));
            md_Declarations.ModS[1, Convert.ToInt32(Name)] = Convert.ToBoolean(Microsoft.VisualBasic.Interaction.IIf(md_Declarations.ModE[1, Convert.ToInt32(Name)] == true, true, md_Declarations.ModS[1, Convert.ToInt32(Name)]));
            rdbt_REM1.IsChecked = md_Declarations.ModE[0, Convert.ToInt32(Name)];
            rdbt_FEM1.IsChecked = md_Declarations.ModE[1, Convert.ToInt32(Name)];
            // The modulation box is ticked when either edge is enabled.
            ckbx_NM1.IsChecked = Convert.ToBoolean(Microsoft.VisualBasic.Interaction.IIf(md_Declarations.ModE[0, Convert.ToInt32(Name)] == true || md_Declarations.ModE[1, Convert.ToInt32(Name)] == true, true, false));
            md_Declarations.ModS[2, Convert.ToInt32(Name)] = Convert.ToBoolean(Microsoft.VisualBasic.Interaction.IIf(md_Declarations.ModE[2, Convert.ToInt32(Name)] == true, false, md_Declarations.ModS[2, Convert.ToInt32(Name)]));
            md_Declarations.ModS[3, Convert.ToInt32(Name)] = Convert.ToBoolean(Microsoft.VisualBasic.Interaction.IIf(md_Declarations.ModE[3, Convert.ToInt32(Name)] == true, true, md_Declarations.ModS[3, Convert.ToInt32(Name)]));
            ckbx_Ibal.IsChecked = md_Declarations.Ibal_Enable[Convert.ToInt32(Name)];
            ckbx_DA.IsChecked = md_Declarations.PWMD[0, Convert.ToInt32(Name)];
            ckbx_DB.IsChecked = md_Declarations.PWMD[1, Convert.ToInt32(Name)];
            // Only one advanced mode can be shown. If the device reports any two of sync,
            // dithering and smart frequency together, all three are cleared and None is selected.
            if (md_Declarations.SyncE[Convert.ToInt32(Name)] == true)
            {
                if (md_Declarations.Freq_Dith[Convert.ToInt32(Name)] == true)
                {
                    rdbt_None.IsChecked = true;
                    Reset_Advn_Val();
                }
                else if (md_Declarations.Smart_freq_E[Convert.ToInt32(Name)] == true)
                {
                    rdbt_None.IsChecked = true;
                    Reset_Advn_Val();
                }
                else
                {
                    rdbt_Sy.IsChecked = true;
                }
            }
            else if (md_Declarations.Freq_Dith[Convert.ToInt32(Name)] == true)
            {
                if (md_Declarations.Smart_freq_E[Convert.ToInt32(Name)] == true)
                {
                    rdbt_None.IsChecked = true;
                    Reset_Advn_Val();
                }
                else
                {
                    rdbt_FD.IsChecked = true;
                }
            }
            else if (md_Declarations.Smart_freq_E[Convert.ToInt32(Name)] == true)
            {
                rdbt_SF.IsChecked = true;
            }
            else
            {
                rdbt_None.IsChecked = true;
            }
            // The grey overlay covers the sync waveform whenever synchronization is off.
            Synv_rect.Visibility = (Microsoft.VisualBasic.Interaction.IIf(md_Declarations.SyncE[Convert.ToInt32(Name)], 0, 1).ToString() == "1") ? Visibility.Visible : Visibility.Collapsed;
            cmb_SyncFreqDiv.SelectedIndex = md_Declarations.SyncFreqDiv[Convert.ToInt32(Name)];
            cmb_SyncFreqDiv.IsEnabled = rdbt_Sy.IsChecked.Value;

            cmb_SFreq.IsEnabled = rdbt_SF.IsChecked.Value;
            cmb_FreqDith.Text = Convert.ToString(cmb_FreqDith.Items[md_Declarations.Freq_Dith_time[Convert.ToInt32(Name)]]);
            cmb_FreqDith.IsEnabled = rdbt_FD.IsChecked.Value;

            cmb_Gain.SelectedIndex = md_Declarations.Ibal_Gain[Convert.ToInt32(Name)];
            ckbx_Ibal.IsChecked = md_Declarations.Ibal_Enable[Convert.ToInt32(Name)];
            cmb_Gain.IsEnabled = md_Declarations.Ibal_Enable[Convert.ToInt32(Name)];
            Setup = false;
        }

        private void Reset_Advn_Val() 
        {
            md_Declarations.SyncE[Convert.ToInt32(Name)] = false;
            md_Declarations.Freq_Dith[Convert.ToInt32(Name)] = false;
            md_Declarations.Smart_freq_E[Convert.ToInt32(Name)] = false;
            Variable_Change = true;
        }

        private void InitializeGraph() 
        {
            Rectangle r ;
            for (int i = 1; i < 8; i++)
            {
                r = CreateRectangle();
                r.Stroke = Brushes.Gray;
                Sync_Canvas.Children.Add(r);
                // Seven dashed markers, 71.7 px apart, starting at 21.7 px.
                Canvas.SetLeft(r, (i * 71.7) - 50);
            }
            for (int i = 1; i < 5; i++)
            {
                Rectangle rect = CreateRectangle();
                rect.Stroke = Brushes.Gray;
                Rectangle rect2 = CreateRectangle();
                rect2.Stroke = Brushes.Gray;
                OUTA_Canvas.Children.Add(rect);
                OUTB_Canvas.Children.Add(rect2);
                // Four markers, at 71.7, 143.4, 215.1 and 286.8 px.
                Canvas.SetLeft(rect, (i * 71.7));
                Canvas.SetLeft(rect2, (i * 71.7));
            }
            // Vertices are (x, y) in canvas pixels, with y 50 low and y 10 high. Rows 1–4 are the
            // rising and falling edge of one period and rows 5–8 the same edges again; SetPathAB
            // places the later ones 142.2 px on, one period being 142.2 px.
            namePath["Scrolling_PathA"] = new double[,] { { 0, 50 }, { md_Declarations.OUTA_X[0, Convert.ToInt32(Name)], 50 }, { md_Declarations.OUTA_X[0, Convert.ToInt32(Name)], 10 }, { md_Declarations.OUTA_X[1, Convert.ToInt32(Name)], 10 }, { md_Declarations.OUTA_X[1, Convert.ToInt32(Name)], 50 }, { 142.2 + md_Declarations.OUTA_X[0, Convert.ToInt32(Name)], 50 }, { 142.2 + md_Declarations.OUTA_X[0, Convert.ToInt32(Name)], 10 }, { 213.3 + md_Declarations.OUTA_X[1, Convert.ToInt32(Name)], 10 }, { 213.3 + md_Declarations.OUTA_X[1, Convert.ToInt32(Name)], 50 }, { 287, 50 } };
            // OUTB's table has 12 rows. SetPathAB rewrites its x values from OUTA's edges shifted
            // by 71.7 px, and rows 0–2 carry the tail of the previous period's pulse.
            namePath["Scrolling_PathB"] = new double[,] { {0,10},{md_Declarations.OUTA_X[1, Convert.ToInt32(Name)] - 142.2,10} ,{md_Declarations.OUTA_X[1, Convert.ToInt32(Name)] - 142.2,50},{71.7+ md_Declarations.OUTA_X[0, Convert.ToInt32(Name)], 50}, {71.7+ md_Declarations.OUTA_X[0, Convert.ToInt32(Name)], 10}, {71.7+ md_Declarations.OUTA_X[1, Convert.ToInt32(Name)], 10}, {71.7+ md_Declarations.OUTA_X[1, Convert.ToInt32(Name)], 50}, {213.9+ md_Declarations.OUTA_X[0, Convert.ToInt32(Name)], 50}, {213.9+ md_Declarations.OUTA_X[0, Convert.ToInt32(Name)], 10}, {285+ md_Declarations.OUTA_X[1, Convert.ToInt32(Name)], 10},{285+ md_Declarations.OUTA_X[1, Convert.ToInt32(Name)], 50}, { 287, 50 }};
            if (md_Declarations.Topo[Convert.ToInt32(Name)] == 1)
            {
                // The same array object is stored under both keys, not a copy, so with Topo 1
                // every write through Scrolling_PathA also moves the OUTB trace.
                namePath["Scrolling_PathB"] = namePath["Scrolling_PathA"];
            }
            SetPathAB();
            // Places the slider 244.75 px right of the sync waveform's offset, its XAML position
            // at zero delay.
            SliderarrowCanvas.Margin = new Thickness(Canvas.GetLeft(scrollingPath) + 212 + 32.75, 50, 0, 0);
            OUTAarrowCanvas2.Margin = new Thickness(md_Declarations.OUTA_X[1, Convert.ToInt32(Name)] - 20, 25, 0, 0);
            OUTAarrowCanvas.Margin = new Thickness(md_Declarations.OUTA_X[0, Convert.ToInt32(Name)] - 20, 25, 0, 0);
            synLable.Content = "Delay =" + md_Declarations.SyncDel[Convert.ToInt32(Name)].ToString("F2") + "us";
            double del = md_Declarations.SyncDel[Convert.ToInt32(Name)];
            double shift = (del * 166) / 11.52F;
            Canvas.SetLeft(scrollingPath, T_SYncX((float)del));
            double xVal = Canvas.GetLeft(scrollingPath);
            synLine.X2 = 165 + xVal;
            CurrPos = 193.4 + shift;
            ChangeRisingEdge(OutARising);
            FallingEdgeChange(OutAFalling);

            // Rising is applied after falling, so its settings win if both radio buttons report
            // checked.
            if (ckbx_NM1.IsChecked == true)
            {
                if (rdbt_FEM1.IsChecked == true)
                {
                    md_Declarations.ModE[1, Convert.ToInt32(Name)] = true;
                    md_Declarations.ModS[1, Convert.ToInt32(Name)] = true;
                    md_Declarations.ModE[0, Convert.ToInt32(Name)] = false;
                    OutAFalling.Visibility = Visibility.Visible;
                    OutARising.Visibility = Visibility.Collapsed;
                    OutBFalling.Visibility = Visibility.Visible;
                    OutBRising.Visibility = Visibility.Collapsed;
                }
            }
            if (ckbx_NM1.IsChecked == true)
            {
                if (rdbt_REM1.IsChecked == true)
                {
                    md_Declarations.ModE[0, Convert.ToInt32(Name)] = true;
                    md_Declarations.ModS[0, Convert.ToInt32(Name)] = false;
                    md_Declarations.ModE[1, Convert.ToInt32(Name)] = false;
                    OutAFalling.Visibility = Visibility.Collapsed;
                    OutARising.Visibility = Visibility.Visible;
                    OutBFalling.Visibility = Visibility.Collapsed;
                    OutBRising.Visibility = Visibility.Visible;
                }
            }
            MiddleLineVisiblity();
        }    

        Rectangle CreateRectangle()
        {
            // A 1 px wide, 50 px tall rectangle dashed 1 on, 2 off, used as a vertical grid
            // marker.
            Rectangle rectangle = new Rectangle { Width = 1, Height = 50 , StrokeDashArray= new DoubleCollection() { 1, 2 } };
            return rectangle;
        }

        private void Path_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Get the selected path and translate transform
            UIElement ui = sender as UIElement;
            UI = ui;
            // Store the current mouse position
            lastMousePosition.X = e.GetPosition(this).X;
            lastMousePosition.Y = e.GetPosition(this).Y;
            // objStartPos is the press X in control coordinates, and edge drags add the pointer
            // delta to it. The capture that follows keeps move and up events coming to this
            // element when the pointer leaves it.
            objStartPos = e.GetPosition(this).X;
            // Enable dragging
            UI.CaptureMouse();
            ClickefObject = ui;
        }    
        
        private void StackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            StackPanel selectedStackPanel = sender as StackPanel;        
            if (selectedStackPanel != null)
            {
                // These buttons have no Click handler. The preview press on the row is matched to
                // a button, and its "<" or ">" content selects the direction.
                Button? button = FindVisualParent<Button>(e.OriginalSource as DependencyObject);
                if (button != null)
                {
                    Path p = Scrolling_PathA;             
                    if (selectedStackPanel.Name == "OutAStackPanel")
                    {
                        if (button.Content.ToString() == "<")
                        {
                            // The threshold is 0.039 because (float)0.04 is slightly below the
                            // double 0.04, and a stored 0.04 must still step down to 0. Anything
                            // smaller is clamped at 0.
                            if (md_Declarations.OUTA_T[0, Convert.ToInt32(Name)] > 0.039)
                            {
                                md_Declarations.OUTA_T[0, Convert.ToInt32(Name)] = md_Declarations.OUTA_T[0, Convert.ToInt32(Name)] - (float)0.04;
                            }
                            else
                            {
                                md_Declarations.OUTA_T[0, Convert.ToInt32(Name)] = (float)0.0;
                            }
                        // Rounding to three decimals drops the drift from repeated float additions
                        // of 0.04, e.g. 0.120000005 back to 0.12.
                        md_Declarations.OUTA_T[0, Convert.ToInt32(Name)] = (float) Math.Round(md_Declarations.OUTA_T[0, Convert.ToInt32(Name)],3);
                        }
                        else
                        {
                            // The upper limit is one period, 1000 / kHz us, and the last step
                            // lands exactly on it.
                            if (md_Declarations.OUTA_T[0, Convert.ToInt32(Name)] < (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)]) - 0.039F)
                            {
                                md_Declarations.OUTA_T[0, Convert.ToInt32(Name)] = md_Declarations.OUTA_T[0, Convert.ToInt32(Name)] + (float)0.04;
                            }
                            else
                            {
                                md_Declarations.OUTA_T[0, Convert.ToInt32(Name)] = (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)]);
                            }
                            md_Declarations.OUTA_T[0, Convert.ToInt32(Name)] = (float)Math.Round(md_Declarations.OUTA_T[0, Convert.ToInt32(Name)], 3);
                        }                      
                        md_Declarations.OUTA_X[0, Convert.ToInt32(Name)] = Time_2_X(md_Declarations.OUTA_T[0,Convert.ToInt32(Name)]);
                        md_Declarations.OUTA_X[1, Convert.ToInt32(Name)] = Time_2_X(md_Declarations.OUTA_T[1, Convert.ToInt32(Name)]);
                        Setup_Label("AR");
                        SetPathAB();
                        ChangeRisingEdge(OutARising);
                        FallingEdgeChange(OutAFalling);
                    }
                    else if (selectedStackPanel.Name == "OutAStackPanelTf")
                    {
                        if (button.Content.ToString() == "<")
                        {
                            md_Declarations.OUTA_T[1, Convert.ToInt32(Name)] = Convert.ToSingle(Microsoft.VisualBasic.Interaction.IIf(md_Declarations.OUTA_T[1, Convert.ToInt32(Name)] > 0.039, md_Declarations.OUTA_T[1, Convert.ToInt32(Name)] - 0.04, 0));
                            md_Declarations.OUTA_T[1, Convert.ToInt32(Name)] = (float)Math.Round(md_Declarations.OUTA_T[1, Convert.ToInt32(Name)], 3);
                        }
                        else
                        {
                            md_Declarations.OUTA_T[1, Convert.ToInt32(Name)] = Convert.ToSingle(Microsoft.VisualBasic.Interaction.IIf(md_Declarations.OUTA_T[1, Convert.ToInt32(Name)] < (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)]) - 0.039, md_Declarations.OUTA_T[1, Convert.ToInt32(Name)] + 0.04, (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)])));
                            md_Declarations.OUTA_T[1, Convert.ToInt32(Name)] = (float)Math.Round(md_Declarations.OUTA_T[1, Convert.ToInt32(Name)], 3);
                        }

                        md_Declarations.OUTA_X[0, Convert.ToInt32(Name)] = Time_2_X(md_Declarations.OUTA_T[0, Convert.ToInt32(Name)]);
                        md_Declarations.OUTA_X[1, Convert.ToInt32(Name)] = Time_2_X(md_Declarations.OUTA_T[1, Convert.ToInt32(Name)]);
                        // Setup Label First
                        Setup_Label("AF");
                        SetPathAB();
                        FallingEdgeChange(OutAFalling);
                        ChangeRisingEdge(OutARising);
                    }
                    else if (selectedStackPanel.Name == "OutBStackPanel")
                    {
                        if (button.Content.ToString() == "<")
                        {
                            // OUTB steps are 0.005 us with a 0.004 threshold, against 0.04 us for
                            // OUTA.
                            md_Declarations.OUTB_T[0, Convert.ToInt32(Name)] = Convert.ToSingle(Microsoft.VisualBasic.Interaction.IIf(md_Declarations.OUTB_T[0, Convert.ToInt32(Name)] > 0.004, md_Declarations.OUTB_T[0, Convert.ToInt32(Name)] - 0.005, 0));
                            md_Declarations.OUTB_T[0, Convert.ToInt32(Name)] = (float)Math.Round(md_Declarations.OUTB_T[0, Convert.ToInt32(Name)], 3);
                        }
                        else
                        {
                            md_Declarations.OUTB_T[0, Convert.ToInt32(Name)] = Convert.ToSingle(Microsoft.VisualBasic.Interaction.IIf(md_Declarations.OUTB_T[0, Convert.ToInt32(Name)] < (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)]) - 0.004, md_Declarations.OUTB_T[0, Convert.ToInt32(Name)] + 0.005, (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)])));
                            md_Declarations.OUTB_T[0, Convert.ToInt32(Name)] = (float)Math.Round(md_Declarations.OUTB_T[0, Convert.ToInt32(Name)], 3);
                        }

                        md_Declarations.OUTB_X[0, Convert.ToInt32(Name)] = Time_2_X(md_Declarations.OUTB_T[0, Convert.ToInt32(Name)]);
                        md_Declarations.OUTB_X[1, Convert.ToInt32(Name)] = Time_2_X(md_Declarations.OUTB_T[1, Convert.ToInt32(Name)]);
                        Setup_Label("BR");
                        SetPathAB();
                        FallingEdgeChange(OutBFalling);
                        ChangeRisingEdge(OutBRising);

                    }
                    else if (selectedStackPanel.Name == "OutBStackPanelTf")
                    {
                        if (button.Content.ToString() == "<")
                        {
                            md_Declarations.OUTB_T[1, Convert.ToInt32(Name)] = Convert.ToSingle(Microsoft.VisualBasic.Interaction.IIf(md_Declarations.OUTB_T[1, Convert.ToInt32(Name)] > 0.004, md_Declarations.OUTB_T[1, Convert.ToInt32(Name)] - 0.005, 0));
                            md_Declarations.OUTB_T[1, Convert.ToInt32(Name)] = (float)Math.Round(md_Declarations.OUTB_T[1, Convert.ToInt32(Name)], 3);
                        }
                        else
                        {
                            md_Declarations.OUTB_T[1, Convert.ToInt32(Name)] = Convert.ToSingle(Microsoft.VisualBasic.Interaction.IIf(md_Declarations.OUTB_T[1, Convert.ToInt32(Name)] < (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)]) - 0.004, md_Declarations.OUTB_T[1, Convert.ToInt32(Name)] + 0.005, (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)])));
                            md_Declarations.OUTB_T[1, Convert.ToInt32(Name)] = (float)Math.Round(md_Declarations.OUTB_T[1, Convert.ToInt32(Name)], 3);
                        }

                        md_Declarations.OUTB_X[0, Convert.ToInt32(Name)] = Time_2_X(md_Declarations.OUTB_T[0, Convert.ToInt32(Name)]);
                        md_Declarations.OUTB_X[1, Convert.ToInt32(Name)] = Time_2_X(md_Declarations.OUTB_T[1, Convert.ToInt32(Name)]);
                        SetPathAB();
                        Setup_Label("BF");
                        FallingEdgeChange(OutBFalling);
                        ChangeRisingEdge(OutBRising);

                    }
                }
            }
        }
        private void SetPathAB()
        {
            if (md_Declarations.Topo[Convert.ToInt32(Name)] == 1)
            {
                // In this branch Scrolling_PathB holds the same array, so one path string serves
                // both traces.
                double[,] values = namePath["Scrolling_PathA"];
                values[1, 0] = md_Declarations.OUTA_X[0, Convert.ToInt32(Name)];
                values[2, 0] = values[1, 0];
                values[3, 0] = md_Declarations.OUTA_X[1, Convert.ToInt32(Name)];
                values[4, 0] = values[3, 0];
                values[5, 0] = 142.2 + md_Declarations.OUTA_X[0, Convert.ToInt32(Name)];
                values[6, 0] = values[5, 0];
                values[7, 0] = 142.2 + md_Declarations.OUTA_X[1, Convert.ToInt32(Name)];
                values[8, 0] = values[7, 0];
                string d = GetPath("Scrolling_PathA");
                Scrolling_PathA.Data = Geometry.Parse(d);
                Scrolling_PathB.Data = Geometry.Parse(d);
            }
            else
            {
                double[,] values = namePath["Scrolling_PathA"];
                values[1, 0] = md_Declarations.OUTA_X[0, Convert.ToInt32(Name)];
                values[2, 0] = values[1, 0];
                values[3, 0] = md_Declarations.OUTA_X[1, Convert.ToInt32(Name)];
                values[4, 0] = values[3, 0];
                values[5, 0] = 142.2 + md_Declarations.OUTA_X[0, Convert.ToInt32(Name)];
                values[6, 0] = values[5, 0];
                values[7, 0] = 142.2 + md_Declarations.OUTA_X[1, Convert.ToInt32(Name)];
                values[8, 0] = values[7, 0];
                string d = GetPath("Scrolling_PathA");
                Scrolling_PathA.Data = Geometry.Parse(d);

                double[,] valuesB = namePath["Scrolling_PathB"];
                // OUTB begins with the tail of the previous pulse, which ends at OUTA's falling
                // edge minus 71.7 px. If that point is at or before 0, the trace starts low
                // instead.
                if (((md_Declarations.OUTA_X[1, Convert.ToInt32(Name)]) - 71.7) <= 0)
                {
                    valuesB[1, 0] = 0;
                    valuesB[1, 1] = 50;
                    valuesB[0, 1] = 50;
                }
                else
                {
                    valuesB[1, 0] = (md_Declarations.OUTA_X[1, Convert.ToInt32(Name)]) - 71.7;
                    valuesB[1, 1] = 10;
                    valuesB[0, 1] = 10;
                }
                valuesB[2, 0] = valuesB[1, 0];
                // OUTB's own pulse is OUTA's edges delayed by 71.7 px.
                valuesB[3, 0] = values[1, 0] + 71.7;
                valuesB[4, 0] = valuesB[3, 0];
                valuesB[5, 0] = values[3, 0] + 71.7;
                valuesB[6, 0] = valuesB[5, 0];
                // Points beyond the 287 px canvas width are pinned to 287.
                if ((71.7 + values[5, 0]) > 287)
                {
                    valuesB[7, 0] = 287;
                    valuesB[8, 0] = valuesB[7, 0];
                }
                else
                {
                    valuesB[7, 0] = 71.7 + values[5, 0];
                    valuesB[8, 0] = valuesB[7, 0];
                }
                // If the second falling edge would lie past the canvas, the last three points
                // share one x and keep row 9's y. The trace then ends without a falling step.
                if ((71.7 + values[7, 0]) > 287)
                {
                    valuesB[9, 0] = 289;
                    valuesB[10, 0] = valuesB[9, 0];
                    valuesB[11, 0] = valuesB[10, 0];
                    valuesB[10, 1] = valuesB[9, 1];
                    valuesB[11, 1] = valuesB[10, 1];
                }
                else
                {
                    valuesB[9, 0] = 71.7 + values[7, 0];
                    valuesB[10, 0] = valuesB[9, 0];
                    // Otherwise the trace drops to y 50 at that edge.
                    valuesB[10, 1] = 50;
                    valuesB[11, 1] = valuesB[10, 1];
                }
                string d1 = GetPath("Scrolling_PathB");
                Scrolling_PathB.Data = Geometry.Parse(d1);
            }
        }

        public void Setup_Label(string label)
        {
            switch (label)
            {
                case "AR":
                    // The time is clamped to one period before it is shown. With Topo other than
                    // 1, OUTB's label is OUTA's time plus half a period: TR 1.00 us at 200 kHz
                    // shows 3.50 us for OUTB.
                    if (md_Declarations.OUTA_T[0, Convert.ToInt32(Name)] > (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)])) md_Declarations.OUTA_T[0, Convert.ToInt32(Name)] = (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)]);
                    TrA.Content = "TR = " + md_Declarations.OUTA_T[0, Convert.ToInt32(Name)].ToString("F2") + " us";
                    // This local holds the period in us and hides the field of the same name.
                    float TrA1 = (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)]);
                    if (md_Declarations.Topo[Convert.ToInt32(Name)] == 1)
                        TrB.Content = TrA.Content;
                    else
                        TrB.Content = "TR = " + (md_Declarations.OUTA_T[0, Convert.ToInt32(Name)] + TrA1 / 2).ToString("F2") + " us";
                    break;
                case "AF":
                    if (md_Declarations.OUTA_T[1, Convert.ToInt32(Name)] > (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)])) md_Declarations.OUTA_T[1, Convert.ToInt32(Name)] = (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)]);
                    TfA.Content = "TF = " + md_Declarations.OUTA_T[1, Convert.ToInt32(Name)].ToString("F2") + " us";
                    float TfA1 = (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)]);
                    if (md_Declarations.Topo[Convert.ToInt32(Name)] == 1)
                        TfB.Content = TfA.Content;
                    else
                        TfB.Content = "TF = " + (md_Declarations.OUTA_T[1, Convert.ToInt32(Name)] + TfA1 / 2).ToString("F2") + " us";
                    break;
            }
            // Codes with no case here ("BR", "BF") only mark the settings as changed.
            Variable_Change = true;
        }
        private void ModulationCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                if (checkBox.Name == "ckbx_NM1")
                {
                    // Ticking the box enables both edges until a radio button narrows the choice
                    // to one.
                    firstSt.IsEnabled = true;
                    md_Declarations.ModE[0, Convert.ToInt32(Name)] = ckbx_NM1.IsChecked.Value;
                    md_Declarations.ModE[1, Convert.ToInt32(Name)] = ckbx_NM1.IsChecked.Value;
                    Variable_Change = true;
                }
                else
                {
                    Variable_Change = true;
                }
            }
        }

        private void ChangeRisingEdge(Path p)
        {
            // namePath is filled only in InitializeGraph, which runs after Win_Setup. Selection
            // handlers fired while the boxes are being loaded reach this method earlier, and
            // without this guard the dictionary lookups below would throw KeyNotFoundException.
            if (namePath.Count < 2) return;
            if (p.Name == "OutARising")
            {
                // Minimum off time converted to pixels. Min_OFF is a list index worth 80 ns each;
                // it is turned into us and scaled by 142 px per displayed period. Index 2 at a
                // 5.12 us period gives 0.16 × 142 / 5.12 ≈ 4.44 px.
                double MAxVal = Convert.ToDouble((md_Declarations.Min_OFF[Convert.ToInt32(Name)] * 80).ToString());
                // graphLabelBottom holds the period in us as plain text and is parsed back here,
                // so it must stay numeric.
                double bottomVal = Convert.ToDouble(graphLabelBottom.Content.ToString());
                MAxVal /= 1000;
                double minLe = 142 / bottomVal;
                minLe *= MAxVal;
                minLe = Math.Round(minLe, 2);
                double[,] valA = namePath["Scrolling_PathA"];
                // The range line starts no later than the rising edge and at most 71 px before it.
                // With the edge at 100 px and a 4.44 px minimum, it starts at 29.
                if (minLe >= valA[1, 0])
                {
                    minLe = valA[1, 0];
                }
                if ((71) + minLe < valA[1, 0])
                {
                    minLe += valA[1, 0] - ((71) + minLe);
                }
                Declaration.risingEdgeOutAstart = minLe;
                // It ends 71 px after the rising edge or at the falling edge, whichever comes
                // first.
                double val2 = valA[1, 0] + 71;
                if (val2 <= valA[3, 0])
                {
                    Declaration.risingEdgeOutAEnd = val2;
                }
                else
                {
                    Declaration.risingEdgeOutAEnd = valA[3, 0];
                }
                // The rising-edge range is drawn at y 30 and the falling-edge range at y 23.
                p.Data = Geometry.Parse("M " + (Declaration.risingEdgeOutAstart).ToString()
                       + " 30 H " + (Declaration.risingEdgeOutAEnd).ToString());
                Path p2 = OutBRising;
                if (md_Declarations.Topo[Convert.ToInt32(Name)] == 1)
                {
                    p2.Data = p.Data;
                }
                else
                {
                    // With Topo other than 1, the OUTB copy is shifted by the same 71.7 px as its
                    // waveform.
                    p2.Data = Geometry.Parse("M " + ((71.7 + Declaration.risingEdgeOutAstart).ToString())
                       + " 30 H " + ((71.7 + Declaration.risingEdgeOutAEnd).ToString()));
                }

                OutARisingmid.Data = p.Data;
                OutBRisingmid.Data = p2.Data;
            }
            else if (p.Name == "OutBRising")
            {
                double MAxVal = Convert.ToDouble((md_Declarations.Min_OFF[Convert.ToInt32(Name)] * 80).ToString());
                double bottomVal = Convert.ToDouble(graphLabelBottom.Content.ToString());
                MAxVal /= 1000;
                double minLe = 142 / bottomVal;
                minLe *= MAxVal;
                minLe = Math.Round(minLe, 2);
                double[,] valB = namePath["Scrolling_PathB"];
                if (minLe >= valB[1, 0])
                {
                    minLe = valB[1, 0];
                }
                if ((71) + minLe < valB[1, 0])
                {
                    minLe += valB[1, 0] - ((71) + minLe);
                }
                Declaration.risingEdgeOutBstart = minLe;
                double val2 = valB[1, 0] + 71;
                if (val2 <= valB[3, 0])
                {
                    Declaration.risingEdgeOutBEnd = val2;
                }
                else
                {
                    Declaration.risingEdgeOutBEnd = valB[3, 0];
                }
                p.Data = Geometry.Parse("M " + (Declaration.risingEdgeOutBstart).ToString()
                       + " 30 H " + (Declaration.risingEdgeOutBEnd).ToString());
                OutBRisingmid.Data = p.Data;
            }      
        }

        private void FallingEdgeChange(Path p)
        {
            if (namePath.Count < 2) return;
            double MAxVal = Convert.ToDouble((md_Declarations.Min_OFF[Convert.ToInt32(Name)] * 80).ToString());
            double bottomVal = Convert.ToDouble(graphLabelBottom.Content.ToString());
            MAxVal /= 1000;
            double minLe = 142 / bottomVal;
            minLe *= MAxVal;
            minLe = Math.Round(minLe, 2);
            double x = minLe;
            // The falling-edge range normally ends one displayed period (142 px) minus the minimum
            // off width into the canvas.
            minLe = 142 - minLe;
            if (p.Name == "OutAFalling")
            {
                double[,] valA = namePath["Scrolling_PathA"];
                // If the falling edge already lies past that point, the range ends at the edge
                // itself.
                if (valA[3, 0] >= minLe)
                {
                    minLe = valA[3, 0];
                }
                if (valA[3, 0] < (71 - x))
                {
                    minLe = (71) + valA[3, 0];
                }
                Declaration.fallingEdgeOutAEnd = minLe;
                double temp = valA[3, 0] - 71;
                // The range starts 71 px before the falling edge, but never before the rising
                // edge.
                Declaration.fallingEdgeOutAstart = Math.Max(temp, valA[1, 0]);
                Path pB = OutBFalling;
                p.Data = Geometry.Parse("M " + (Declaration.fallingEdgeOutAstart).ToString()
                        + " 23 H " + (Declaration.fallingEdgeOutAEnd).ToString());

                if (md_Declarations.Topo[Convert.ToInt32(Name)] == 1)
                {
                    pB.Data = p.Data;
                }
                else
                {
                    pB.Data = Geometry.Parse("M " + ((71.7 + Declaration.fallingEdgeOutAstart).ToString())
                        + " 23 H " + ((71.7 + Declaration.fallingEdgeOutAEnd).ToString()));
                }
                OutAFallingmid.Data = p.Data;
                OutBFallingmid.Data = pB.Data;
            }
            else if (p.Name == "OutBFalling")
            {
                double[,] valB = namePath["Scrolling_PathB"];
                if (valB[3, 0] >= minLe)
                {
                    minLe = valB[3, 0];
                }
                if (valB[3, 0] < (71 - x))
                {
                    minLe = (71) + valB[3, 0];
                }
                Declaration.fallingEdgeOutBEnd = minLe;
                double temp = valB[3, 0] - 71;
                Declaration.fallingEdgeOutBstart = Math.Max(temp, valB[1, 0]);
                p.Data = Geometry.Parse("M " + (Declaration.fallingEdgeOutBstart).ToString()
                        + " 23 H " + (Declaration.fallingEdgeOutBEnd).ToString());
                OutBFallingmid.Data = p.Data;
            }
        }
        private void OUTARisingEdge_Click(object sender, RoutedEventArgs e)
        {
            md_Declarations.ModE[0, Convert.ToInt32(Name)] = (bool)rdbt_REM1.IsChecked;
            Variable_Change = true;

            if (ckbx_NM1.IsChecked == true)
            {
                // Rising and falling modulation exclude each other: rising enables ModE[0],
                // disables ModE[1] and clears ModS[0].
                md_Declarations.ModE[0, Convert.ToInt32(Name)] = true;
                md_Declarations.ModS[0, Convert.ToInt32(Name)] = false;
                md_Declarations.ModE[1, Convert.ToInt32(Name)] = false;
                OutAFalling.Visibility = Visibility.Collapsed;
                OutARising.Visibility = Visibility.Visible;
                OutBFalling.Visibility = Visibility.Collapsed;
                OutBRising.Visibility = Visibility.Visible;
            }
            MiddleLineVisiblity();
        }

        private void OUTAFallingEdge_Click(object sender, RoutedEventArgs e)
        {
            md_Declarations.ModE[1, Convert.ToInt32(Name)] = (bool)rdbt_FEM1.IsChecked;
            Variable_Change = true;
            if (ckbx_NM1.IsChecked == true)
            {
                // Falling enables ModE[1], disables ModE[0] and sets ModS[1].
                md_Declarations.ModE[1, Convert.ToInt32(Name)] = true;
                md_Declarations.ModS[1, Convert.ToInt32(Name)] = true;
                md_Declarations.ModE[0, Convert.ToInt32(Name)] = false;
                OutAFalling.Visibility = Visibility.Visible;
                OutARising.Visibility = Visibility.Collapsed;
                OutBFalling.Visibility = Visibility.Visible;
                OutBRising.Visibility = Visibility.Collapsed;
            }
            MiddleLineVisiblity();
        }

        private void MiddleLineVisiblity()
        {
            OutAFallingmid.Visibility = OutAFalling.Visibility;
            OutARisingmid.Visibility = OutARising.Visibility;
            OutBFallingmid.Visibility = OutBFalling.Visibility;
            OutBRisingmid.Visibility = OutBRising.Visibility;
        }
        private void ModulationCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                if (checkBox.Name == "ckbx_NM1")
                {
                    md_Declarations.ModE[0, Convert.ToInt32(Name)] = false;
                    md_Declarations.ModE[1, Convert.ToInt32(Name)] = false;
                    // DisableCMB_A unchecks both radio buttons. Only their Checked events are
                    // wired, so no edge is re-enabled, and ModE is then set from the box, which is
                    // false.
                    DisableCMB_A();
                    md_Declarations.ModE[0, Convert.ToInt32(Name)] = ckbx_NM1.IsChecked.Value;
                    md_Declarations.ModE[1, Convert.ToInt32(Name)] = ckbx_NM1.IsChecked.Value;
                    Variable_Change = true;
                }
                else
                {
                    md_Declarations.ModE[2, Convert.ToInt32(Name)] = false;
                    md_Declarations.ModE[3, Convert.ToInt32(Name)] = false;
                    DisableCMB_B();
                    Variable_Change = true;
                }
            }
        }
        private void DisableCMB_A()
        {
            firstSt.IsEnabled = false;
            if (firstSt.Children[0] is RadioButton rdbt_Mod1 && firstSt.Children[1] is RadioButton rdbt_Mod3)
            {
                // Now you have a reference to the RadioButton controls
                // You can use them as needed
                rdbt_Mod1.Foreground = System.Windows.Media.Brushes.Gray;
                rdbt_Mod3.Foreground = System.Windows.Media.Brushes.Gray;
                rdbt_Mod1.IsChecked = false;
                rdbt_Mod3.IsChecked = false;
                OutAFalling.Visibility = Visibility.Collapsed;
                OutARising.Visibility = Visibility.Collapsed;
                OutAFallingmid.Visibility = OutAFalling.Visibility;
                OutARisingmid.Visibility = OutARising.Visibility;
            }
        }
        private void DisableCMB_B()
        {
        }

        private void cmb_MOFT_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeRisingEdge(OutARising);
            FallingEdgeChange(OutAFalling);
            // Stores the list index; the range code turns it into time as index × 80 ns.
            md_Declarations.Min_OFF[Convert.ToInt32(Name)] = cmb_MOFT.SelectedIndex;
            Variable_Change = true;
        }

        private void cmb_SyncFreqDiv_SelectedIndexChanged(object sender, EventArgs e)
        {
            md_Declarations.SyncFreqDiv[Convert.ToInt32(Name)] = cmb_SyncFreqDiv.SelectedIndex;
            Variable_Change = true;
        }

        private void cmb_Freq_SelectedIndexChanged(object sender, EventArgs e)
        {
            md_Declarations.SwitchFreq_Reg[Convert.ToInt32(Name)] = cmb_Freq.SelectedIndex;
            md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)] = md_Conversion.SF_Conversion(cmb_Freq.SelectedIndex);
            // Pixel positions stay put and the times are recomputed from them at the new
            // frequency, so SwitchFreq_Val must be updated first. An edge at 50 px reads 1.76 us
            // at 200 kHz and 0.88 us at 400 kHz.
            md_Declarations.OUTA_T[0, Convert.ToInt32(Name)] = X_2_Time(md_Declarations.OUTA_X[0, Convert.ToInt32(Name)]);
            Setup_Label("AR");
            md_Declarations.OUTA_T[1, Convert.ToInt32(Name)] = X_2_Time(md_Declarations.OUTA_X[1, Convert.ToInt32(Name)]);
            Setup_Label("AF");
            md_Declarations.OUTB_T[0, Convert.ToInt32(Name)] = X_2_Time(md_Declarations.OUTB_X[0, Convert.ToInt32(Name)]);
            Setup_Label("BR");
            md_Declarations.OUTB_T[1, Convert.ToInt32(Name)] = X_2_Time(md_Declarations.OUTB_X[1, Convert.ToInt32(Name)]);
            // Period in us for the axis label, rounded to 0.01; 200 kHz gives 5.
            double swFreq = Convert.ToDouble(Math.Round(md_Conversion.SF_Conversion(md_Declarations.SwitchFreq_Reg[Convert.ToInt32(Name)]), 1).ToString());
            double pwmFreq = Math.Round((1 / swFreq) * 1000, 2);
            graphLabelBottom.Content = pwmFreq.ToString();
            SetUpSync();
            Setup_Label("BF");
            // The icon shows while the smart frequency entry sits above the switching frequency in
            // the list; both selection handlers apply this test.
            if (cmb_Freq.SelectedIndex < cmb_SFreq.SelectedIndex) pctbx_FastOCP.Visibility = Visibility.Visible;
            else pctbx_FastOCP.Visibility = Visibility.Collapsed;
            SliderarrowCanvas.Margin = new Thickness(Canvas.GetLeft(scrollingPath) + 212 + 32.75, 50, 0, 0);
        }

        private void SetUpSync()
        {
            // The delay may not exceed 1.125 periods, snapped to 40 ns. A higher frequency shrinks
            // the limit and pulls a larger stored delay down to it: at 400 kHz the limit 2.8125
            // snaps to 2.80 us.
            float Del_Max = (float)(((1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)])) * 1.125);
            Del_Max = (float)Del_Max;
            Del_Max = (float)syncdel_round(Del_Max.ToString());
            md_Declarations.SyncDel[Convert.ToInt32(Name)] = Convert.ToSingle(Microsoft.VisualBasic.Interaction.IIf(md_Declarations.SyncDel[Convert.ToInt32(Name)] < Del_Max, md_Declarations.SyncDel[Convert.ToInt32(Name)], Del_Max));
            double del = md_Declarations.SyncDel[Convert.ToInt32(Name)];
            double shift = (del * 166) / 11.52;
            Canvas.SetLeft(scrollingPath, (double)T_SYncX((float)del));
            double xVal = Canvas.GetLeft(scrollingPath);
            // 165 is where the sync waveform's rising edge sits in its path data, so the marker
            // line runs from there to the shifted edge.
            synLine.X2 = 165 + xVal;
            synLable.Content = "Delay = " + (md_Declarations.SyncDel[Convert.ToInt32(Name)].ToString("F2")+" us");
        }

        private void DisableCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                if (checkBox.Name == "ckbx_DA")
                {
                    OUTA_Canvas.Background = Brushes.LightGray;
                    OUTA_Canvas.IsEnabled = false;
                    OUTA_LabelTrTf.IsEnabled = false;
                    // A disabled output greys its canvas and locks its timing buttons.
                    md_Declarations.PWMD[0, Convert.ToInt32(Name)] = ckbx_DA.IsChecked.Value;
                    Variable_Change = true;
                }
                else
                {
                    md_Declarations.PWMD[1, Convert.ToInt32(Name)] = ckbx_DB.IsChecked.Value;
                    Variable_Change = true;
                    OUTB_Canvas.Background = Brushes.LightGray;
                    OUTB_Canvas.IsEnabled = false;
                    OUTB_LabelTrTf.IsEnabled = false;
                }

            }
        }

        private void DisableCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                if (checkBox.Name == "ckbx_DA")
                {
                    md_Declarations.PWMD[0, Convert.ToInt32(Name)] = ckbx_DA.IsChecked.Value;
                    Variable_Change = true;
                    OUTA_Canvas.Background = Brushes.Transparent;
                    OUTA_Canvas.IsEnabled = true;
                    OUTA_LabelTrTf.IsEnabled = true;
                }
                else
                {
                    md_Declarations.PWMD[1, Convert.ToInt32(Name)] = ckbx_DB.IsChecked.Value;
                    Variable_Change = true;
                    OUTB_Canvas.Background = Brushes.Transparent;
                    OUTB_Canvas.IsEnabled = true;
                    OUTB_LabelTrTf.IsEnabled = true;
                }

            }
        }

        private void ChangePosition1(Path p, Button btn, ref double cnt, StackPanel st)
        {
            if (st.Children[0] is Label)
            {
                double stp = 0.0;
                double cntstep = 0.0;
                stp = (0.55);
                cntstep = 0.04;
                Label lbl = st.Children[0] as Label;
                double[,] values = namePath[p.Name];
                if (btn == st.Children[1])
                {
                    if (cnt > 0 && values[3, 0] - stp >= values[2, 0])
                    {
                        cnt = cnt - cntstep;
                        lbl.Content = "TF= " + (cnt).ToString() + " us";
                        SetPath(p.Name, 3, values[3, 0] - stp);
                        SetPath(p.Name, 7, values[7, 0] - stp);
                        SetPath(p.Name, 4, values[4, 0] - stp);
                        SetPath(p.Name, 8, values[8, 0] - stp);
                        string pth1 = GetPath(p.Name);
                        p.Data = Geometry.Parse(pth1);
                    }
                }
                else
                {
                    if (cnt >= 0 && values[3, 0] + stp <= 142.2)
                    {
                        cnt = cnt + cntstep;
                        lbl.Content = "TF= " + (cnt).ToString() + " us";
                        SetPath(p.Name, 3, values[3, 0] + stp);
                        SetPath(p.Name, 7, values[7, 0] + stp);
                        SetPath(p.Name, 4, values[4, 0] + stp);
                        SetPath(p.Name, 8, values[8, 0] + stp);
                        string pth1 = GetPath(p.Name);
                        p.Data = Geometry.Parse(pth1);

                    }
                }
                ChangeRisingEdge(p);
                FallingEdgeChange(p);
                UpdateCurrentValue();
            }
        }
        private void ChangePosition(Path p, Button btn, ref double cnt, StackPanel st)
        {
            if (st.Children[0] is Label)
            {
                double stp = 0.0;
                double cntstep = 0.0;
                stp = (0.55);
                cntstep = 0.04;
                Label lbl = st.Children[0] as Label;
                double[,] values = namePath[p.Name];
                if (btn == st.Children[1])
                {
                    if (cnt >= 0)
                    {
                        cnt = cnt + cntstep;
                        lbl.Content = "TR= " + (cnt).ToString() + " us";
                        SetPath(p.Name, 2, values[2, 0] + stp);
                        SetPath(p.Name, 1, values[1, 0] - stp);
                        SetPath(p.Name, 6, values[6, 0] - stp);
                        SetPath(p.Name, 5, values[5, 0] - stp);
                        string pth1 = GetPath(p.Name);
                        p.Data = Geometry.Parse(pth1);
                    }
                }
                else
                {
                    if (cnt >= 0 && values[1, 0] + stp < values[3, 0])
                    {
                        cnt = cnt + cntstep;
                        lbl.Content = "TR= " + (cnt).ToString() + " us";
                        SetPath(p.Name, 2, values[2, 0] + stp);
                        SetPath(p.Name, 1, values[1, 0] + stp);
                        SetPath(p.Name, 6, values[6, 0] + stp);
                        SetPath(p.Name, 5, values[5, 0] + stp);
                        string pth1 = GetPath(p.Name);
                        p.Data = Geometry.Parse(pth1);
                    }
                }
                ChangeRisingEdge(p);
                FallingEdgeChange(p);
                UpdateCurrentValue();
            }
        }

        private void cmb_SFreq_SelectedIndexChanged(object sender, EventArgs e)
        {
            md_Declarations.Smart_freq_T[Convert.ToInt32(Name)] = cmb_SFreq.SelectedIndex;
            Variable_Change = true;
            if (cmb_SFreq.SelectedIndex > cmb_Freq.SelectedIndex) pctbx_FastOCP.Visibility = Visibility.Visible;
            else pctbx_FastOCP.Visibility = Visibility.Collapsed;
        }
        private void cmb_MONT_SelectedIndexChanged(object sender, EventArgs e)
        {
            md_Declarations.Min_ON[Convert.ToInt32(Name)] = cmb_MONT.SelectedIndex;
            Variable_Change = true;
        }

        private void AdvanceSetting_Click(object sender, RoutedEventArgs e)
        {
            Reset_Advn_Val();
            if (sender is RadioButton)
            {
                RadioButton temp = sender as RadioButton;
                // The sync overlay is shown for every choice except Synchronization, whose branch
                // hides it.
                Synv_rect.Visibility = Visibility.Visible;
                if (temp.Name == "rdbt_None" && temp.IsChecked == true)
                {
                    cmb_SFreq.IsEnabled = false;
                    cmb_SyncFreqDiv.IsEnabled = false;
                    cmb_FreqDith.IsEnabled = false;
                }
                else if (temp.Name == "rdbt_SF" && temp.IsChecked == true)
                {
                    md_Declarations.Smart_freq_E[Convert.ToInt32(Name)] = rdbt_SF.IsChecked.Value;
                    cmb_SFreq.IsEnabled = true;
                    cmb_SyncFreqDiv.IsEnabled = false;
                    cmb_FreqDith.IsEnabled = false;
                }
                else if (temp.Name == "rdbt_Sy" && temp.IsChecked == true)
                {
                    md_Declarations.SyncE[Convert.ToInt32(Name)] = rdbt_Sy.IsChecked.Value;
                    Synv_rect.Visibility = Visibility.Collapsed;
                    cmb_SFreq.IsEnabled = false;
                    cmb_SyncFreqDiv.IsEnabled = true;
                    cmb_FreqDith.IsEnabled = false;
                }
                else if (temp.Name == "rdbt_FD" && temp.IsChecked == true)
                {
                    md_Declarations.Freq_Dith[Convert.ToInt32(Name)] = rdbt_FD.IsChecked.Value;
                    cmb_SFreq.IsEnabled = false;
                    cmb_SyncFreqDiv.IsEnabled = false;
                    cmb_FreqDith.IsEnabled = true;
                }

            }
        }
        private void ResetButton_Click(object sender, RoutedEventArgs e)
        {
            // Reloads from the device and redraws; values changed by loading are not counted as
            // edits.
            BasicInitial();
            Variable_Change = false;
        }

        private void cmb_MOFT_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ChangeRisingEdge(OutARising);
            ChangeRisingEdge(OutBRising);
            FallingEdgeChange(OutAFalling);
            FallingEdgeChange(OutBFalling);
        }

        private void ChangeValueOnDragging(StackPanel st, double position)
        {
            double xRev = (float)position / 142.2;
            double time = (Convert.ToDouble(graphLabelBottom.Content.ToString())) * xRev;
            int halfVal = Convert.ToInt32(time / 0.04);
            double res = halfVal * 0.04;
            res = Math.Round(res, 2);
            if (st.Name == "OutAStackPanel")
            {
                Label? label = st.Children[0] as Label;
                if (label != null)
                {
                    if (md_Declarations.OUTA_T[0, Convert.ToInt32(Name)] > (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)])) md_Declarations.OUTA_T[0, Convert.ToInt32(Name)] = (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)]);
                    label.Content = "TR = " + md_Declarations.OUTA_T[0, Convert.ToInt32(Name)].ToString() + " us";
                }
            }
            else if (st.Name == "OutBStackPanel")
            {
                Label? label = st.Children[0] as Label;
                if (label != null)
                {
                    if (md_Declarations.OUTB_T[0, Convert.ToInt32(Name)] > (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)])) md_Declarations.OUTB_T[0, Convert.ToInt32(Name)] = (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)]);
                    label.Content = "TR = " + md_Declarations.OUTB_T[0, Convert.ToInt32(Name)].ToString() + " us";
                }
            }
            else if (st.Name == "OutAStackPanelTf")
            {
                Label? label = st.Children[0] as Label;
                if (label != null)
                {
                    if (md_Declarations.OUTA_T[1, Convert.ToInt32(Name)] > (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)])) md_Declarations.OUTA_T[1, Convert.ToInt32(Name)] = (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)]);
                    label.Content = "TF = " + md_Declarations.OUTA_T[1, Convert.ToInt32(Name)].ToString() + " us";
                }
            }
            else if (st.Name == "OutBStackPanelTf")
            {
                Label? label = st.Children[0] as Label;
                if (label != null)
                {
                    if (md_Declarations.OUTB_T[1, Convert.ToInt32(Name)] > (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)])) md_Declarations.OUTB_T[1, Convert.ToInt32(Name)] = (1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)]);
                    label.Content = "TF = " + md_Declarations.OUTB_T[1, Convert.ToInt32(Name)].ToString() + " us";
                }
            }
        }
        private void cmb_MONT_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            md_Declarations.Min_ON[Convert.ToInt32(Name)] = cmb_MONT.SelectedIndex;
            Variable_Change = true;
        }
        private void cmb_SmartFReq_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            md_Declarations.Smart_freq_T[Convert.ToInt32(Name)] = cmb_SFreq.SelectedIndex;
            Variable_Change = true;
            if (cmb_SFreq.SelectedIndex > cmb_Freq.SelectedIndex) pctbx_FastOCP.Visibility = Visibility.Visible;
            else pctbx_FastOCP.Visibility = Visibility.Collapsed;
        }

        private void cmb_Sync_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0–3 stands for the divisors 1, 2, 4 and 8 listed in the box.
            md_Declarations.SyncFreqDiv[Convert.ToInt32(Name)] = cmb_SyncFreqDiv.SelectedIndex;
            Variable_Change = true;
        }

        private void cmb_FreqDithering_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores the index; the time is index × 0.04 us.
            md_Declarations.Freq_Dith_time[Convert.ToInt32(Name)] = cmb_FreqDith.SelectedIndex;
            Variable_Change = true;
        }

        private void AdvanceSetting_Click_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender is RadioButton)
            {
                RadioButton temp = sender as RadioButton;
                Synv_rect.Visibility = Visibility.Visible;
                // In an Unchecked event the sender's IsChecked is false, so only the overlay line
                // above takes effect.
                if (temp.Name == "rdbt_None" && temp.IsChecked == true)
                {
                    cmb_SFreq.IsEnabled = false;
                    cmb_SyncFreqDiv.IsEnabled = false;
                    cmb_FreqDith.IsEnabled = false;
                }
                else if (temp.Name == "rdbt_SF" && temp.IsChecked == true)
                {
                    md_Declarations.Smart_freq_E[Convert.ToInt32(Name)] = rdbt_SF.IsChecked.Value;
                    cmb_SFreq.IsEnabled = true;
                    cmb_SyncFreqDiv.IsEnabled = false;
                    cmb_FreqDith.IsEnabled = false;
                }
                else if (temp.Name == "rdbt_Sy" && temp.IsChecked == true)
                {
                    md_Declarations.SyncE[Convert.ToInt32(Name)] = rdbt_Sy.IsChecked.Value;
                    Synv_rect.Visibility = Visibility.Collapsed;
                    cmb_SFreq.IsEnabled = false;
                    cmb_SyncFreqDiv.IsEnabled = true;
                    cmb_FreqDith.IsEnabled = false;
                }
                else if (temp.Name == "rdbt_FD" && temp.IsChecked == true)
                {
                    md_Declarations.Freq_Dith[Convert.ToInt32(Name)] = rdbt_FD.IsChecked.Value;
                    cmb_SFreq.IsEnabled = false;
                    cmb_SyncFreqDiv.IsEnabled = false;
                    cmb_FreqDith.IsEnabled = true;
                }

            }
        }

        private void cmb_Gain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (issetup)
            {
                md_Declarations.Ibal_Gain[Convert.ToInt32(Name)] = cmb_Gain.SelectedIndex;
                Variable_Change = true;
            }
        }
        private void ckbx_Ibal_Checked(object sender, RoutedEventArgs e)
        {
            md_Declarations.Ibal_Enable[Convert.ToInt32(Name)] = ckbx_Ibal.IsChecked.Value;
            cmb_Gain.IsEnabled = md_Declarations.Ibal_Enable[Convert.ToInt32(Name)];
            Variable_Change = true;
        }
        private void SyncLeft(object sender, RoutedEventArgs e)
        {
            double str = Convert.ToDouble(cmb_Freq.SelectedValue.ToString());
            double PW = Math.Round((1 / str) * 1000, 2);
            // The "<" button lengthens the delay, which shifts the waveform left. Each press adds
            // 40 ns, capped at 1.125 periods (5.625 us at 200 kHz).
            md_Declarations.SyncDel[Convert.ToInt32(Name)] += 0.04F;
            float Del_Max = (float)(((1000 / md_Declarations.SwitchFreq_Val[Convert.ToInt32(Name)])) * 1.125);
            if (md_Declarations.SyncDel[Convert.ToInt32(Name)] > Del_Max)
            {
                md_Declarations.SyncDel[Convert.ToInt32(Name)] = Del_Max;
            }
            double del = md_Declarations.SyncDel[Convert.ToInt32(Name)];
            double shift = (del * 166) / 11.52;
            Canvas.SetLeft(scrollingPath, (double)T_SYncX((float)del));
            double xVal = Canvas.GetLeft(scrollingPath);
            SliderarrowCanvas.Margin = new Thickness(Canvas.GetLeft(scrollingPath) + 212 + 32.75, 50, 0, 0);
            synLine.X2 = 165 + xVal;
            synLable.Content = "Delay = " + md_Declarations.SyncDel[Convert.ToInt32(Name)].ToString("F2") + " us";
        }

        private void SyncRight(object sender, RoutedEventArgs e)
        {
            // The ">" button shortens the delay by 40 ns; a result below zero is set back to 0.
            md_Declarations.SyncDel[Convert.ToInt32(Name)] -= 0.04F;
            double str = Convert.ToDouble(cmb_Freq.SelectedValue.ToString());
            double PW = Math.Round((1 / str) * 1000, 2);

            if (md_Declarations.SyncDel[Convert.ToInt32(Name)] >= 0)
            {
                double del = md_Declarations.SyncDel[Convert.ToInt32(Name)];
                double shift = (del * 166) / 11.52;
                Canvas.SetLeft(scrollingPath, (double)T_SYncX((float)del));
                double xVal = Canvas.GetLeft(scrollingPath);
                synLine.X2 = 165 + xVal;
                SliderarrowCanvas.Margin = new Thickness(Canvas.GetLeft(scrollingPath) + 212 + 32.75, 50, 0, 0);
                synLable.Content = "Delay = " + md_Declarations.SyncDel[Convert.ToInt32(Name)].ToString("F2") + " us";
            }
            else
            {
                md_Declarations.SyncDel[Convert.ToInt32(Name)] = 0;
            }
        }


        private void SliderPath_MouseMove(object sender, MouseEventArgs e)
        {
            if (ClickefObject is Canvas)
            {
                Point CurrMousePosition = new Point(0.0, 0.0);
                CurrMousePosition = e.GetPosition(this);
                // Dragging is limited to control X 117–274.75, the slider's travel over the sync
                // canvas.
                if (CurrMousePosition.X >= 117 && CurrMousePosition.X <= 274.75)
                {
                    // lastMousePosition is advanced after each move, so the waveform shifts by the
                    // increment since the previous event, not since the press.
                    deltaX = CurrMousePosition.X - lastMousePosition.X;
                    Canvas.SetLeft(scrollingPath, Canvas.GetLeft(scrollingPath) + deltaX);
                    double xVal = Canvas.GetLeft(scrollingPath);
                    synLine.X2 = 165 + xVal;
                    float gt = X_SYncT((float)xVal);
                    md_Declarations.SyncDel[Convert.ToInt32(Name)] = gt;
                    // Dragging right of the zero position gives a negative delay, which is stored
                    // as 0.
                    if (gt < 0 || md_Declarations.SyncDel[Convert.ToInt32(Name)] == 0f)
                    {
                        gt = 0;
                        md_Declarations.SyncDel[Convert.ToInt32(Name)] = 0;
                    }
                    synLable.Content = "Delay = " + gt.ToString("F2") + " us";
                    // The slider sits 244.75 px right of the waveform's offset, which is its XAML
                    // margin at zero delay.
                    SliderarrowCanvas.Margin = new Thickness(Canvas.GetLeft(scrollingPath) + 212 + 32.75, 50, 0, 0);
                    lastMousePosition = CurrMousePosition;
                }
            }
            else
            {

            }
        }

        private void OUTAarrowSliderPath_MouseMove(object sender, MouseEventArgs e)
        {
            if (ClickefObject is Canvas)
            {
                Point CurrMousePosition = new Point(0.0, 0.0);
                Path p = Scrolling_PathA;
                double[,] values = namePath[p.Name];
                CurrMousePosition = e.GetPosition(this);
                // Same bounds as the rising-edge drag in Path_MouseMove. Pressing this handle
                // already selects the edge, so there is no 5 px start check.
                if (CurrMousePosition.X >= 280 + 0.1 && CurrMousePosition.X <= values[3, 0] + 280)
                {
                    deltaX = CurrMousePosition.X - lastMousePosition.X;
                    SetPath(p.Name, 2, objStartPos + deltaX - 280);
                    SetPath(p.Name, 1, objStartPos + deltaX - 280);
                    SetPath(p.Name, 6, deltaX + 142.2 + objStartPos - 280);
                    SetPath(p.Name, 5, 142.2 + deltaX + objStartPos - 280);
                    md_Declarations.OUTA_X[0, Convert.ToInt32(Name)] = (float)(objStartPos + deltaX - 280);
                    md_Declarations.OUTA_T[0, Convert.ToInt32(Name)] = X_2_Time(md_Declarations.OUTA_X[0, Convert.ToInt32(Name)]);
                    SetPathAB();
                    // Recentres the 40 px handle on the new edge, 20 being half its width.
                    OUTAarrowCanvas.Margin = new Thickness((values[1, 0]) - 20, 25, 0, 0);
                    Setup_Label("AR");
                    A1 = true;
                }            
                ChangeRisingEdge(OutARising);
                FallingEdgeChange(OutAFalling);
            }
            else
            {
            }
        }
        private void OUTAarrow2SliderPath_MouseMove(object sender, MouseEventArgs e)
        {
            if (ClickefObject is Canvas)
            {
                Point CurrMousePosition = new Point(0.0, 0.0);
                Path p = Scrolling_PathA;
                double[,] values = namePath[p.Name];
                CurrMousePosition = e.GetPosition(this);
                // Falling-edge handle: bounded by the rising edge on the left and control X 424.3
                // on the right.
                if (CurrMousePosition.X >= (values[1, 0]) + 280 && CurrMousePosition.X <= 284.2 + 140.1)
                {
                    deltaX = CurrMousePosition.X - lastMousePosition.X;
                    SetPath(p.Name, 4, deltaX + objStartPos - 280);
                    SetPath(p.Name, 3, deltaX + objStartPos - 280);
                    SetPath(p.Name, 8, deltaX + 142.2 + objStartPos - 280);
                    SetPath(p.Name, 7, 142.2 + deltaX + objStartPos - 280);
                    md_Declarations.OUTA_X[1, Convert.ToInt32(Name)] = (float)(deltaX + objStartPos - 280);
                    md_Declarations.OUTA_T[1, Convert.ToInt32(Name)] = X_2_Time(md_Declarations.OUTA_X[1, Convert.ToInt32(Name)]);
                    SetPathAB();
                    OUTAarrowCanvas2.Margin = new Thickness((values[3, 0]) - 20, 25, 0, 0);
                    Setup_Label("AF");
                    A1 = false;
                }            
                ChangeRisingEdge(OutARising);
                FallingEdgeChange(OutAFalling);
            }
            else
            {
            }
        }

        private void Path_MouseMove(object sender, MouseEventArgs e)
        {
            if (ClickefObject is Path)
            {
                Point CurrMousePosition = new Point(0.0, 0.0);
                Path p = ClickefObject as Path;
                if (p.Name == "Scrolling_PathA")
                {
                    double[,] values = namePath[p.Name];
                    double[,] values2 = namePath["Scrolling_PathB"];
                    CurrMousePosition = e.GetPosition(this);
                    // A drag moves the rising edge only when it started within 5 px of CurrPosA.
                    // It also stays between the canvas's left side (control X 280) and the falling
                    // edge, so rising never passes falling.
                    if (CurrMousePosition.X >= 280 + 0.1 && CurrMousePosition.X <= values[3, 0] + 280 && objStartPos <= CurrPosA + 5.0 && objStartPos >= CurrPosA - 5.0)
                    {
                        // lastMousePosition is not advanced during this drag, so deltaX is the
                        // distance since the press. objStartPos + deltaX - 280 therefore puts the
                        // edge under the pointer in OUTA_Canvas coordinates, the canvas sitting at
                        // X 280.
                        deltaX = CurrMousePosition.X - lastMousePosition.X;
                        SetPath(p.Name, 2, objStartPos + deltaX - 280);
                        SetPath(p.Name, 1, objStartPos + deltaX - 280);
                        SetPath(p.Name, 6, deltaX + 142.2 + objStartPos - 280);
                        SetPath(p.Name, 5, 142.2 + deltaX + objStartPos - 280);
                        md_Declarations.OUTA_X[0, Convert.ToInt32(Name)] = (float)(objStartPos + deltaX - 280);
                        md_Declarations.OUTA_T[0, Convert.ToInt32(Name)] = X_2_Time(md_Declarations.OUTA_X[0, Convert.ToInt32(Name)]);
                        SetPathAB();
                        // The 74 px red arrow pair is centred on the pointer, 37 being half its
                        // width.
                        arrowCanvas.Margin = new Thickness((CurrMousePosition.X) - 37, CurrMousePosition.Y, 0, 0);
                        arrowCanvas.Visibility = Visibility.Visible;
                        PathA.Fill = Brushes.Red;
                        PathB.Fill = Brushes.Red;
                        Setup_Label("AR");
                        A1 = true;
                    }
                    else if (CurrMousePosition.X >= (values[1, 0]) + 280 && CurrMousePosition.X <= 284.2 + 140.1 && objStartPos <= CurrPosA2 + 5.0 && objStartPos >= CurrPosA2 - 5.0)
                    {
                        deltaX = CurrMousePosition.X - lastMousePosition.X;
                        SetPath(p.Name, 4, deltaX + objStartPos - 280);
                        SetPath(p.Name, 3, deltaX + objStartPos - 280);
                        SetPath(p.Name, 8, deltaX + 142.2 + objStartPos - 280);
                        SetPath(p.Name, 7, 142.2 + deltaX + objStartPos - 280);
                        md_Declarations.OUTA_X[1, Convert.ToInt32(Name)] = (float)(deltaX + objStartPos - 280);
                        md_Declarations.OUTA_T[1, Convert.ToInt32(Name)] = X_2_Time(md_Declarations.OUTA_X[1, Convert.ToInt32(Name)]);
                        SetPathAB();
                        arrowCanvas.Margin = new Thickness((CurrMousePosition.X) - 37, CurrMousePosition.Y, 0, 0);
                        arrowCanvas.Visibility = Visibility.Visible;
                        PathA.Fill = Brushes.Red;
                        PathB.Fill = Brushes.Red;
                        Setup_Label("AF");
                        A1 = false;
                    }
                    ChangeRisingEdge(OutARising);
                    FallingEdgeChange(OutAFalling);
                }
            }
            else
            {
            }
        }
        
        private string GetPath(string name)
        {
            string pth = "M ";
            double[,] values = namePath[name];
            // values.Length counts both columns, so Length / 2 is the row count. With 10 rows, "
            // L" follows every point except index (20 - 1) / 2 = 9.
            for (int i = 0; i < ((values.Length) / 2); i++)
            {
                string rval = values[i, 0].ToString();
                string bval = values[i, 1].ToString();
                pth = pth + rval + " " + bval;
                if (i != ((values.Length - 1) / 2))
                {
                    pth = pth + " L";
                }
            }
            return pth;
        }
        private void SetPath(string name, int ind, double x)
        {
            double[,] values = namePath[name];
            // Only the x column changes; the y levels stay as set when the table was built.
            values[ind, 0] = x;
        }

        private void UpdateCurrentValue()
        {
            double[,] values = namePath["Scrolling_PathA"];
            double[,] values1 = namePath["Scrolling_PathB"];
            // The +281 turns canvas X back into control X for the ±5 px start test in
            // Path_MouseMove. These must be refreshed after every edge change, or the next drag
            // won't start on the edge.
            CurrPosA2 = values[3, 0] + 281;
            CurrPosA = values[1, 0] + 281;
            CurrPosB = values1[1, 0] + 281;
            CurrPosB2 = values1[3, 0] + 281;
            TrA1 = md_Declarations.OUTA_T[0, Convert.ToInt32(Name)];
            Tf1 = md_Declarations.OUTA_T[1, Convert.ToInt32(Name)];
            TrB1 = md_Declarations.OUTB_T[0, Convert.ToInt32(Name)];
            Tf2 = md_Declarations.OUTB_T[1, Convert.ToInt32(Name)];
        }

        private double GetValue(double position)
        {
            double ret = position / 142.2;
            double val = Math.Round(ret * 256);
            double tbl = val * 0.04;
            return tbl;
        }

        private void Path_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Cleared first so that move events arriving before capture is released no longer drag
            // anything.
            ClickefObject = null;
            if (UI != null)
            {
                // Refreshes the hit-test positions so the next press finds the edges where they
                // now are.
                UpdateCurrentValue();
                CurrPos = e.GetPosition(this).X;
                UI.ReleaseMouseCapture();
                arrowCanvas.Visibility = Visibility.Collapsed;
            }
        }
        private void btn_Apply_Click(object sender, EventArgs e)
        {
            Apply_Changes();
        }

        public void Apply_Changes()
        {
            // Writes stop at the first failure, so no later register is written after an earlier
            // one failed. "Go" is sent, and the changes count as applied, only once every other
            // write succeeded.
            if (!md_Conversion.Set_Val("OUTA_R", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Set_Val("OUTA_F", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Set_Val("OUTB_R", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Set_Val("OUTB_F", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Set_Val("Freq Dith", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Set_Val("Freq Dith time", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Set_Val("Smart Freq T", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Set_Val("Smart Freq E", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Set_Val("Min ON", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Set_Val("Min OFF", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Set_Val("ModE", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Set_Val("ModS", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Set_Val("SwitchFreq", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Set_Val("PWMD", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Set_Val("Ibal Enable", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Set_Val("Ibal Gain", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Set_Val("SyncE", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Set_Val("SyncFreqDiv", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Set_Val("SyncDel", Convert.ToInt32(Name))) return;
            if (!md_Conversion.Set_Val("Go", Convert.ToInt32(Name))) return;
            Variable_Change = false;
        }
        private void cmb_FreqDith_SelectedIndexChanged(object sender, EventArgs e)
        {
            md_Declarations.Freq_Dith_time[Convert.ToInt32(Name)] = cmb_FreqDith.SelectedIndex;
            Variable_Change = true;
        }
        private void CloseButton(object sender, RoutedEventArgs e)
        {
            if (Variable_Change == true)
            {
                MessageBoxResult msgbox1 = MessageBox.Show("The settings you have changed have not been applied to the GUI, Apply Settings now?", "Warning", MessageBoxButton.YesNoCancel);
                if (msgbox1 == MessageBoxResult.Yes)
                {
                    Apply_Changes();
                }
                else if (msgbox1 == MessageBoxResult.No)
                {
                    ;
                }
                else
                {
                    e.Handled = true;
                    return;
                }
            }
            else
            {

            }
            this.Visibility = Visibility.Collapsed;
            Window window = System.Windows.Application.Current.MainWindow;

            var m = window as MainWindow;
            // The footer entry is removed by the sender button's Name, and the main window must be
            // a MainWindow.
            m.FooterButtonRemove((sender as System.Windows.Controls.Button).Name.ToString());
        }

    }
}
