using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;
using System.Windows.Shapes;
using static ADP1047_Project.VisualTreeSearch;
using Microsoft.VisualBasic.CompilerServices;

namespace ADP1047_Project
{

    public partial class PWMSettingsControl : System.Windows.Controls.UserControl
    {
        private bool isDragging;
        private bool isDragging_OUT;
        private Point lastMousePosition;
        private Point lastMousePosition_OUT;
        /// <summary>
        /// Set by Path_MouseDown and cleared by Path_MouseUp. The drag handlers only act while it
        /// holds a Canvas, which ties every move to a press that started on a slider canvas.
        /// </summary>
        private object ClickefObject;
        private UIElement UI;
        private System.Windows.Shapes.Path rightArrow;
        private System.Windows.Shapes.Path leftArrow;
        /// <summary>
        /// Unapplied-change flag. The editors set it; Get_Values, Reset and Apply clear it;
        /// CloseButton reads it to decide whether to prompt.
        /// </summary>
        private bool Variable_Change;
        private bool Setup;
        private float MR1;
        private float MF1;
        private float MR2;
        private float MF2;
        /// <summary>
        /// Vertex lists for the two waveform paths, keyed by the XAML names "Scrolling_PathA" and
        /// "Scrolling_PathB", because drag handlers look them up through path.Name. Each is 10 rows
        /// of {x, y}: y 50 is the low level and y 10 the high level. x is in canvas pixels, with
        /// one switching period spanning 142.2.
        /// </summary>
        private Dictionary<string, double[,]> namePath = new();
        /// <summary>
        /// Name holds the device slot as text and is converted with Conversions.ToInteger on every
        /// md_Declarations access, so it must stay a numeric string.
        /// </summary>
        private string Name = "0"; private double deltaX = 0;
        private double CurrPos = 165, objStartPos = 0,
        CurrPosA = 281, CurrPosA2 = 352,
        CurrPosB = 281, CurrPosB2 = 352;
        private double TrA1 = 0d, Tf1 = 5.12,
            TrB1 = (double)0f, Tf2 = (double)5.12;
        private bool A1 = true;
        private bool A2 = true;

        public PWMSettingsControl()
        {
            InitializeComponent();
            BasicInitial();
            // The edge-time buttons have no Click handlers of their own. Preview events on the
            // four panels catch the press first, and StackPanel_MouseLeftButtonDown works out
            // which button was hit.
            OutAStackPanel.PreviewMouseLeftButtonDown += StackPanel_MouseLeftButtonDown;
            OutAStackPanelTf.PreviewMouseLeftButtonDown += StackPanel_MouseLeftButtonDown;
            OutBStackPanel.PreviewMouseLeftButtonDown += StackPanel_MouseLeftButtonDown;
            OutBStackPanelTf.PreviewMouseLeftButtonDown += StackPanel_MouseLeftButtonDown;
        }

        /// <summary>
        /// Fills the combo boxes so that each item's index equals the register code it stands for,
        /// then loads and draws the settings. Win_Setup and the selection handlers rely on this
        /// index-equals-code rule.
        /// </summary>
        private void BasicInitial()
        {
            //Switching frequency settings
            cmb_Freq.Items.Clear();
            // Codes 0..63, with the display text from SF_Conversion rounded to one decimal.
            // cmb_Freq_SelectedIndexChanged rounds the value the same way.
            for (var i = 0;i <= 63;i++)
            {
                cmb_Freq.Items.Insert(i, Math.Round(md_Conversion.SF_Conversion(i), 1));
            }

            //Smart Frequency settings
            cmb_SFreq.Items.Clear();
            for (var i = 0; i<= 63; i++)
            {
                cmb_SFreq.Items.Insert(i, Math.Round(md_Conversion.SF_Conversion(i), 1));
            }

            //Minimum On Time settings
            cmb_MONT.Items.Clear();
            for (var i = 0; i <= 15;i++)
            {
                // Code n shows n * 80 ns, so code 15 shows 1200.
                cmb_MONT.Items.Insert(i, i * 80);
            }

            //Mininum off Time settings
            cmb_MOFT.Items.Clear();
            for (var i = 0; i <= 15;i++)
            {
                // Code 0 is shown as 40 ns; every other code is n * 80 ns.
                if (i == 0)
                {
                    cmb_MOFT.Items.Insert(i, 40);
                }
                else
                {
                    cmb_MOFT.Items.Insert(i, i * 80);
                }
            }

            //Frequency dithering 
            cmb_FreqDith.Items.Clear();
            for (var i = 0; i <= 127;i++)
            {
                // 128 codes in 0.04 us steps, so code 127 shows 5.08.
                cmb_FreqDith.Items.Insert(i, Math.Round(i * 0.04, 2));
            }

           Get_Values();
        }
        //get values
        private void Get_Values()
        {
            // The reads are chained with &&, so the first failed read skips the rest, and
            // Win_Setup only runs when every read succeeded. InitializeGraph runs either way and
            // draws whatever md_Declarations holds.
            if (md_Conversion.Get_Val("SwitchFreq", Conversions.ToInteger(Name))
                && md_Conversion.Get_Val("ModE", Conversions.ToInteger(Name))
                && md_Conversion.Get_Val("ModS", Conversions.ToInteger(Name))
                && md_Conversion.Get_Val("OUTA_R", Conversions.ToInteger(Name))
                && md_Conversion.Get_Val("OUTA_F", Conversions.ToInteger(Name))
                && md_Conversion.Get_Val("OUTB_R", Conversions.ToInteger(Name))
                && md_Conversion.Get_Val("OUTB_F", Conversions.ToInteger(Name))
                && md_Conversion.Get_Val("PWMD", Conversions.ToInteger(Name))
                && md_Conversion.Get_Val("Freq Dith", Conversions.ToInteger(Name))
                && md_Conversion.Get_Val("Freq Dith time", Conversions.ToInteger(Name))
                && md_Conversion.Get_Val("Smart Freq T", Conversions.ToInteger(Name))
                && md_Conversion.Get_Val("Smart Freq E", Conversions.ToInteger(Name))
                && md_Conversion.Get_Val("Min ON", Conversions.ToInteger(Name))
                && md_Conversion.Get_Val("Min OFF", Conversions.ToInteger(Name))
                && md_Conversion.Get_Val("SyncE", Conversions.ToInteger(Name))
                && md_Conversion.Get_Val("SyncFreqDiv", Conversions.ToInteger(Name))
                && md_Conversion.Get_Val("SyncDel", Conversions.ToInteger(Name)))
            {
                Win_Setup();
                // Cleared after Win_Setup, which sets it through Reset_Advn_Val when conflicting
                // options are dropped. A fresh load therefore does not count as an unapplied
                // change.
                Variable_Change = false;
            }

            InitializeGraph();
        }
        /// <summary>
        /// Converts a time in us to an x position on a waveform canvas, where one switching period
        /// (1000 / SwitchFreq_Val, in us for a frequency in kHz) spans 142.2 px. A time longer than
        /// one period is drawn at the period end. Example: at 100 kHz, 5 us gives 5 * 142.2 * 100 /
        /// 1000 = 71.1 px.
        /// </summary>
        public float Time_2_X(float time)
        {
            float c = 0f;
            if (time > 1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)])
                time = 1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)];
            c = time * 142.2f * md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)] / 1000f;
            return c;
        }
        public float Time_2_X_S(float time)
        {
            float c = 0f;
            c = time * 143.3f * md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)] / 1000f;
            return c;
        }

        /// <summary>
        /// Inverse of Time_2_X, snapped to the 40 ns (0.04 us) grid: the time is divided by 40,
        /// rounded to three decimals and multiplied back. Example: 5.123 us / 40 = 0.128075, which
        /// rounds to 0.128, and times 40 gives 5.12 us.
        /// </summary>
        public float X_2_Time(float x)
        {
            float c = 0f;
            c = x * 1000f / (142.2f * md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)]);
            c = (float)Math.Round(c / 40f, 3);
            c *= 40f;
            c = (float)Math.Round(c, 3);
            return c;
        }

        public float X_2_Time_S(float x)
        {
            float c = 0f;
            c = (226f - x) * 1000f / (200f * md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)]);
            c = syncdel_round(c.ToString());
            return c;
        }
        private float syncdel_round(string val)
        {
            float c = 0f;
            string[] e = new string[2];
            int p;
            int s = Strings.InStr(val, ".", CompareMethod.Binary);
            if (s != 0 || Information.IsNumeric(val))
            {
                p = (int)Math.Round(Conversions.ToDouble(val) * 1000d / 40d);
                p *= 40;
                c = (float)Math.Round(p / 1000d, 2);
            }

            if (c > 327f)
                c = 327f;

            return c;
        }

        private void Win_Setup()
        {
            Setup = true; // to avoid problem at initial setups

            // Edge x positions are derived from the loaded times here; InitializeGraph builds the
            // vertex arrays from them.
            md_Declarations.OUTA_X[0, Conversions.ToInteger(Name)] =
                Time_2_X(md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)]);
            md_Declarations.OUTA_X[1, Conversions.ToInteger(Name)] =
                Time_2_X(md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)]);
            md_Declarations.OUTB_X[0, Conversions.ToInteger(Name)] =
                Time_2_X(md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)]);
            md_Declarations.OUTB_X[1, Conversions.ToInteger(Name)] =
                Time_2_X(md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)]);
            // Each register value is used directly as an item index, so it must lie within the
            // list built in BasicInitial: 0..63 for frequency and smart frequency, 0..15 for the
            // minimum times. Any other value throws from the Items indexer.
            cmb_Freq.Text = Conversions.ToString(cmb_Freq.Items[md_Declarations.SwitchFreq_Reg[Conversions.ToInteger(Name)]]);
            cmb_SFreq.Text = Conversions.ToString(cmb_SFreq.Items[md_Declarations.Smart_freq_T[Conversions.ToInteger(Name)]]);
            cmb_MONT.Text = Conversions.ToString(cmb_MONT.Items[md_Declarations.Min_ON[Conversions.ToInteger(Name)]]);
            cmb_MOFT.Text = Conversions.ToString(cmb_MOFT.Items[md_Declarations.Min_OFF[Conversions.ToInteger(Name)]]);

            // The edge bits are kept paired with the enable bits. Enabling rising-edge modulation
            // (ModE index 0 or 2) forces its ModS bit false, and enabling falling-edge modulation
            // (index 1 or 3) forces it true. The radio-button handlers apply the same pairing.
            md_Declarations.ModS[0, Conversions.ToInteger(Name)] =
                Conversions.ToBoolean(Interaction.IIf(md_Declarations.ModE[0, Conversions.ToInteger(Name)] == true, false, md_Declarations.ModS[0, Conversions.ToInteger(Name)]));
            md_Declarations.ModS[1, Conversions.ToInteger(Name)] =
                Conversions.ToBoolean(Interaction.IIf(md_Declarations.ModE[1, Conversions.ToInteger(Name)] == true, true, md_Declarations.ModS[1, Conversions.ToInteger(Name)]));
            rdbt_REM1.IsChecked = md_Declarations.ModE[0, Conversions.ToInteger(Name)];
            rdbt_FEM1.IsChecked = md_Declarations.ModE[1, Conversions.ToInteger(Name)];
            // The modulation box is ticked if either edge of that output is enabled.
            ckbx_NM1.IsChecked =
                Conversions.ToBoolean(Interaction.IIf(
                    md_Declarations.ModE[0, Conversions.ToInteger(Name)] || md_Declarations.ModE[1, Conversions.ToInteger(Name)], true, false));

            md_Declarations.ModS[2, Conversions.ToInteger(Name)] =
                Conversions.ToBoolean(Interaction.IIf(md_Declarations.ModE[2, Conversions.ToInteger(Name)] == true, false, md_Declarations.ModS[2, Conversions.ToInteger(Name)]));
            md_Declarations.ModS[3, Conversions.ToInteger(Name)] =
                Conversions.ToBoolean(Interaction.IIf(md_Declarations.ModE[3, Conversions.ToInteger(Name)] == true, true, md_Declarations.ModS[3, Conversions.ToInteger(Name)]));
            rdbt_REM2.IsChecked = md_Declarations.ModE[2, Conversions.ToInteger(Name)];
            rdbt_FEM2.IsChecked = md_Declarations.ModE[3, Conversions.ToInteger(Name)];
            ckbx_NM2.IsChecked =
                Conversions.ToBoolean(Interaction.IIf(
                    md_Declarations.ModE[2, Conversions.ToInteger(Name)] || md_Declarations.ModE[3, Conversions.ToInteger(Name)], true, false));
            ckbx_DA.IsChecked = md_Declarations.PWMD[0, Conversions.ToInteger(Name)];
            ckbx_DB.IsChecked = md_Declarations.PWMD[1, Conversions.ToInteger(Name)];
            // Synchronisation, frequency dithering and smart frequency are exclusive in this
            // panel. If more than one enable bit is set, Reset_Advn_Val clears all three and None
            // is selected; otherwise the single enabled option is selected.
            if (md_Declarations.SyncE[Conversions.ToInteger(Name)] == true)
            {
                if (md_Declarations.Freq_Dith[Conversions.ToInteger(Name)] == true)
                {
                    rdbt_None.IsChecked = true;
                    Reset_Advn_Val();
                }
                else if (md_Declarations.Smart_freq_E[Conversions.ToInteger(Name)] == true)
                {
                    rdbt_None.IsChecked = true;
                    Reset_Advn_Val();
                }
                else
                    rdbt_Sy.IsChecked = true;
            }
            else if (md_Declarations.Freq_Dith[Conversions.ToInteger(Name)] == true)
            {
                if (md_Declarations.Smart_freq_E[Conversions.ToInteger(Name)] == true)
                {
                    rdbt_None.IsChecked = true;
                    Reset_Advn_Val();
                }
                else
                    rdbt_FD.IsChecked = true;
            }
            else if (md_Declarations.Smart_freq_E[Conversions.ToInteger(Name)] == true)
                rdbt_SF.IsChecked = true;
            else
                rdbt_None.IsChecked = true;
            // IIf yields 0 when sync is enabled and 1 otherwise, so the grey overlay on the sync
            // graph is shown only when sync is off.
            Synv_rect.Visibility = Conversions.ToString(Interaction.IIf(md_Declarations.SyncE[Conversions.ToInteger(Name)], 0, 1)) == "1" ? Visibility.Visible : Visibility.Hidden;
            cmb_SyncFreqDiv.SelectedIndex = md_Declarations.SyncFreqDiv[Conversions.ToInteger(Name)];
            cmb_SyncFreqDiv.IsEnabled = (bool)rdbt_Sy.IsChecked;
            cmb_SFreq.IsEnabled = (bool)rdbt_SF.IsChecked;
            // Freq_Dith_time must be 0..127 to index the dithering list.
            cmb_FreqDith.Text = Conversions.ToString(cmb_FreqDith.Items[md_Declarations.Freq_Dith_time[Conversions.ToInteger(Name)]]);
            cmb_FreqDith.IsEnabled = (bool)rdbt_FD.IsChecked;
            
            Setup = false;
        }
        /// <summary>
        /// Clears the three exclusive frequency options and marks the change as unapplied.
        /// </summary>
        private void Reset_Advn_Val()
        {
            md_Declarations.SyncE[Conversions.ToInteger(Name)] = false;
            md_Declarations.Freq_Dith[Conversions.ToInteger(Name)] = false;
            md_Declarations.Smart_freq_E[Conversions.ToInteger(Name)] = false;
            Variable_Change = true;

        }
        /// <summary>
        /// Draws the dashed grids, builds the two vertex arrays and places every arrow, bar and
        /// label from md_Declarations. namePath gets its two keys here; the edge-bar methods return
        /// early until then.
        /// </summary>
        private void InitializeGraph()
        {
            double ejd_ = 0d, rweriwe = 0d, fdsds;
            // Create Grid For synchroniztion canvas

            for (var j = 1; j < 8; j++)
            {
                Rectangle rect = CreateRectangle();
                rect.Stroke = Brushes.Gray;
                Sync_Canvas.Children.Add(rect);
                // Sync grid lines every 71.7 px, shifted 50 px left: 21.7, 93.4 ... 451.9.
                Canvas.SetLeft(rect, j * 71.7 - 50);
            }

            //Create Grid for out  A and B grphing canvas
            for (var i = 1; i < 5; i++)
            {
                Rectangle recta = CreateRectangle();
                recta.Stroke = Brushes.Gray;

                Rectangle rectB = CreateRectangle();
                rectB.Stroke = Brushes.Gray;

                OUTA_Canvas.Children.Add(recta);
                OUTB_Canvas.Children.Add(rectB);

                // Waveform grid lines at 71.7, 143.4, 215.1 and 286.8 px.
                Canvas.SetLeft(recta, i * 71.7);
                Canvas.SetLeft(rectB, i * 71.7);
            }

            // Ten vertices: the low start, the rising and falling edges of the first pulse, a
            // second pulse, then the low tail to x 287. SetPathAB, called right after, rewrites
            // rows 1..8 with the second pulse one period (142.2 px) after the first. Rows 0 and 9
            // and all y values stay fixed.
            namePath["Scrolling_PathA"] = new double[,]
{
                    { 0, 50 },
                    { md_Declarations.OUTA_X[0, Conversions.ToInteger(Name)], 50 },
                    { md_Declarations.OUTA_X[0, Conversions.ToInteger(Name)], 10 },
                    { md_Declarations.OUTA_X[1, Conversions.ToInteger(Name)], 10 },
                    { md_Declarations.OUTA_X[1, Conversions.ToInteger(Name)], 50 },
                    { 142.2 + md_Declarations.OUTA_X[0, Conversions.ToInteger(Name)], 50 },
                    { 142.2 + md_Declarations.OUTA_X[0, Conversions.ToInteger(Name)], 10 },
                    { 213.3 + md_Declarations.OUTA_X[1, Conversions.ToInteger(Name)], 10 },
                    { 213.3 + md_Declarations.OUTA_X[1, Conversions.ToInteger(Name)], 50 },
                    { 287, 50 }
};
            namePath["Scrolling_PathB"] = new double[,]
            {
                    { 0, 50 },
                    { md_Declarations.OUTB_X[0, Conversions.ToInteger(Name)], 50 },
                    { md_Declarations.OUTB_X[0, Conversions.ToInteger(Name)], 10 },
                    { md_Declarations.OUTB_X[1, Conversions.ToInteger(Name)], 10 },
                    { md_Declarations.OUTB_X[1, Conversions.ToInteger(Name)], 50 },
                    { 142.2 + md_Declarations.OUTB_X[0, Conversions.ToInteger(Name)], 50 },
                    { 142.2 + md_Declarations.OUTB_X[0, Conversions.ToInteger(Name)], 10 },
                    { 213.3 + md_Declarations.OUTB_X[1, Conversions.ToInteger(Name)], 10 },
                    { 213.3 + md_Declarations.OUTB_X[1, Conversions.ToInteger(Name)], 50 },
                    { 287, 50 }
            };
            // Converting 2D arrays into an strings which can read by Function
            SetPathAB();
            // 244.75 is the slider's XAML start margin, so the arrow follows the sync path's left
            // offset.
            SliderarrowCanvas.Margin = new Thickness(Canvas.GetLeft(scrollingPath) + 212 + 32.75, 50, 0, 0);
            // The arrow canvases are 40 px wide, so subtracting 20 centres each one on its edge.
            OUTAarrowCanvas2.Margin = new Thickness(md_Declarations.OUTA_X[1, Conversions.ToInteger(Name)] - 20, 25, 0, 0);
            OUTAarrowCanvas.Margin = new Thickness(md_Declarations.OUTA_X[0, Conversions.ToInteger(Name)] - 20, 25, 0, 0);
            OUTBarrowCanvas2.Margin = new Thickness(md_Declarations.OUTB_X[1, Conversions.ToInteger(Name)] - 20, 25, 0, 0);
            OUTBarrowCanvas.Margin = new Thickness(md_Declarations.OUTB_X[0, Conversions.ToInteger(Name)] - 20, 25, 0, 0);

            synLable.Content = (object)("Delay =" + (md_Declarations.SyncDel[Conversions.ToInteger(Name)].ToString("F2")) + "us");
            ejd_ = md_Declarations.SyncDel[Conversions.ToInteger(Name)];
            rweriwe = ejd_ * 166.0 / 11.519999504089355;
            // The sync path is placed from the stored delay via T_SYncX. synLine ends at 165 plus
            // that offset, 165 being the rising edge in the path data.
            Canvas.SetLeft(scrollingPath, (double)T_SYncX((float)ejd_));
            fdsds = Canvas.GetLeft(scrollingPath);
            synLine.X2 = 165 + fdsds;
            CurrPos = 193.4 + rweriwe;


        ChangeRisingEdge(OutARising);
            FallingEdgeChange(OutAFalling);
            ChangeRisingEdge(OutBRising);
            FallingEdgeChange(OutBFalling);

            // Re-applies the modulation rules the radio-button handlers use, so a loaded state
            // shows the same bars a click would.
            if (ckbx_NM1.IsChecked == true)
            {
                if (rdbt_FEM1.IsChecked == true)
                {
                    md_Declarations.ModE[1, Conversions.ToInteger(Name)] = true;
                    md_Declarations.ModS[1, Conversions.ToInteger(Name)] = true;
                    md_Declarations.ModE[0, Conversions.ToInteger(Name)] = false;
                    OutAFalling.Visibility = Visibility.Visible;
                    OutARising.Visibility = Visibility.Hidden;
                }
            }
            if (ckbx_NM2.IsChecked == true)
            {
                if (rdbt_REM2.IsChecked == true)
                {
                    md_Declarations.ModE[2, Conversions.ToInteger(Name)] = true;
                    md_Declarations.ModS[2, Conversions.ToInteger(Name)] = false;
                    md_Declarations.ModE[3, Conversions.ToInteger(Name)] = false;

                    OutBFalling.Visibility = Visibility.Hidden;
                    OutBRising.Visibility = Visibility.Visible;
                }
            }
            if (ckbx_NM2.IsChecked == true)
            {
                if (rdbt_FEM2.IsChecked == true)
                {
                    md_Declarations.ModE[3, Conversions.ToInteger(Name)] = true;
                    md_Declarations.ModS[3, Conversions.ToInteger(Name)] = true;
                    md_Declarations.ModE[2, Conversions.ToInteger(Name)] = false;

                    OutBFalling.Visibility = Visibility.Visible;
                    OutBRising.Visibility = Visibility.Hidden;
                }
            }
            if (ckbx_NM1.IsChecked == true)
            {
                if (rdbt_REM1.IsChecked == true)
                {
                    md_Declarations.ModE[0, Conversions.ToInteger(Name)] = true;
                    md_Declarations.ModS[0, Conversions.ToInteger(Name)] = false;
                    md_Declarations.ModE[1, Conversions.ToInteger(Name)] = false;
                    OutAFalling.Visibility = Visibility.Hidden;
                    OutARising.Visibility = Visibility.Visible;
                }
            }
            MiddleLineVisiblity();

        }
        /// <summary>
        /// One dashed vertical grid line, 1 px wide and 50 px tall.
        /// </summary>
        private Rectangle CreateRectangle()
        {
            Rectangle result;
            Rectangle rect = new();
            rect.Width = 1;
            rect.Height = 50;
            rect.StrokeDashArray = new DoubleCollection { 1, 2 };
            result = rect;

            return result;
        }
        /// <summary>
        /// Captures the mouse so move and release events keep reaching the pressed element after
        /// the pointer leaves it. lastMousePosition and objStartPos both take the press x in
        /// control coordinates.
        /// </summary>
        private void Path_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var element = sender as UIElement;
            UI = element;
            lastMousePosition.X = e.GetPosition(this).X;
            lastMousePosition.Y = e.GetPosition(this).Y;
            objStartPos = e.GetPosition(this).X;
            UI.CaptureMouse();
            ClickefObject = element;
        }

        //Handles the mouse click on the StackPanel
        private void StackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Steps one edge time per press: "<" subtracts and the other button adds. OUTA moves
            // in 0.04 us steps and OUTB in 0.005 us steps. Results stay between 0 and one
            // switching period and are rounded to three decimals to drop float drift.
            var stackPanel = sender as StackPanel;
            if (stackPanel != null)
            {
                var button = FindVisualParent<Button>(e.OriginalSource as DependencyObject);
                if (button != null)
                {
                    System.Windows.Shapes.Path path = Scrolling_PathA;
                    if (stackPanel.Name == "OutAStackPanel")
                    {
                        if (button.Content.ToString() == "<")
                        {
                            // Values above 0.039 step down by 0.04, so a float 0.04 still reaches
                            // 0. Anything at or below 0.039 becomes 0 rather than going negative.
                            if (md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)] > 0.039)
                                md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)] =
                                    md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)] - 0.04f;
                            else
                                md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)] = 0f;
                            md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)] =
                                (float)Math.Round(md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)], 3);
                        }
                        else
                        {
                            // Near the period end the value snaps to exactly one period instead of
                            // stepping past it.
                            if ((double)md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)] <
                                1000.0 / (double)md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)] - 0.039)
                                md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)] =
                                    md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)] + 0.04f;
                            else
                                md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)] = 1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)];
                            md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)] =
                                (float)Math.Round(md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)], 3);
                        }
                        // Both x positions are recomputed so the path rows match the stored times,
                        // including the edge this press did not touch.
                        md_Declarations.OUTA_X[0, Conversions.ToInteger(Name)] =
                            Time_2_X(md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)]);
                        md_Declarations.OUTA_X[1, Conversions.ToInteger(Name)] =
                            Time_2_X(md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)]);
                        Setup_Label("AR");
                        SetPathAB();
                        ChangeRisingEdge(OutARising);
                        FallingEdgeChange(OutAFalling);

                    }
                    else if (stackPanel.Name == "OutAStackPanelTf")
                    {
                        if (button.Content.ToString() == "<")
                        {
                            md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)] =
                                Conversions.ToSingle(Interaction.IIf(
                                    md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)] > 0.039,
                                    md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)] - 0.04,
                                    0));
                            md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)] =
                                (float)Math.Round(md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)], 3);
                        }
                        else
                        {
                            md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)] =
                                Conversions.ToSingle(Interaction.IIf(
                                    md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)] <
                                    1000 / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)] - 0.039,
                                    md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)] + 0.04,
                                    1000 / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)]));
                            md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)] =
                                (float)Math.Round(md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)], 3);
                        }
                        md_Declarations.OUTA_X[0, Conversions.ToInteger(Name)] =
                               Time_2_X(md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)]);
                        md_Declarations.OUTA_X[1, Conversions.ToInteger(Name)] =
                            Time_2_X(md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)]);
                        Setup_Label("AF");
                        SetPathAB();
                        FallingEdgeChange(OutAFalling);
                        ChangeRisingEdge(OutARising);

                    }
                    if (stackPanel.Name == "OutBStackPanel")
                    {
                        if (button.Content.ToString() == "<")
                        {
                            // OUTB uses a 0.005 us step with a 0.004 threshold, the same pattern
                            // as OUTA's 0.04 and 0.039.
                            md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)] =
                                Conversions.ToSingle(Interaction.IIf(
                                    md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)] > 0.004,
                                    md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)] - 0.005,
                                    0));
                            md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)] =
                                (float)Math.Round(md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)], 3);
                        }
                        else
                        {
                            md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)] =
                                Conversions.ToSingle(Interaction.IIf(md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)] <
                                 1000 / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)] - 0.004,
                                md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)] + 0.005,
                                1000 / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)]));

                            md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)] =
                                (float)Math.Round(md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)], 3);
                        }

                        md_Declarations.OUTB_X[0, Conversions.ToInteger(Name)] =
                            Time_2_X(md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)]);
                        md_Declarations.OUTB_X[1, Conversions.ToInteger(Name)] =
                            Time_2_X(md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)]);

                        Setup_Label("BR");
                        SetPathAB();
                        FallingEdgeChange(OutBFalling);
                        ChangeRisingEdge(OutBRising);
                    }
                    else if (stackPanel.Name == "OutBStackPanelTf")
                    {
                        if (button.Content.ToString() == "<")
                        {
                            md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)] =
                                Conversions.ToSingle(Interaction.IIf(
                                    md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)] > 0.004,
                                    md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)] - 0.005,
                                    0));
                            md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)] =
                                (float)Math.Round(md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)], 3);
                        }
                        else
                        {
                            md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)] =
                                Conversions.ToSingle(Interaction.IIf(md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)] <
                                 1000 / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)] - 0.004,
                                 md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)] + 0.005,
                                 1000 / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)]));

                            md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)] =
                                (float)Math.Round(md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)], 3);
                        }
                        //To avoid issue of Clicking without presing slider and giving value 0 
                        md_Declarations.OUTB_X[0, Conversions.ToInteger(Name)] =
                            Time_2_X(md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)]);
                        md_Declarations.OUTB_X[1, Conversions.ToInteger(Name)] =
                            Time_2_X(md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)]);
                        SetPathAB();
                        Setup_Label("BF");
                        FallingEdgeChange(OutBFalling);
                        ChangeRisingEdge(OutBRising);
                    }

                }
            }
        }


        /// <summary>
        /// Rewrites the edge columns of both vertex arrays and re-parses their path data. Rows 1/2
        /// and 3/4 share an x to make vertical edges, and rows 5..8 repeat the pulse 142.2 px (one
        /// period) later.
        /// </summary>
        private void SetPathAB()
        {
            double[,] value6 = namePath["Scrolling_PathA"];
            value6[1, 0] = md_Declarations.OUTA_X[0, Conversions.ToInteger(Name)];
            value6[2, 0] = value6[1, 0];
            value6[3, 0] = md_Declarations.OUTA_X[1, Conversions.ToInteger(Name)];
            value6[4, 0] = value6[3, 0];
            value6[5, 0] = 142.2 + md_Declarations.OUTA_X[0, Conversions.ToInteger(Name)];
            value6[6, 0] = value6[5, 0];
            value6[7, 0] = 142.2 + md_Declarations.OUTA_X[1, Conversions.ToInteger(Name)];
            value6[8, 0] = value6[7, 0];
            string pathData2 = GetPath("Scrolling_PathA");
            Scrolling_PathA.Data = Geometry.Parse(pathData2);
            double[,] value8 = namePath["Scrolling_PathB"];
            value8[1, 0] = md_Declarations.OUTB_X[0, Conversions.ToInteger(Name)];
            value8[2, 0] = value8[1, 0];
            value8[3, 0] = md_Declarations.OUTB_X[1, Conversions.ToInteger(Name)];
            value8[4, 0] = value8[3, 0];
            value8[5, 0] = 142.2 + md_Declarations.OUTB_X[0, Conversions.ToInteger(Name)];
            value8[6, 0] = value8[5, 0];
            value8[7, 0] = 142.2 + md_Declarations.OUTB_X[1, Conversions.ToInteger(Name)];
            value8[8, 0] = value8[7, 0];
            string pathData4 = GetPath("Scrolling_PathB");
            Scrolling_PathB.Data = Geometry.Parse(pathData4);
        }
        /// <summary>
        /// Clamps the chosen edge time to one switching period, shows it to two decimals and marks
        /// the settings as changed. "AR" and "AF" are the OUTA rising and falling edges, "BR" and
        /// "BF" the OUTB ones; any other code only sets Variable_Change.
        /// </summary>
        public void Setup_Label(string label)
        {
            if (label == "AR")
            {
                if (md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)] > 1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)])
                    md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)] = 1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)];

                TrA.Content = "TR = " + Math.Abs(md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)]).ToString("F2") + " us";
            }
            else if (label == "AF")
            {
                if (md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)] > 1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)])
                    md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)] = 1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)];
                TfA.Content = "TF = " + md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)].ToString("F2") + " us";
            }
            else if (label == "BR")
            {
                if (md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)] > 1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)])
                    md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)] = 1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)];

                TrB.Content = "TR = " + md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)].ToString("F2") + " us";
            }
            else if (label == "BF")
            {
                if (md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)] > 1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)])
                    md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)] = 1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)];
                TfB.Content = "TF = " + md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)].ToString("F2") + " us";
            }
            Variable_Change = true;
        }

        private void ChangeOnChangingPWM()
        {
            if (namePath.Count < 2)
                return;
            double value = Convert.ToDouble(cmb_Freq.SelectedValue.ToString());
            double switchingPeriod = Math.Round(((1 / value) * 1000), 2);
            double[,] value2 = namePath["Scrolling_PathB"];
            double[,] value3 = namePath["Scrolling_PathA"];
        }

        /// <summary>
        /// Ticking modulation enables the radio pair and sets both edge bits of that output.
        /// Choosing a radio button then clears the other edge.
        /// </summary>
        private void ModulationCheckBox_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox ckb = sender as System.Windows.Controls.CheckBox;
            if (ckb != null)
            {
                if (ckb.Name == "ckbx_NM1")
                {
                    firstSt.IsEnabled = true;
                    md_Declarations.ModE[0, Conversions.ToInteger(Name)] = (bool)ckbx_NM1.IsChecked;
                    md_Declarations.ModE[1, Conversions.ToInteger(Name)] = (bool)ckbx_NM1.IsChecked;
                    Variable_Change = true;
                }
                else
                {
                    secondSt.IsEnabled = true;
                    md_Declarations.ModE[2, Conversions.ToInteger(Name)] = (bool)ckbx_NM2.IsChecked;
                    md_Declarations.ModE[3, Conversions.ToInteger(Name)] = (bool)ckbx_NM2.IsChecked;
                    Variable_Change = true;
                }
            }
        }
        /// <summary>
        /// Draws the green bar for the rising-edge modulation range. The minimum off time (Min_OFF
        /// code * 80 ns) is turned into pixels using the period read from graphLabelBottom, so that
        /// label must hold a plain number. The bar starts at the later of that width and rise - 71,
        /// never past the rising edge. It ends at the earlier of rise + 71 and the falling edge; 71
        /// px is half a period. Example: code 2 is 0.16 us, and at a 10.24 us period that gives 142
        /// / 10.24 * 0.16 = 2.22 px.
        /// </summary>
        private void ChangeRisingEdge(System.Windows.Shapes.Path p)
        {
            // Selection handlers can call this before InitializeGraph has added both vertex
            // arrays.
            if (namePath.Count < 2)
                return;
            if (p.Name == "OutARising")
            {

                double materialValue = Convert.ToDouble((md_Declarations.Min_OFF[Conversions.ToInteger(Name)] * 80).ToString());

                double clock_Period = Convert.ToDouble(graphLabelBottom.Content.ToString());
                materialValue = materialValue / 1000.0;
                double x = (142.0 / clock_Period);
                x *= materialValue; x = Math.Round(x, 2);

                double[,] SPResults = namePath["Scrolling_PathA"];
                if (x >= SPResults[1, 0])
                {
                    x = SPResults[1, 0];
                }
                double DeltaX = (71 - 0);
                if ((DeltaX + x) < SPResults[1, 0])
                {

                    x = x + (SPResults[1, 0] - (DeltaX + x));
                }
                Declaration.risingEdgeOutAstart = x;
                double value51 = SPResults[1, 0] + 71;

                if (value51 <= SPResults[3, 0])
                {
                    Declaration.risingEdgeOutAEnd = value51;
                }
                else
                {
                    Declaration.risingEdgeOutAEnd = SPResults[3, 0];
                }
                p.Data = Geometry.Parse("M " + Declaration.risingEdgeOutAstart.ToString() + " 30 H " + Declaration.risingEdgeOutAEnd.ToString());
                // The *mid path sits at Canvas.Left 142.2, so sharing Data repeats the bar on the
                // second period.
                OutARisingmid.Data = p.Data;
            }
            else if (p.Name == "OutBRising")
            {
                double materialValue = Convert.ToDouble((md_Declarations.Min_OFF[Conversions.ToInteger(Name)] * 80).ToString());
                double clock_Period = Convert.ToDouble(graphLabelBottom.Content.ToString());
                materialValue = materialValue / 1000.0;
                double MInfrequency_N = (142.0 / clock_Period);
                MInfrequency_N *= materialValue;
                MInfrequency_N = Math.Round(MInfrequency_N, 2);

                double[,] SPResults = namePath["Scrolling_PathB"];
                if (MInfrequency_N >= SPResults[1, 0])
                {
                    MInfrequency_N = SPResults[1, 0];
                }
                double DeltaX = 71 - 0;
                if ((DeltaX + MInfrequency_N) < SPResults[1, 0])
                {
                    MInfrequency_N = MInfrequency_N + (SPResults[1, 0] - (DeltaX + MInfrequency_N));
                }

                Declaration.risingEdgeOutBstart = MInfrequency_N;
                double SPResults_alone = SPResults[1, 0] + 71;

                if (SPResults_alone <= SPResults[3, 0])
                {
                    Declaration.risingEdgeOutBEnd = SPResults_alone;
                }
                else
                {
                    Declaration.risingEdgeOutBEnd = SPResults[3, 0];
                }
                p.Data = Geometry.Parse("M " + Declaration.risingEdgeOutBstart.ToString() + " 30 H " + Declaration.risingEdgeOutBEnd.ToString());
                OutBRisingmid.Data = p.Data;

            }
        }
        /// <summary>
        /// Draws the orange bar for the falling-edge modulation range; folc is the minimum off time
        /// in pixels, computed as in ChangeRisingEdge. The end defaults to 142 - folc. It moves to
        /// the falling edge if that edge lies later, or to fall + 71 if the edge is before 71 -
        /// folc. The start is the later of fall - 71 and the rising edge. Example: with folc 2.22
        /// and the fall at 72.9, the end is 139.78.
        /// </summary>
        private void FallingEdgeChange(System.Windows.Shapes.Path p)
        {
            if (namePath.Count < 2)
                return;
            double materialValue = Convert.ToDouble((md_Declarations.Min_OFF[Conversions.ToInteger(Name)] * 80).ToString());
            double clockPeriod = Convert.ToDouble(graphLabelBottom.Content.ToString());
            materialValue = materialValue / 1000.0;
            double minFrequencyNRising = (142.0 / clockPeriod);
            minFrequencyNRising *= materialValue; minFrequencyNRising = Math.Round(minFrequencyNRising, 2);
            double folc = minFrequencyNRising;
            minFrequencyNRising = 142 - minFrequencyNRising;

            if (p.Name == "OutAFalling")
            {

                double[,] SPResults = namePath["Scrolling_PathA"];
                if (SPResults[3, 0] >= minFrequencyNRising)
                {
                    minFrequencyNRising = SPResults[3, 0];
                }
                if (SPResults[3, 0] < (71 - folc))
                {
                    minFrequencyNRising = 71 + SPResults[3, 0];
                }
                Declaration.fallingEdgeOutAEnd = minFrequencyNRising;
                double x = SPResults[3, 0] - 71;

                Declaration.fallingEdgeOutAstart = Math.Max(x, SPResults[1, 0]);

                p.Data = Geometry.Parse("M " + Declaration.fallingEdgeOutAstart.ToString() + " 23 H " + Declaration.fallingEdgeOutAEnd.ToString());
                OutAFallingmid.Data = p.Data;


            }
            else if (p.Name == "OutBFalling")
            {
                double[,] SPResults = namePath["Scrolling_PathB"];
                if (SPResults[3, 0] >= minFrequencyNRising)
                {
                    minFrequencyNRising = SPResults[3, 0];
                }
                if (SPResults[3, 0] < (71 - folc))
                {
                    minFrequencyNRising = 71 + SPResults[3, 0];
                }
                Declaration.fallingEdgeOutBEnd = minFrequencyNRising;
                double x = SPResults[3, 0] - 71;

                Declaration.fallingEdgeOutBstart = Math.Max(x, SPResults[1, 0]);

                p.Data = Geometry.Parse("M " + Declaration.fallingEdgeOutBstart.ToString() + " 23 H " + Declaration.fallingEdgeOutBEnd.ToString());
                OutBFallingmid.Data = p.Data;

            }
        }
        /// <summary>
        /// Rising-edge modulation for OUTA sets ModE[0] on, ModS[0] false and ModE[1] off; it
        /// mirrors OUTAFallingEdge_Click and only applies while the modulation box is ticked.
        /// </summary>
        private void OUTARisingEdge_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            md_Declarations.ModE[0, Conversions.ToInteger(Name)] = (bool)rdbt_REM1.IsChecked;
            Variable_Change = true;
            if (ckbx_NM1.IsChecked == true)
            {
                md_Declarations.ModE[0, Conversions.ToInteger(Name)] = true;
                md_Declarations.ModS[0, Conversions.ToInteger(Name)] = false;
                md_Declarations.ModE[1, Conversions.ToInteger(Name)] = false;
                OutAFalling.Visibility = Visibility.Hidden;
                OutARising.Visibility = Visibility.Visible;

            }
            MiddleLineVisiblity();
        }
        /// <summary>
        /// Falling-edge modulation for OUTA sets ModE[1] on, ModS[1] true and ModE[0] off.
        /// </summary>
        private void OUTAFallingEdge_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            md_Declarations.ModE[1, Conversions.ToInteger(Name)] = (bool)rdbt_FEM1.IsChecked;
            Variable_Change = true;
            if (ckbx_NM1.IsChecked == true)
            {
                md_Declarations.ModE[1, Conversions.ToInteger(Name)] = true;
                md_Declarations.ModS[1, Conversions.ToInteger(Name)] = true;
                md_Declarations.ModE[0, Conversions.ToInteger(Name)] = false;
                OutAFalling.Visibility = Visibility.Visible;
                OutARising.Visibility = Visibility.Hidden;


            }
            MiddleLineVisiblity();
        }
        /// <summary>
        /// OUTB falling edge, using the same pairing on indices 3 and 2.
        /// </summary>
        private void OUTBFallingEdge_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            md_Declarations.ModE[3, Conversions.ToInteger(Name)] = (bool)rdbt_FEM2.IsChecked;
            Variable_Change = true;
            if (ckbx_NM2.IsChecked == true)
            {
                md_Declarations.ModE[3, Conversions.ToInteger(Name)] = true;
                md_Declarations.ModS[3, Conversions.ToInteger(Name)] = true;
                md_Declarations.ModE[2, Conversions.ToInteger(Name)] = false;
                OutBFalling.Visibility = Visibility.Visible;
                OutBRising.Visibility = Visibility.Hidden;
            }
            MiddleLineVisiblity();
        }
        /// <summary>
        /// OUTB rising edge, using the same pairing on indices 2 and 3.
        /// </summary>
        private void OUTBRisingEdge_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            md_Declarations.ModE[2, Conversions.ToInteger(Name)] = (bool)rdbt_REM2.IsChecked;
            Variable_Change = true;
            if (ckbx_NM2.IsChecked == true)
            {
                md_Declarations.ModE[2, Conversions.ToInteger(Name)] = true;
                md_Declarations.ModS[2, Conversions.ToInteger(Name)] = false;
                md_Declarations.ModE[3, Conversions.ToInteger(Name)] = false;
                OutBFalling.Visibility = Visibility.Hidden;
                OutBRising.Visibility = Visibility.Visible;

            }
            MiddleLineVisiblity();
        }
        /// <summary>
        /// Keeps each second-period copy visible exactly when its main bar is.
        /// </summary>
        private void MiddleLineVisiblity()
        {
            OutAFallingmid.Visibility = OutAFalling.Visibility;
            OutARisingmid.Visibility = OutARising.Visibility;
            OutBFallingmid.Visibility = OutBFalling.Visibility;
            OutBRisingmid.Visibility = OutBRising.Visibility;
        }

        /// <summary>
        /// Both edge bits are cleared before DisableCMB_A/B unchecks the radios, then set again
        /// from the box state, which is false here.
        /// </summary>
        private void ModulationCheckBox_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox ckb = sender as System.Windows.Controls.CheckBox;
            if (ckb != null)
            {
                if (ckb.Name == "ckbx_NM1")
                {
                    md_Declarations.ModE[0, Conversions.ToInteger(Name)] = false;
                    md_Declarations.ModE[1, Conversions.ToInteger(Name)] = false;
                    DisableCMB_A();
                    md_Declarations.ModE[0, Conversions.ToInteger(Name)] = (bool)ckbx_NM1.IsChecked;
                    md_Declarations.ModE[1, Conversions.ToInteger(Name)] = (bool)ckbx_NM1.IsChecked;
                    Variable_Change = true;
                }
                else
                {
                    md_Declarations.ModE[2, Conversions.ToInteger(Name)] = false;
                    md_Declarations.ModE[3, Conversions.ToInteger(Name)] = false;
                    DisableCMB_B();
                    md_Declarations.ModE[2, Conversions.ToInteger(Name)] = (bool)ckbx_NM2.IsChecked;
                    md_Declarations.ModE[3, Conversions.ToInteger(Name)] = (bool)ckbx_NM2.IsChecked;
                    Variable_Change = true;
                }
            }
        }

        /// <summary>
        /// Relies on firstSt holding the rising-edge radio at index 0 and the falling-edge radio at
        /// index 1, as in the XAML.
        /// </summary>
        private void DisableCMB_A()
        {
            firstSt.IsEnabled = false;
            System.Windows.Controls.RadioButton rdb = firstSt.Children[0] as System.Windows.Controls.RadioButton;
            System.Windows.Controls.RadioButton rdb2;
            if (rdb != null && (rdb2 = (firstSt.Children[1] as System.Windows.Controls.RadioButton)) != null)
            {
                rdb.Foreground = System.Windows.Media.Brushes.Gray;
                rdb2.Foreground = System.Windows.Media.Brushes.Gray;
                rdb.IsChecked = false;
                rdb2.IsChecked = false;
                OutAFalling.Visibility = Visibility.Hidden;
                OutARising.Visibility = Visibility.Hidden;
                OutAFallingmid.Visibility = OutAFalling.Visibility;
                OutARisingmid.Visibility = OutARising.Visibility;

            }
        }
        private void DisableCMB_B()
        {
            secondSt.IsEnabled = false;
            System.Windows.Controls.RadioButton rdb = secondSt.Children[0] as System.Windows.Controls.RadioButton;
            System.Windows.Controls.RadioButton rdb2;
            if (rdb != null && (rdb2 = (secondSt.Children[1] as System.Windows.Controls.RadioButton)) != null)
            {
                rdb.Foreground = System.Windows.Media.Brushes.Gray;
                rdb2.Foreground = System.Windows.Media.Brushes.Gray;
                rdb.IsChecked = false; rdb2.IsChecked = false;
                OutBFalling.Visibility = Visibility.Hidden;
                OutBRising.Visibility = Visibility.Hidden;
                OutBFallingmid.Visibility = OutBFalling.Visibility;
                OutBRisingmid.Visibility = OutBRising.Visibility;
            }
        }

        /// <summary>
        /// Wired to cmb_MOFT.SelectionChanged. It stores the minimum off code and redraws all four
        /// modulation bars.
        /// </summary>
        private void cmb_MOFT_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeRisingEdge(OutARising);
            ChangeRisingEdge(OutBRising);
            FallingEdgeChange(OutAFalling);
            FallingEdgeChange(OutBFalling);
            md_Declarations.Min_OFF[Conversions.ToInteger(Name)] = cmb_MOFT.SelectedIndex;
            Variable_Change = true;
        }

        private void cmb_SyncFreqDiv_SelectedIndexChanged(object sender, EventArgs e)
        {

            md_Declarations.SyncFreqDiv[Conversions.ToInteger(Name)] = cmb_SyncFreqDiv.SelectedIndex;
            Variable_Change = true;
        }
        /// <summary>
        /// SwitchFreq_Val is updated first, so X_2_Time converts the unchanged pixel positions with
        /// the new period. Edges keep their place as a fraction of the period and their times scale
        /// with it. Example: 71.1 px is 5 us at 100 kHz and 2.5 us at 200 kHz.
        /// </summary>
        private void cmb_Freq_SelectedIndexChanged(object sender, EventArgs e)
        {

            md_Declarations.SwitchFreq_Reg[Conversions.ToInteger(Name)] = cmb_Freq.SelectedIndex;
            md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)] = md_Conversion.SF_Conversion((int)cmb_Freq.SelectedIndex);
            md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)] = X_2_Time(md_Declarations.OUTA_X[0, Conversions.ToInteger(Name)]);
            Setup_Label("AR");
            md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)] = X_2_Time(md_Declarations.OUTA_X[1, Conversions.ToInteger(Name)]);
            Setup_Label("AF");
            md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)] = X_2_Time(md_Declarations.OUTB_X[0, Conversions.ToInteger(Name)]);
            Setup_Label("BR");
            md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)] = X_2_Time(md_Declarations.OUTB_X[1, Conversions.ToInteger(Name)]);

            // graphLabelBottom holds the period in us to two decimals, and ChangeRisingEdge and
            // FallingEdgeChange read the period back from it. Example: 97.7 kHz gives 1000 / 97.7
            // = 10.235, shown as 10.24.
            double value = Convert.ToDouble(Math.Round(md_Conversion.SF_Conversion((int)md_Declarations.SwitchFreq_Reg[Conversions.ToInteger(Name)]), 1).ToString());
            double switchingPeriod = Math.Round(((1 / value) * 1000), 2);
            graphLabelBottom.Content = switchingPeriod.ToString();


            // A shorter period lowers the allowed delay, so SetUpSync re-clamps the delay and
            // moves the sync path.
            SetUpSync();
            Setup_Label("BF");
            // Same rule as cmb_SmartFReq_SelectionChanged: the Fast OCP marker shows when the
            // smart-frequency code is above the switching-frequency code. Both lists use the same
            // 64 codes, so the indices compare directly.
            if ((int)cmb_Freq.SelectedIndex < (int)cmb_SFreq.SelectedIndex)
            {
                pctbx_FastOCP.Visibility = Visibility.Visible;
            }
            else
            {
                pctbx_FastOCP.Visibility = Visibility.Hidden;
            }


            SliderarrowCanvas.Margin = new Thickness(Canvas.GetLeft(scrollingPath) + 212 + 32.75, 50, 0, 0);


        }
        /// <summary>
        /// Caps the delay at 1.125 switching periods, snapped to 0.04 us. Example: at 100 kHz, 10
        /// us * 1.125 = 11.25, which rounds to 11.24 us. A stored 12 us becomes 11.24, while a
        /// stored 3 us stays as it is.
        /// </summary>
        private void SetUpSync()
        {
            float value = (float)(1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)] * 1.125);

            value = syncdel_round(value.ToString());
            md_Declarations.SyncDel[Conversions.ToInteger(Name)] = Conversions.ToSingle(Interaction.IIf(md_Declarations.SyncDel[Conversions.ToInteger(Name)] < value, md_Declarations.SyncDel[Conversions.ToInteger(Name)], value));
            double d1 = md_Declarations.SyncDel[Conversions.ToInteger(Name)];
            double rweriwe = d1 * 166.0 / 11.519999504089355;
            Canvas.SetLeft(scrollingPath, (double)T_SYncX((float)d1));
            double fdsds = Canvas.GetLeft(scrollingPath);
            synLine.X2 = 165 + fdsds;
            synLable.Content = (object)("Delay = " + (md_Declarations.SyncDel[Conversions.ToInteger(Name)].ToString("F2")) + " us");
        }

        /// <summary>
        /// PWMD[n] holds the disable state. A disabled output's graph and edge buttons are greyed
        /// and blocked.
        /// </summary>
        private void DisableCheckBox_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox ckb = sender as System.Windows.Controls.CheckBox;
            if (ckb != null)
            {
                if (ckb.Name == "ckbx_DA")
                {
                    OUTA_Canvas.Background = System.Windows.Media.Brushes.LightGray;
                    OUTA_Canvas.IsEnabled = false;
                    OUTA_LabelTrTf.IsEnabled = false;
                    md_Declarations.PWMD[0, Conversions.ToInteger(Name)] = (bool)ckbx_DA.IsChecked;
                    Variable_Change = true;
                }
                else
                {
                    md_Declarations.PWMD[1, Conversions.ToInteger(Name)] = (bool)ckbx_DB.IsChecked;
                    Variable_Change = true;
                    OUTB_Canvas.Background = System.Windows.Media.Brushes.LightGray;
                    OUTB_Canvas.IsEnabled = false;
                    OUTB_LabelTrTf.IsEnabled = false;
                }
            }
        }
        private void DisableCheckBox_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox ckb = sender as System.Windows.Controls.CheckBox;
            if (ckb != null)
            {
                if (ckb.Name == "ckbx_DA")
                {
                    md_Declarations.PWMD[0, Conversions.ToInteger(Name)] = (bool)ckbx_DA.IsChecked;
                    Variable_Change = true;
                    OUTA_Canvas.Background = System.Windows.Media.Brushes.Transparent;
                    OUTA_Canvas.IsEnabled = true;
                    OUTA_LabelTrTf.IsEnabled = true;
                }
                else
                {
                    md_Declarations.PWMD[1, Conversions.ToInteger(Name)] = (bool)ckbx_DB.IsChecked;
                    Variable_Change = true;
                    OUTB_Canvas.Background = System.Windows.Media.Brushes.Transparent;
                    OUTB_Canvas.IsEnabled = true;
                    OUTB_LabelTrTf.IsEnabled = true;
                }
            }
        }
        private void ChangePosition1(System.Windows.Shapes.Path p, System.Windows.Controls.Button btn, ref double cnt, StackPanel st)
        {
            if (st.Children[0] is System.Windows.Controls.Label lbl)
            {
                double value = 0.55;
                double value2 = 0.04;

                System.Windows.Controls.Label lbl1 = st.Children[0] as System.Windows.Controls.Label;
                double[,] SPResults = namePath[p.Name];
                if (btn == st.Children[1])
                {
                    if (cnt > 0 && ((SPResults[3, 0] - value) >= SPResults[2, 0]))
                    {
                        cnt = cnt - value2;
                        lbl.Content = "TF= " + cnt.ToString() + " us";
                        SetPath(p.Name, 3, SPResults[3, 0] - value);
                        SetPath(p.Name, 7, SPResults[7, 0] - value);
                        SetPath(p.Name, 4, SPResults[4, 0] - value);
                        SetPath(p.Name, 8, SPResults[8, 0] - value);
                        string pathData = GetPath(p.Name);
                        p.Data = Geometry.Parse(pathData);
                    }
                }
                else
                {
                    if (cnt >= 0 && (SPResults[3, 0] + value) <= 142.2)
                    {
                        cnt = cnt + value2;
                        lbl.Content = "TF= " + cnt.ToString() + " us";
                        SetPath(p.Name, 3, SPResults[3, 0] + value);
                        SetPath(p.Name, 7, SPResults[7, 0] + value);
                        SetPath(p.Name, 4, SPResults[4, 0] + value);
                        SetPath(p.Name, 8, SPResults[8, 0] + value);
                        string value5 = GetPath(p.Name);
                        p.Data = Geometry.Parse(value5);
                    }
                }
                ChangeRisingEdge(p);
                FallingEdgeChange(p);
                UpdateCurrentValue();
            }
        }
        private void ChangePosition(System.Windows.Shapes.Path p, System.Windows.Controls.Button btn, ref double cnt, StackPanel st)
        {
            if (st.Children[0] is System.Windows.Controls.Label lbl)
            {
                double value = 0.55;
                double value2 = 0.04;

                System.Windows.Controls.Label lbl1 = st.Children[0] as System.Windows.Controls.Label;
                double[,] SPResults = namePath[p.Name];
                if (btn == st.Children[1])
                {
                    if (cnt >= 0)
                    {
                        cnt = cnt + value2;
                        lbl.Content = "TR= " + cnt.ToString() + " us";
                        SetPath(p.Name, 2, SPResults[2, 0] + value);
                        SetPath(p.Name, 1, SPResults[1, 0] - value);
                        SetPath(p.Name, 6, SPResults[6, 0] - value);
                        SetPath(p.Name, 5, SPResults[5, 0] - value);
                        string pathData = GetPath(p.Name);
                        p.Data = Geometry.Parse(pathData);

                    }
                }
                else
                {
                    if (cnt >= 0 && (SPResults[1, 0] + value) < SPResults[3, 0])
                    {
                        cnt = cnt + value2;
                        lbl.Content = "TR= " + cnt.ToString() + " us";
                        SetPath(p.Name, 2, SPResults[2, 0] + value);
                        SetPath(p.Name, 1, SPResults[1, 0] + value);
                        SetPath(p.Name, 6, SPResults[6, 0] + value);
                        SetPath(p.Name, 5, SPResults[5, 0] + value);
                        string pathData = GetPath(p.Name);
                        p.Data = Geometry.Parse(pathData);

                    }
                }
                ChangeRisingEdge(p);
                FallingEdgeChange(p);
                UpdateCurrentValue();
            }
        }

        private void cmb_SFreq_SelectedIndexChanged(object sender, EventArgs e)
        {

            md_Declarations.Smart_freq_T[Conversions.ToInteger(Name)] = cmb_SFreq.SelectedIndex;
            Variable_Change = true;
        }


        private void cmb_MONT_SelectedIndexChanged(object sender, EventArgs e)
        {
            md_Declarations.Min_ON[Conversions.ToInteger(Name)] = cmb_MONT.SelectedIndex;
            Variable_Change = true;
        }
        /// <summary>
        /// The sync graph overlay is shown for every option except Synchronization. Each option
        /// enables only its own combo box.
        /// </summary>
        private void AdvanceSetting_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Reset_Advn_Val();
            if (sender is System.Windows.Controls.RadioButton rdbt)
            {
                Synv_rect.Visibility = Visibility.Visible;
                if (rdbt.Name == "rdbt_None" && rdbt.IsChecked == true)
                {

                    cmb_SFreq.IsEnabled = false;
                    cmb_SyncFreqDiv.IsEnabled = false;
                    cmb_FreqDith.IsEnabled = false;

                }
                else if (rdbt.Name == "rdbt_SF" && rdbt.IsChecked == true)
                {
                    md_Declarations.Smart_freq_E[Conversions.ToInteger(Name)] = (bool)rdbt_SF.IsChecked;
                    cmb_SFreq.IsEnabled = true;
                    cmb_SyncFreqDiv.IsEnabled = false;
                    cmb_FreqDith.IsEnabled = false;
                }

                else if (rdbt.Name == "rdbt_Sy" && rdbt.IsChecked == true)
                {
                    md_Declarations.SyncE[Conversions.ToInteger(Name)] = (bool)rdbt_Sy.IsChecked;
                    Synv_rect.Visibility = Visibility.Hidden;
                    cmb_SFreq.IsEnabled = false;
                    cmb_SyncFreqDiv.IsEnabled = true;
                    cmb_FreqDith.IsEnabled = false;
                }

                else if (rdbt.Name == "rdbt_FD" && rdbt.IsChecked == true)
                {
                    md_Declarations.Freq_Dith[Conversions.ToInteger(Name)] = (bool)rdbt_FD.IsChecked;
                    cmb_SFreq.IsEnabled = false;
                    cmb_SyncFreqDiv.IsEnabled = false;
                    cmb_FreqDith.IsEnabled = true;

                }
            }
        }

        private void ResetButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            BasicInitial();
            Variable_Change = false;
        }

        private void cmb_MOFT_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ChangeRisingEdge(OutARising);
            ChangeRisingEdge(OutBRising);
            FallingEdgeChange(OutAFalling);
            FallingEdgeChange(OutBFalling);
        }

        private void ChangeValueOnDragging(System.Windows.Controls.StackPanel st, double position)
        {
            var srp = (float)position / 142.2;

            var materialValue = Convert.ToDouble(graphLabelBottom.Content.ToString()) * srp;
            var calculateValue = Convert.ToInt32(materialValue / 0.04);
            var value = calculateValue * 0.04;
            value = Math.Round(value, 2);

            if (st.Name == "OutAStackPanel")
            {
                if (st.Children[0] is System.Windows.Controls.Label lble)
                {
                    if (md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)] > 1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)])
                        md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)] = 1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)];
                    lble.Content = "TR = " + md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)].ToString() + " us";

                }
            }

            else if (st.Name == "OutBStackPanel")
            {
                if (st.Children[0] is System.Windows.Controls.Label lble)
                {
                    if (md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)] > 1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)])
                        md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)] = 1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)];
                    lble.Content = "TR = " + md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)].ToString() + " us";
                }
            }
            else if (st.Name == "OutAStackPanelTf")
            {
                if (st.Children[0] is System.Windows.Controls.Label lble)
                {
                    if (md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)] > 1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)])
                        md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)] = 1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)];

                    lble.Content = "TF = " + md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)].ToString() + " us";
                }
            }
            else if (st.Name == "OutBStackPanelTf")
            {
                if (st.Children[0] is System.Windows.Controls.Label lble)
                {
                    if (md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)] > 1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)])
                        md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)] = 1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)];
                    lble.Content = "TF = " + md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)].ToString() + " us";
                }
            }


        }

        private void cmb_MONT_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            md_Declarations.Min_ON[Conversions.ToInteger(Name)] = cmb_MONT.SelectedIndex;
            Variable_Change = true;
        }

        /// <summary>
        /// Uses the Fast OCP rule shared with cmb_Freq_SelectedIndexChanged.
        /// </summary>
        private void cmb_SmartFReq_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            md_Declarations.Smart_freq_T[Conversions.ToInteger(Name)] = cmb_SFreq.SelectedIndex;
            Variable_Change = true;
            if ((int)cmb_SFreq.SelectedIndex > (int)cmb_Freq.SelectedIndex)
            {
                pctbx_FastOCP.Visibility = Visibility.Visible;
            }
            else
            {
                pctbx_FastOCP.Visibility = Visibility.Hidden;
            }


        }

        private void cmb_Sync_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            md_Declarations.SyncFreqDiv[Conversions.ToInteger(Name)] = cmb_SyncFreqDiv.SelectedIndex;
            Variable_Change = true;
        }

        private void cmb_FreqDithering_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            md_Declarations.Freq_Dith_time[Conversions.ToInteger(Name)] = cmb_FreqDith.SelectedIndex;
            Variable_Change = true;
        }

        /// <summary>
        /// Raised for the button losing its check, whose IsChecked is then false. No branch
        /// matches, so only Synv_rect is shown again.
        /// </summary>
        private void AdvanceSetting_Click_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.RadioButton rdbt)
            {
                Synv_rect.Visibility = Visibility.Visible;
                if (rdbt.Name == "rdbt_None" && rdbt.IsChecked == true)
                {

                    cmb_SFreq.IsEnabled = false;
                    cmb_SyncFreqDiv.IsEnabled = false;
                    cmb_FreqDith.IsEnabled = false;

                }
                else if (rdbt.Name == "rdbt_SF" && rdbt.IsChecked == true)
                {
                    md_Declarations.Smart_freq_E[Conversions.ToInteger(Name)] = (bool)rdbt_SF.IsChecked;
                    cmb_SFreq.IsEnabled = true;
                    cmb_SyncFreqDiv.IsEnabled = false;
                    cmb_FreqDith.IsEnabled = false;
                }

                else if (rdbt.Name == "rdbt_Sy" && rdbt.IsChecked == true)
                {
                    md_Declarations.SyncE[Conversions.ToInteger(Name)] = (bool)rdbt_Sy.IsChecked;
                    Synv_rect.Visibility = Visibility.Hidden;
                    cmb_SFreq.IsEnabled = false;
                    cmb_SyncFreqDiv.IsEnabled = true;
                    cmb_FreqDith.IsEnabled = false;
                }

                else if (rdbt.Name == "rdbt_FD" && rdbt.IsChecked == true)
                {
                    md_Declarations.Freq_Dith[Conversions.ToInteger(Name)] = (bool)rdbt_FD.IsChecked;
                    cmb_SFreq.IsEnabled = false;
                    cmb_SyncFreqDiv.IsEnabled = false;
                    cmb_FreqDith.IsEnabled = true;

                }
            }
        }

        /// <summary>
        /// Moving the sync path left means a longer delay. This adds 0.04 us, caps the result at
        /// 1.125 periods without snapping, then redraws.
        /// </summary>
        private void SyncLeft(object sender, System.Windows.RoutedEventArgs e)
        {
            var value = Convert.ToDouble(cmb_Freq.SelectedValue.ToString());
            double switchingPeriod = Math.Round(((1 / value) * 1000), 2);
            md_Declarations.SyncDel[Conversions.ToInteger(Name)] += 0.04f;

            float initial_toalSync = (float)(1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)] * 1.125);

            if (md_Declarations.SyncDel[Conversions.ToInteger(Name)] > initial_toalSync)
            {
                md_Declarations.SyncDel[Conversions.ToInteger(Name)] = initial_toalSync;
            }

            //Convert value to GetLeft Value
            var materialValue = md_Declarations.SyncDel[Conversions.ToInteger(Name)];
            double rweriwe = materialValue * 166.0 / 11.519999504089355;
            Canvas.SetLeft(scrollingPath, T_SYncX((float)materialValue));
            var actualCalValue = Canvas.GetLeft(scrollingPath);
            SliderarrowCanvas.Margin = new Thickness(Canvas.GetLeft(scrollingPath) + 212 + 32.75, 50, 0, 0);
            synLine.X2 = 165 + actualCalValue;
            synLable.Content = (object)("Delay = " + (md_Declarations.SyncDel[Conversions.ToInteger(Name)].ToString("F2")) + " us");
        }
        /// <summary>
        /// Subtracts 0.04 us and redraws. A negative result is reset to 0.
        /// </summary>
        private void SyncRight(object sender, System.Windows.RoutedEventArgs e)
        {
            md_Declarations.SyncDel[Conversions.ToInteger(Name)] -= 0.04f;
            var value = Convert.ToDouble(cmb_Freq.SelectedValue.ToString());
            double switchingPeriod = Math.Round(((1 / value) * 1000), 2);

            if (md_Declarations.SyncDel[Conversions.ToInteger(Name)] >= 0)
            {
                //Convert value to GetLeft Value
                var materialValue = md_Declarations.SyncDel[Conversions.ToInteger(Name)];
                double rweriwe = materialValue * 166.0 / 11.519999504089355;
                Canvas.SetLeft(scrollingPath, (double)T_SYncX((float)materialValue));
                var actualCalValue = Canvas.GetLeft(scrollingPath);
                SliderarrowCanvas.Margin = new Thickness(Canvas.GetLeft(scrollingPath) + 212 + 32.75, 50, 0, 0);
                synLine.X2 = 165 + actualCalValue;
                synLable.Content = (object)("Delay = " + (md_Declarations.SyncDel[Conversions.ToInteger(Name)].ToString("F2")) + " us");
            }
            else
            {
                md_Declarations.SyncDel[Conversions.ToInteger(Name)] = 0;
            }
        }
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Maps a delay to the sync path's left offset. Zero delay is offset 0, and the
        /// 1.125-period maximum is -165 px. Example: with a maximum of 11.25 us, a delay of 5.625
        /// us gives -82.5 px.
        /// </summary>
        private float T_SYncX(float val)
        {
            float initial_toalSync = (float)(1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)] * 1.125);
            return -165 / initial_toalSync * val;
        }
        /// <summary>
        /// Inverse of T_SYncX. A positive offset, with the path right of its start, gives a
        /// negative delay.
        /// </summary>
        private float X_SYncT(float val)
        {
            float initial_toalSync = (float)(1000f / md_Declarations.SwitchFreq_Val[Conversions.ToInteger(Name)] * 1.125);
            return initial_toalSync / -165 * val;
        }

        private void Path_MouseMove(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Unlike the edge drags, lastMousePosition is updated on every move, so each event shifts
        /// the path by the distance since the previous event. Dragging only applies between x 117
        /// and 274.75 in control coordinates. A delay that comes out negative is stored as 0.
        /// </summary>
        private void SliderPath_MouseMove(object sender, MouseEventArgs e)
        {
            if (ClickefObject is Canvas)
            {
                Point p = new();
                p = e.GetPosition(this);
                if (p.X >= 117 && p.X <= 274.75)
                {
                    deltaX = p.X - lastMousePosition.X;
                    Canvas.SetLeft(scrollingPath, Canvas.GetLeft(scrollingPath) + deltaX);
                    var xxx = Canvas.GetLeft(scrollingPath);
                    synLine.X2 = 165 + xxx;
                    var x12 = X_SYncT((float)xxx);
                    md_Declarations.SyncDel[Conversions.ToInteger(Name)] = x12;
                    if (x12 < 0 || md_Declarations.SyncDel[Conversions.ToInteger(Name)] == 0)
                    {
                        x12 = 0;
                        md_Declarations.SyncDel[Conversions.ToInteger(Name)] = 0;
                    }
                    synLable.Content = (object)("Delay = " + (x12.ToString("F2")) + " us");
                    SliderarrowCanvas.Margin = new Thickness(Canvas.GetLeft(scrollingPath) + 212 + 32.75, 50, 0, 0);
                    lastMousePosition = p;
                }
            }
        }

        /// <summary>
        /// lastMousePosition is not updated in this handler, so deltaX is the distance from the
        /// press and objStartPos + deltaX is the pointer's current x. Subtracting 280, the
        /// OUTA_Canvas left margin in control coordinates, gives the edge position inside the
        /// canvas. The rising edge can move from 0.1 px up to the falling edge.
        /// </summary>
        private void OUTAarrowSliderPath_MouseMove(object sender, MouseEventArgs e)
        {
            if (ClickefObject is Canvas)
            {
                Point p = new();
                System.Windows.Shapes.Path path = Scrolling_PathA;
                double[,] SPResults = namePath[path.Name];
                p = e.GetPosition(this);

                if (p.X >= (280 + 0.1) && p.X <= (SPResults[3, 0] + 280))
                {
                    deltaX = p.X - lastMousePosition.X;
                    SetPath(path.Name, 2, objStartPos + deltaX - 280);
                    SetPath(path.Name, 1, objStartPos + deltaX - 280);
                    SetPath(path.Name, 6, deltaX + (142.2) + objStartPos - 280);
                    SetPath(path.Name, 5, 142.2 + deltaX + objStartPos - 280);
                    md_Declarations.OUTA_X[0, Conversions.ToInteger(Name)] = (float)(objStartPos + deltaX - 280);
                    md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)] = X_2_Time(md_Declarations.OUTA_X[0, Conversions.ToInteger(Name)]);
                    SetPathAB();
                    OUTAarrowCanvas.Margin = new Thickness(SPResults[1, 0] - 20, 25, 0, 0);

                    Setup_Label("AR");

                    A1 = true;
                }
                ChangeRisingEdge(OutARising);
                FallingEdgeChange(OutAFalling);
            }
        }

        /// <summary>
        /// Same scheme for the OUTA falling edge. It can move from the rising edge up to 424.3 in
        /// control coordinates, which is 144.3 px into the canvas.
        /// </summary>
        private void OUTAarrow2SliderPath_MouseMove(object sender, MouseEventArgs e)
        {
            if (ClickefObject is Canvas)
            {
                Point p = new();
                System.Windows.Shapes.Path path = Scrolling_PathA;
                double[,] SPResults = namePath[path.Name];
                p = e.GetPosition(this);
                if (p.X >= ((SPResults[1, 0] + 280)) && (p.X <= 424.3))
                {
                    deltaX = p.X - lastMousePosition.X;
                    SetPath(path.Name, 4, deltaX + objStartPos - 280);
                    SetPath(path.Name, 3, deltaX + objStartPos - 280);
                    SetPath(path.Name, 8, deltaX + (142.2) + objStartPos - 280);
                    SetPath(path.Name, 7, 142.2 + deltaX + objStartPos - 280);
                    md_Declarations.OUTA_X[1, Conversions.ToInteger(Name)] = (float)(deltaX + objStartPos - 280);
                    md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)] = X_2_Time(md_Declarations.OUTA_X[1, Conversions.ToInteger(Name)]);
                    SetPathAB();
                    OUTAarrowCanvas2.Margin = new Thickness(SPResults[3, 0] - 20, 25, 0, 0);
                    PathA2.Fill = System.Windows.Media.Brushes.Red;
                    PathB2.Fill = System.Windows.Media.Brushes.Red;
                    Setup_Label("AF");
                    A1 = false;

                }
                ChangeRisingEdge(OutARising);
                FallingEdgeChange(OutAFalling);
            }
        }
        /// <summary>
        /// OUTB version of the rising-edge drag. OUTB_Canvas also has a left margin of 280, so the
        /// same offset applies.
        /// </summary>
        private void OUTBarrowSliderPath_MouseMove(object sender, MouseEventArgs e)
        {
            if (ClickefObject is Canvas)
            {
                Point p = new();
                System.Windows.Shapes.Path path = Scrolling_PathB;
                double[,] SPResults = namePath[path.Name];
                p = e.GetPosition(this);
                if (p.X >= (280 + 0.1) && p.X <= ((double)SPResults[3, 0] + 280))
                {
                    deltaX = p.X - lastMousePosition.X;
                    SetPath(path.Name, 2, objStartPos + deltaX - 280);
                    SetPath(path.Name, 1, objStartPos + deltaX - 280);
                    SetPath(path.Name, 6, deltaX + 142.2 + objStartPos - 280);
                    SetPath(path.Name, 5, 142.2 + deltaX + objStartPos - 280);
                    md_Declarations.OUTB_X[0, Conversions.ToInteger(Name)] = (float)(objStartPos + deltaX - 280);
                    md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)] = X_2_Time(md_Declarations.OUTB_X[0, Conversions.ToInteger(Name)]);

                    SetPathAB();
                    OUTBarrowCanvas.Margin = new Thickness(SPResults[1, 0] - 20, 25, 0, 0);
                    Setup_Label("BR");
                    A2 = true;
                }
                ChangeRisingEdge(OutBRising);
                FallingEdgeChange(OutBFalling);
            }
        }


        /// <summary>
        /// OUTB falling-edge drag, bounded like the OUTA one.
        /// </summary>
        private void OUTBarrow2SliderPath_MouseMove(object sender, MouseEventArgs e)
        {
            if (ClickefObject is Canvas)
            {
                Point p = new();
                System.Windows.Shapes.Path path = Scrolling_PathB;
                double[,] SPResults = namePath[path.Name];
                p = e.GetPosition(this);
                if (p.X >= (SPResults[1, 0] + 280) && p.X <= 424.3)
                {
                    deltaX = p.X - lastMousePosition.X;
                    SetPath(path.Name, 4, deltaX + objStartPos - 280);
                    SetPath(path.Name, 3, deltaX + objStartPos - 280);
                    SetPath(path.Name, 8, deltaX + 142.2 + objStartPos - 280);
                    SetPath(path.Name, 7, 142.2 + deltaX + objStartPos - 280);
                    string pathData1 = GetPath(path.Name);
                    path.Data = Geometry.Parse(pathData1);
                    md_Declarations.OUTB_X[1, Conversions.ToInteger(Name)] = (float)(deltaX + objStartPos - 280);
                    md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)] = X_2_Time(md_Declarations.OUTB_X[1, Conversions.ToInteger(Name)]);
                    SetPathAB();
                    OUTBarrowCanvas2.Margin = new Thickness(SPResults[3, 0] - 20, 25, 0, 0);
                    Setup_Label("BF");
                    A2 = false;
                }
                ChangeRisingEdge(OutBRising);
                FallingEdgeChange(OutBFalling);
            }
        }
        //Get string data from Pathdictionary
        private string GetPath(string name)
        {
            // Builds "M x y L x y ... x y" from the rows. Length / 2 is the row count because each
            // row has two columns, and " L" is left off after the last row, at index (Length - 1)
            // / 2. The numbers come from double.ToString, so Geometry.Parse needs the current
            // culture to use '.' as the decimal separator.
            string returnString = "M ";

            double[,] pathDict = namePath[name];

            for (int i = 0; i < pathDict.Length / 2; i++)
            {
                string xstr = pathDict[i, 0].ToString();
                string ystr = pathDict[i, 1].ToString();

                returnString = returnString + xstr + " " + ystr;
                if (i != (pathDict.Length - 1) / 2) { returnString += " L"; }
            }

            return returnString;
        }

        /// <summary>
        /// Changes only the x of one row; the caller has to re-parse the path data for the change
        /// to show.
        /// </summary>
        private void SetPath(string name, int ind, double x)
        {
            double[,] pathDict = namePath[name];

            pathDict[ind, 0] = x;
        }

        private void UpdateCurrentValue()
        {
            double[,] SPResults = namePath["Scrolling_PathA"];
            double[,] SPResults1 = namePath["Scrolling_PathB"];

            CurrPosA2 = SPResults[3, 0] + 281;
            CurrPosA = SPResults[1, 0] + 281;

            CurrPosB = SPResults1[1, 0] + 281;
            CurrPosB2 = SPResults1[3, 0] + 281;

            TrA1 = (double)md_Declarations.OUTA_T[0, Conversions.ToInteger(Name)];
            Tf1 = (double)md_Declarations.OUTA_T[1, Conversions.ToInteger(Name)];

            TrB1 = (double)md_Declarations.OUTB_T[0, Conversions.ToInteger(Name)];
            Tf2 = (double)md_Declarations.OUTB_T[1, Conversions.ToInteger(Name)];
        }
        private double GetValue(double position)
        {
            double xxx = position / 142.2;
            double yyy = Math.Round(xxx * 256);
            double zzz = yyy * 0.04;

            return zzz;
        }

        /// <summary>
        /// ClickefObject is cleared first, which stops the move handlers even when UI is null.
        /// </summary>
        private void Path_MouseUp(object sender, MouseButtonEventArgs e)
        {
            ClickefObject = null;
            if (UI != null)
            {
                UpdateCurrentValue();
                CurrPos = e.GetPosition(this).X;
                UI.ReleaseMouseCapture();
            }
        }

        private void btn_Apply_Click(object sender, System.EventArgs e)
        {
            Apply_Changes();
        }
        /// <summary>
        /// Writes each register group in order and stops at the first write that fails, leaving the
        /// later groups unwritten. "Go" is sent, and the changes count as applied, only after every
        /// group has been written.
        /// </summary>
        public void Apply_Changes()
        {
            if (md_Conversion.Set_Val("OUTA_R", Conversions.ToInteger(Name)) == false)
                return;
            if (md_Conversion.Set_Val("OUTA_F", Conversions.ToInteger(Name)) == false)
                return;
            if (md_Conversion.Set_Val("OUTB_R", Conversions.ToInteger(Name)) == false)
                return;
            if (md_Conversion.Set_Val("OUTB_F", Conversions.ToInteger(Name)) == false)
                return;

            if (md_Conversion.Set_Val("Freq Dith", Conversions.ToInteger(Name)) == false)
                return;
            if (md_Conversion.Set_Val("Freq Dith time", Conversions.ToInteger(Name)) == false)
                return;
            if (md_Conversion.Set_Val("Smart Freq T", Conversions.ToInteger(Name)) == false)
                return;
            if (md_Conversion.Set_Val("Smart Freq E", Conversions.ToInteger(Name)) == false)
                return;
            if (md_Conversion.Set_Val("Min ON", Conversions.ToInteger(Name)) == false)
                return;
            if (md_Conversion.Set_Val("Min OFF", Conversions.ToInteger(Name)) == false)
                return;

            if (md_Conversion.Set_Val("ModE", Conversions.ToInteger(Name)) == false)
                return;
            if (md_Conversion.Set_Val("ModS", Conversions.ToInteger(Name)) == false)
                return;
            if (md_Conversion.Set_Val("SwitchFreq", Conversions.ToInteger(Name)) == false)
                return;
            if (md_Conversion.Set_Val("PWMD", Conversions.ToInteger(Name)) == false)
                return;
            if (md_Conversion.Set_Val("SyncE", Conversions.ToInteger(Name)) == false)
                return;
            if (md_Conversion.Set_Val("SyncFreqDiv", Conversions.ToInteger(Name)) == false)
                return;
            if (md_Conversion.Set_Val("SyncDel", Conversions.ToInteger(Name)) == false)
                return;
            md_Conversion.Set_Val("Go", Conversions.ToInteger(Name));
            Variable_Change = false;

        }

        private void cmb_FreqDith_SelectedIndexChanged(object sender, EventArgs e)
        {
            md_Declarations.Freq_Dith_time[Conversions.ToInteger(Name)] = cmb_FreqDith.SelectedIndex;
            Variable_Change = true;
        }
        /// <summary>
        /// Prompts when there are changes that no successful Apply has written. Yes applies and then
        /// closes, and No closes without writing, leaving the edits in md_Declarations. Cancel
        /// keeps the panel open. sender must be a Button and the main window a MainWindow, since
        /// the button's name is passed to FooterButtonRemove.
        /// </summary>
        private void CloseButton(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Variable_Change)
            {
                var x = MessageBox.Show("The settings you have changed have not been applied to the GUI, Apply Settings now?",
                               "Warning", System.Windows.MessageBoxButton.YesNoCancel);
                if (x == MessageBoxResult.Yes)
                    Apply_Changes();
                else if (x == MessageBoxResult.No)
                { }
                else
                {
                    e.Handled = true;
                    return;
                }
            }

            this.Visibility = Visibility.Hidden;
            var mainWindow = System.Windows.Application.Current.MainWindow;
            (mainWindow as MainWindow).FooterButtonRemove((sender as Button).Name.ToString());
        }


    }
}
