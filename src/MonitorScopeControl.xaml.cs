/*
 * Plots up to five measurement channels as scrolling traces on scopeCanvas and shows each
 * channel's latest reading in a label. Two DispatcherTimers share the work. timer1 calls GetValues
 * so md_Conversion refreshes the quantities in use, then rewrites the five labels. timer adds 250
 * ms per tick and, once the chosen sample interval has passed, appends one point per active
 * channel, redraws that channel's polyline, widens the canvas and grid as the trace grows, and
 * scrolls to the newest point. Readings come from md_Declarations arrays at index Name, either
 * live or nominal depending on Simulation_Mode, and each channel maps a value to Y through its own
 * offset, its own scale and the first grid row's height. OpenDialogBox through OpenDialogBox5 run
 * a modal ScopeChannelInputWindow, store the result in ChannelData and the channel's scale and
 * offset fields, rescale or clear the existing trace, and place a colored arrow at the channel's
 * zero level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace ADP1047_Project
{
    public partial class MonitorScopeControl : UserControl
    {
        /// <summary>
        /// Arrow label for each channel, indexed 0 to 4. An entry is set by MakePointingArrow and
        /// set back to null by StopEveryThing. RenderGrid adds every non-null entry back after it
        /// clears the canvas.
        /// </summary>
        public Label[] arraowArray = new Label[5];
        /// <summary>
        /// Marks which channels Timer_Tick samples. A non-OFF OpenDialogBox call sets the entry
        /// true after MakePointingArrow, and StopEveryThing sets it false. MakePointingArrow also
        /// reads it to choose between creating a new arrow and moving the existing one.
        /// </summary>
        public bool[] IsActiveChnl = new bool[5];
        /// <summary>
        /// Maps the millisecond-suffixed interval texts to seconds for GetValue. "100m" has an
        /// entry here, but the combo lists filled in the constructor do not offer it.
        /// </summary>
        Dictionary<string, double> timeStringToInt = new Dictionary<string, double>();
        /// <summary>
        /// Height of TopGrid's first row, read in MyGrid_Loaded. Every value-to-Y conversion uses
        /// rowheight / 8 as pixels per scale unit, so until that handler runs the factor is 0 and
        /// any value maps to 265.27, provided the scale is nonzero.
        /// </summary>
        private double rowheight;
        /// <summary>
        /// Width split into 22 divisions to size the horizontal step per sample in Timer_Tick: 870
        /// / 22 ≈ 39.545 px per division.
        /// </summary>
        private double rowwidth = 870;
        /// <summary>
        /// Drives sampling and plotting through Timer_Tick. Only StartTimer starts or stops it,
        /// apart from CloseButton, which stops it.
        /// </summary>
        DispatcherTimer timer;
        /// <summary>
        /// Drives the label refresh in Timer_Tick1. UserControl_Loaded starts it, and
        /// UserControl_Unloaded and CloseButton stop it.
        /// </summary>
        DispatcherTimer timer1;
        /// <summary>
        /// This field hides FrameworkElement.Name. Convert.ToInt32(Name) is the index into every
        /// md_Declarations reading array, so it must hold an integer text within those arrays'
        /// bounds, or FormatException or IndexOutOfRangeException follows.
        /// </summary>
        public string Name = "0";
        /// <summary>
        /// Elapsed milliseconds shown in timeElapsed, raised by 250 per tick. StopEveryThing,
        /// VanishLine and a measurement change reset it to 0.
        /// </summary>
        private int countValue;
        /// <summary>
        /// StartTimer sets this true when it starts timer and false when it stops it, so true means
        /// plotting is running. GetValues, StopEveryThing and VanishLine all rely on that meaning.
        /// </summary>
        private bool isPaused;
        /// <summary>
        /// Value of countValue when the last sample was taken. Timer_Tick samples again once
        /// countValue reaches currentTime plus the interval in ms.
        /// </summary>
        private int currentTime;

        /// <summary>
        /// Channel 1 offset, in the reading's own units. Val_2_Y adds it to the value before
        /// dividing by ScaleVal.
        /// </summary>
        private double offsetValC1;
        /// <summary>
        /// Channel 1 reading captured when the dialog result is applied.
        /// </summary>
        private double inputparametervalueC1;
        /// <summary>
        /// Divisor used by Val_2_Y, which OpenDialogBox keeps equal to ScaleValC1. It starts at 0,
        /// and a division by 0 in double arithmetic yields infinity or NaN rather than an
        /// exception.
        /// </summary>
        private double ScaleVal = 0;
        /// <summary>
        /// Channel 1 scale as last applied. OpenDialogBox reads it before the dialog as the
        /// previous scale for RecalculateYValues.
        /// </summary>
        private double ScaleValC1 = 0;

        /// <summary>
        /// Channel 2 counterparts of the channel 1 fields. offsetValC2 and ScaleVal1 feed Val_2_Y1,
        /// and ScaleValC2 is the previous scale OpenDialogBox2 rescales from.
        /// </summary>
        private double offsetValC2;
        private double inputparametervalueC2;
        private double ScaleVal1 = 0;
        private double ScaleValC2 = 0;

        /// <summary>
        /// Channel 3 counterparts. offsetValC3 and ScaleVal2 feed Val_2_Y2, and ScaleValC3 is the
        /// previous scale for OpenDialogBox3.
        /// </summary>
        private double offsetValC3;
        private double inputparametervalueC3;
        private double ScaleVal2 = 0;
        private double ScaleValC3 = 0;

        /// <summary>
        /// Channel 4 counterparts. offsetValC4 and ScaleVal3 feed Val_2_Y3, and ScaleValC4 is the
        /// previous scale for OpenDialogBox4.
        /// </summary>
        private double offsetValC4;
        private double inputparametervalueC4;
        private double ScaleVal3 = 0;
        private double ScaleValC4 = 0;

        /// <summary>
        /// Channel 5 counterparts. offsetValC5 and ScaleVal4 feed Val_2_Y4, and ScaleValC5 is the
        /// previous scale for OpenDialogBox5.
        /// </summary>
        private double offsetValC5;
        private double inputparametervalueC5;
        private double ScaleVal4 = 0;
        private double ScaleValC5 = 0;



        /// <summary>
        /// Holds the dotted grid drawn by RedrawGridIfNeeded. RenderGrid adds its host first, so
        /// everything added to the canvas later draws above it.
        /// </summary>
        private System.Windows.Media.DrawingVisual gridVisual = new System.Windows.Media.DrawingVisual();
        /// <summary>
        /// The constructor wraps this visual in a VisualHost and adds it to the canvas.
        /// MyGrid_Loaded adds a second host for it.
        /// </summary>
        private System.Windows.Media.DrawingVisual ch1Visual = new System.Windows.Media.DrawingVisual();
        private System.Windows.Media.DrawingVisual ch2Visual = new System.Windows.Media.DrawingVisual();
        private System.Windows.Media.DrawingVisual ch3Visual = new System.Windows.Media.DrawingVisual();
        private System.Windows.Media.DrawingVisual ch4Visual = new System.Windows.Media.DrawingVisual();
        private System.Windows.Media.DrawingVisual ch5Visual = new System.Windows.Media.DrawingVisual();
        private List<Point> ch1Points = new List<Point>();
        private List<Point> ch2Points = new List<Point>();
        private List<Point> ch3Points = new List<Point>();
        private List<Point> ch4Points = new List<Point>();
        private List<Point> ch5Points = new List<Point>();
        /// <summary>
        /// Advanced by timeStep at every sample, and reset to 0 when a channel's measurement
        /// changes.
        /// </summary>
        private double time = 0;
        private double timeStep = 0.25;
        private double pixelsPerSecond = 100;
        /// <summary>
        /// Height the grid is drawn to. It gives the horizontal line spacing 265 / 8 = 33.125 px.
        /// </summary>
        private double canvasHeight = 265;
        private double canvasWidth = 1000;



        /// <summary>
        /// One settings entry per channel. CreateChannel fills it in the constructor before any
        /// timer or handler reads it. Units selects the reading shown and plotted: "0" shows the
        /// OFF text, and "" matches no reading.
        /// </summary>
        public ChannelInfo[] ChannelData = new ChannelInfo[5];


        //Drawing Positions for Various Channels
        private string Channel1pathData = "";
        /// <summary>
        /// Path markup text that OpenDialogBox2 to OpenDialogBox5 build from the Declaration point
        /// lists, one string per channel.
        /// </summary>
        private string Channel2pathData = "";
        private string Channel3pathData = "";
        private string Channel4pathData = "";
        private string Channel5pathData = "";
        //Making 5 Duplicate LinkedList Point Channels
        private LinkedList<Point>[] channelPoints = new LinkedList<Point>[5];
        /// <summary>
        /// The visuals that RedrawChannelPath renders traces into, one per channel. The constructor
        /// creates them, and they are separate objects from ch1Visual to ch5Visual.
        /// </summary>
        private DrawingVisual[] channelVisuals = new DrawingVisual[5];
        /// <summary>
        /// Canvas width the grid was last drawn for. RedrawGridIfNeeded skips drawing unless the
        /// width has grown past it, so OpenDialogBox sets it to 0 to force a redraw after shrinking
        /// the canvas.
        /// </summary>
        private double lastGridWidth = 0;


        /// <summary>
        /// Channel 1 trace in canvas pixels, oldest first. Timer_Tick appends one point per sample,
        /// RecalculateYValues rewrites Y in place, and a measurement change or OFF clears it. The
        /// other four lists play the same part for channels 2 to 5.
        /// </summary>
        private LinkedList<Point> Channel1Points = new LinkedList<Point>();
        private LinkedList<Point> Channel2Points = new LinkedList<Point>();
        private LinkedList<Point> Channel3Points = new LinkedList<Point>();
        private LinkedList<Point> Channel4Points = new LinkedList<Point>();
        private LinkedList<Point> Channel5Points = new LinkedList<Point>();


        /// <summary>
        /// One group per channel, created on first use by RedrawChannelPath. The visual draws this
        /// unfrozen group itself, so clearing its children blanks the shown trace without
        /// re-rendering the visual.
        /// </summary>
        private DrawingGroup[] channelGroups = new DrawingGroup[5];

        /// <summary>
        /// Holds 0 or 1 and is flipped by ChangePlayPause: leaving 1 shows play.png, and leaving 0
        /// shows pause.png. StopEveryThing sets it to 1 before calling ChangePlayPause so the play
        /// icon appears.
        /// </summary>
        public int pauseOrPlay = 0;
        private const int MaxPoints = 1000;

        Dictionary<double, int> arrowPos = new Dictionary<double, int>();
        /// <summary>
        /// Builds the control in a fixed order. The XAML elements come first, then the channel
        /// settings, the interval lists and the timers, then the visual hosts and the grid.
        /// rowheight needs layout, so it is left to the Loaded handler.
        /// </summary>
        public MonitorScopeControl()
        {
            // Creates the named XAML elements (Interval, scopeCanvas, timeElapsed and others) that
            // every later line uses.
            InitializeComponent();

            // Must run before any timer or handler reads ChannelData. The array starts with null
            // entries, and reading their Units would throw NullReferenceException.
            CreateChannel();

            timeElapsed.Content = "Time Elapsed: 0s";

            timeStringToInt["250m"] = 0.25;
            timeStringToInt["500m"] = 0.500;
            timeStringToInt["100m"] = 0.100;

            countValue = 0;
            currentTime = 0;
            isPaused = false;
            // Both combo boxes get the same choices. Interval picks the sample interval, and
            // Interval1 picks the time that one grid division spans (see Timer_Tick).
            string[] strs = { "250m", "500m", "1", "5", "10", "20", "60" };

            foreach (string s in strs)
            {
                Interval.Items.Add(s);
                Interval1.Items.Add(s);
            }
            // The defaults "250m" and "1" give a ratio of 0.25 in Timer_Tick: four samples per
            // division, one on every tick.
            Interval.SelectedItem = "250m";
            Interval1.SelectedItem = "1";

            timer = new DispatcherTimer();
            timer1 = new DispatcherTimer();

            // Both timers tick every 250 ms whatever the selection. Timer_Tick adds 250 to
            // countValue per tick to match this period, so the two values must change together.
            timer.Interval = TimeSpan.FromSeconds(0.250);
            timer1.Interval = TimeSpan.FromSeconds(0.250);



            // The handlers are attached here, but neither timer starts here: timer1 starts on
            // Loaded, and timer starts on the first play click.
            timer.Tick += Timer_Tick;
            timer1.Tick += Timer_Tick1;

            // The grid host goes in first so the channel hosts added after it draw on top.
            scopeCanvas.Children.Add(new VisualHost(gridVisual));
            scopeCanvas.Children.Add(new VisualHost(ch1Visual));
            scopeCanvas.Children.Add(new VisualHost(ch2Visual));
            scopeCanvas.Children.Add(new VisualHost(ch3Visual));
            scopeCanvas.Children.Add(new VisualHost(ch4Visual));
            scopeCanvas.Children.Add(new VisualHost(ch5Visual));

            // channelVisuals must hold real visuals before the timer or a dialog calls
            // RedrawChannelPath with one of them.
            for (int i = 0; i < 5; i++)
            {
                channelPoints[i] = new LinkedList<Point>();
                channelVisuals[i] = new DrawingVisual();
            }

            // lastGridWidth is still 0 here, so the grid is drawn for the canvas's current width.
            RedrawGridIfNeeded();

            // Row heights are only known after layout, so rowheight is read in MyGrid_Loaded
            // rather than here.
            TopGrid.Loaded += MyGrid_Loaded;
            scrollViewer.ScrollToEnd();




        }


        /// <summary>
        /// Asks md_Conversion.Get_Val to refresh each quantity that at least one channel needs,
        /// once per kind even when several channels share it. It does nothing while plotting is
        /// stopped (isPaused false). Dut "0" becomes device index 0.
        /// </summary>
        private void GetValues()
        {
            string Dut = "0";
            if (isPaused)
            {
                // Any channel set to "A" needs the current reading refreshed.
                if (ChannelData[0].Units == "A" || ChannelData[1].Units == "A" || ChannelData[2].Units == "A" || ChannelData[3].Units == "A" || ChannelData[4].Units == "A")
                {
                    md_Conversion.Get_Val("IPI", Convert.ToInt32(Dut));
                }
                // "V" alone cannot tell input from output voltage, so the measurement name is
                // tested too. && binds tighter than ||, so each channel's units and name are
                // tested as a pair.
                if (ChannelData[0].Units == "V" && ChannelData[0].Measurnment == "I/P Voltage" || ChannelData[1].Units == "V" && ChannelData[1].Measurnment == "I/P Voltage" ||
                    ChannelData[2].Units == "V" && ChannelData[2].Measurnment == "I/P Voltage" || ChannelData[3].Units == "V" && ChannelData[3].Measurnment == "I/P Voltage"
                    || ChannelData[4].Units == "V" && ChannelData[4].Measurnment == "I/P Voltage")
                {
                    md_Conversion.Get_Val("IPV", Convert.ToInt32(Dut));
                }

                // Output voltage is fetched separately, so a channel on each voltage triggers two
                // fetches.
                if (ChannelData[0].Units == "V" && ChannelData[0].Measurnment == "O/P Voltage" || ChannelData[1].Units == "V" && ChannelData[1].Measurnment == "O/P Voltage" ||
                    ChannelData[2].Units == "V" && ChannelData[2].Measurnment == "O/P Voltage" || ChannelData[3].Units == "V" && ChannelData[3].Measurnment == "O/P Voltage" ||
                    ChannelData[4].Units == "V" && ChannelData[4].Measurnment == "O/P Voltage")
                {
                    md_Conversion.Get_Val("OPV", Convert.ToInt32(Dut));
                }

                // "W" channels need IPP, and "Hz" channels need IPFreq, as the next block shows.
                if (ChannelData[0].Units == "W" || ChannelData[1].Units == "W" || ChannelData[2].Units == "W" || ChannelData[3].Units == "W" || ChannelData[4].Units == "W")
                {
                    md_Conversion.Get_Val("IPP", Convert.ToInt32(Dut));
                }
                if (ChannelData[0].Units == "Hz" || ChannelData[1].Units == "Hz" || ChannelData[2].Units == "Hz" || ChannelData[3].Units == "Hz" || ChannelData[4].Units == "Hz")
                {
                    md_Conversion.Get_Val("IPFreq", Convert.ToInt32(Dut));
                }
            }
            else
            {
                return;
            }


        }
        /// <summary>
        /// Fetches fresh values first and only then formats them, so each label shows what this
        /// tick fetched. It runs every 250 ms while the control is loaded.
        /// </summary>
        private void Timer_Tick1(object sender, EventArgs e)
        {
            // While plotting is stopped, GetValues fetches nothing, and the labels repeat the last
            // values held in md_Declarations.
            GetValues();
            Channel1LblUpdate();
            Channel2LblUpdate();
            Channel3LblUpdate();
            Channel4LblUpdate();
            Channel5LblUpdate();
        }
        /// <summary>
        /// Writes "Measurement value Units" into channel 1's label, with the value rounded to 3
        /// decimals. The value comes from the live _Val arrays at index Name, or from the nominal
        /// _Nom[0, Name] arrays in Simulation_Mode. For example, an O/P Voltage reading of 12.3456
        /// shows as "O/P Voltage 12.346 V". Units "" set by CreateChannel matches no branch and
        /// leaves the label unchanged.
        /// </summary>
        void Channel1LblUpdate()
        {
            if (ChannelData[0].Units == "A")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output1.Content = ChannelData[0].Measurnment + " " + Math.Round(md_Declarations.IPI_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[0].Units;
                else
                    measurnment_output1.Content = ChannelData[0].Measurnment + " " + Math.Round(md_Declarations.IPI_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[0].Units;
            }
            // These are separate ifs, but Units holds one value and the two "V" branches need
            // different names, so at most one branch writes the label.
            if (ChannelData[0].Units == "W")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output1.Content = ChannelData[0].Measurnment + " " + Math.Round(md_Declarations.IPP_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[0].Units;
                else
                    measurnment_output1.Content = ChannelData[0].Measurnment + " " + Math.Round(md_Declarations.IPP_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[0].Units;
            }
            if (ChannelData[0].Units == "Hz")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output1.Content = ChannelData[0].Measurnment + " " + Math.Round(md_Declarations.IPFreq_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[0].Units;
                else
                    measurnment_output1.Content = ChannelData[0].Measurnment + " " + Math.Round(md_Declarations.Freq_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[0].Units;
            }

            // Both voltage kinds share units "V", so the measurement name decides whether IPV or
            // OPV is shown.
            if (ChannelData[0].Units == "V" && ChannelData[0].Measurnment == "I/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output1.Content = ChannelData[0].Measurnment + " " + Math.Round(md_Declarations.IPV_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[0].Units;
                else
                    measurnment_output1.Content = ChannelData[0].Measurnment + " " + Math.Round(md_Declarations.IPV_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[0].Units;
            }
            if (ChannelData[0].Units == "V" && ChannelData[0].Measurnment == "O/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output1.Content = ChannelData[0].Measurnment + " " + Math.Round(md_Declarations.OPV_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[0].Units;
                else
                    measurnment_output1.Content = ChannelData[0].Measurnment + " " + Math.Round(md_Declarations.OPV_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[0].Units;
            }
            // Units "0" shows the OFF text in either mode.
            if (ChannelData[0].Units == "0")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output1.Content = "Channel 1 is OFF";
                else
                    measurnment_output1.Content = "Channel 1 is OFF";
            }
        }
        /// <summary>
        /// Same as Channel1LblUpdate for ChannelData[1] and measurnment_output2. Every channel
        /// reads the same arrays at index Name, so two channels with the same units and measurement
        /// show the same number.
        /// </summary>
        void Channel2LblUpdate()
        {
            if (ChannelData[1].Units == "A")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output2.Content = ChannelData[1].Measurnment + " " + Math.Round(md_Declarations.IPI_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[1].Units;
                else
                    measurnment_output2.Content = ChannelData[1].Measurnment + " " + Math.Round(md_Declarations.IPI_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[1].Units;
            }
            if (ChannelData[1].Units == "W")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output2.Content = ChannelData[1].Measurnment + " " + Math.Round(md_Declarations.IPP_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[1].Units;
                else
                    measurnment_output2.Content = ChannelData[1].Measurnment + " " + Math.Round(md_Declarations.IPP_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[1].Units;
            }
            if (ChannelData[1].Units == "Hz")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output2.Content = ChannelData[1].Measurnment + " " + Math.Round(md_Declarations.IPFreq_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[1].Units;
                else
                    measurnment_output2.Content = ChannelData[1].Measurnment + " " + Math.Round(md_Declarations.Freq_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[1].Units;
            }

            if (ChannelData[1].Units == "V" && ChannelData[1].Measurnment == "I/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output2.Content = ChannelData[1].Measurnment + " " + Math.Round(md_Declarations.IPV_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[1].Units;
                else
                    measurnment_output2.Content = ChannelData[1].Measurnment + " " + Math.Round(md_Declarations.IPV_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[1].Units;
            }
            if (ChannelData[1].Units == "V" && ChannelData[1].Measurnment == "O/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output2.Content = ChannelData[1].Measurnment + " " + Math.Round(md_Declarations.OPV_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[1].Units;
                else
                    measurnment_output2.Content = ChannelData[1].Measurnment + " " + Math.Round(md_Declarations.OPV_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[1].Units;
            }
            if (ChannelData[1].Units == "0")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output2.Content = "Channel 2 is OFF";
                else
                    measurnment_output2.Content = "Channel 2 is OFF";
            }
        }
        /// <summary>
        /// Same as Channel1LblUpdate for ChannelData[2] and measurnment_output3.
        /// </summary>
        void Channel3LblUpdate()
        {
            if (ChannelData[2].Units == "A")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output3.Content = ChannelData[2].Measurnment + " " + Math.Round(md_Declarations.IPI_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[2].Units;
                else
                    measurnment_output3.Content = ChannelData[2].Measurnment + " " + Math.Round(md_Declarations.IPI_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[2].Units;
            }
            if (ChannelData[2].Units == "W")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output3.Content = ChannelData[2].Measurnment + " " + Math.Round(md_Declarations.IPP_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[2].Units;
                else
                    measurnment_output3.Content = ChannelData[2].Measurnment + " " + Math.Round(md_Declarations.IPP_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[2].Units;
            }
            if (ChannelData[2].Units == "Hz")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output3.Content = ChannelData[2].Measurnment + " " + Math.Round(md_Declarations.IPFreq_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[2].Units;
                else
                    measurnment_output3.Content = ChannelData[2].Measurnment + " " + Math.Round(md_Declarations.Freq_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[2].Units;
            }

            if (ChannelData[2].Units == "V" && ChannelData[2].Measurnment == "I/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output3.Content = ChannelData[2].Measurnment + " " + Math.Round(md_Declarations.IPV_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[2].Units;
                else
                    measurnment_output3.Content = ChannelData[2].Measurnment + " " + Math.Round(md_Declarations.IPV_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[2].Units;
            }
            if (ChannelData[2].Units == "V" && ChannelData[2].Measurnment == "O/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output3.Content = ChannelData[2].Measurnment + " " + Math.Round(md_Declarations.OPV_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[2].Units;
                else
                    measurnment_output3.Content = ChannelData[2].Measurnment + " " + Math.Round(md_Declarations.OPV_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[2].Units;
            }
            if (ChannelData[2].Units == "0")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output3.Content = "Channel 3 is OFF";
                else
                    measurnment_output3.Content = "Channel 3 is OFF";
            }
        }
        /// <summary>
        /// Same as Channel1LblUpdate for ChannelData[3] and measurnment_output4.
        /// </summary>
        void Channel4LblUpdate()
        {
            if (ChannelData[3].Units == "A")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output4.Content = ChannelData[3].Measurnment + " " + Math.Round(md_Declarations.IPI_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[3].Units;
                else
                    measurnment_output4.Content = ChannelData[3].Measurnment + " " + Math.Round(md_Declarations.IPI_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[3].Units;
            }
            if (ChannelData[3].Units == "W")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output4.Content = ChannelData[3].Measurnment + " " + Math.Round(md_Declarations.IPP_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[3].Units;
                else
                    measurnment_output4.Content = ChannelData[3].Measurnment + " " + Math.Round(md_Declarations.IPP_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[3].Units;
            }
            if (ChannelData[3].Units == "Hz")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output4.Content = ChannelData[3].Measurnment + " " + Math.Round(md_Declarations.IPFreq_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[3].Units;
                else
                    measurnment_output4.Content = ChannelData[3].Measurnment + " " + Math.Round(md_Declarations.Freq_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[3].Units;
            }

            if (ChannelData[3].Units == "V" && ChannelData[3].Measurnment == "I/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output4.Content = ChannelData[3].Measurnment + " " + Math.Round(md_Declarations.IPV_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[3].Units;
                else
                    measurnment_output4.Content = ChannelData[3].Measurnment + " " + Math.Round(md_Declarations.IPV_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[3].Units;
            }
            if (ChannelData[3].Units == "V" && ChannelData[3].Measurnment == "O/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output4.Content = ChannelData[3].Measurnment + " " + Math.Round(md_Declarations.OPV_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[3].Units;
                else
                    measurnment_output4.Content = ChannelData[3].Measurnment + " " + Math.Round(md_Declarations.OPV_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[3].Units;
            }
            if (ChannelData[3].Units == "0")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output4.Content = "Channel 4 is OFF";
                else
                    measurnment_output4.Content = "Channel 4 is OFF";
            }
        }
        /// <summary>
        /// Same as Channel1LblUpdate for ChannelData[4] and measurnment_output5.
        /// </summary>
        void Channel5LblUpdate()
        {
            if (ChannelData[4].Units == "A")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output5.Content = ChannelData[4].Measurnment + " " + Math.Round(md_Declarations.IPI_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[4].Units;
                else
                    measurnment_output5.Content = ChannelData[4].Measurnment + " " + Math.Round(md_Declarations.IPI_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[4].Units;
            }
            if (ChannelData[4].Units == "W")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output5.Content = ChannelData[4].Measurnment + " " + Math.Round(md_Declarations.IPP_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[4].Units;
                else
                    measurnment_output5.Content = ChannelData[4].Measurnment + " " + Math.Round(md_Declarations.IPP_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[4].Units;
            }
            if (ChannelData[4].Units == "Hz")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output5.Content = ChannelData[4].Measurnment + " " + Math.Round(md_Declarations.IPFreq_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[4].Units;
                else
                    measurnment_output5.Content = ChannelData[4].Measurnment + " " + Math.Round(md_Declarations.Freq_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[4].Units;
            }

            if (ChannelData[4].Units == "V"&& ChannelData[4].Measurnment == "I/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output5.Content = ChannelData[4].Measurnment + " " + Math.Round(md_Declarations.IPV_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[4].Units;
                else
                    measurnment_output5.Content = ChannelData[4].Measurnment + " " + Math.Round(md_Declarations.IPV_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[4].Units;
            }
            if (ChannelData[4].Units == "V" && ChannelData[4].Measurnment == "O/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output5.Content = ChannelData[4].Measurnment + " " + Math.Round(md_Declarations.OPV_Val[Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[4].Units;
                else
                    measurnment_output5.Content = ChannelData[4].Measurnment + " " + Math.Round(md_Declarations.OPV_Nom[0, Convert.ToInt32(Name)], 3).ToString() + " " + ChannelData[4].Units;
            }
            if (ChannelData[4].Units == "0")
            {
                if (!md_Declarations.Simulation_Mode)
                    measurnment_output5.Content = "Channel 5 is OFF";
                else
                    measurnment_output5.Content = "Channel 5 is OFF";
            }
        }

        /// <summary>
        /// Returns the reading selected by the units, rounded to 3 decimals: live _Val[Name]
        /// normally, or nominal _Nom[0, Name] in Simulation_Mode. Units that match nothing, such as
        /// "" or "V" with any other measurement, return 0. The voltage tests read ChannelData[0],
        /// which ties this variant to channel 1. UpdateChannelPathData calls it for every channel
        /// but uses the result only for case 0 and default.
        /// </summary>
        private double GetReadingValue(string output)
        {
            if (output == "A")
            {

                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPI_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.IPI_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "W")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPP_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.IPP_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "Hz")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPFreq_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.Freq_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "V" && ChannelData[0].Measurnment == "I/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPV_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.IPV_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "V" && ChannelData[0].Measurnment == "O/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.OPV_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.OPV_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else
                return 0;
        }
        /// <summary>
        /// Identical to GetReadingValue except that the "V" branches test ChannelData[1]'s
        /// measurement. Channel 2's plot points and dialog label use it.
        /// </summary>
        private double GetReadingValue1(string output)
        {
            if (output == "A")
            {

                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPI_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.IPI_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "W")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPP_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.IPP_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "Hz")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPFreq_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.Freq_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "V" && ChannelData[1].Measurnment == "I/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPV_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.IPV_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "V" && ChannelData[1].Measurnment == "O/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.OPV_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.OPV_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else
                return 0;
        }
        /// <summary>
        /// Identical to GetReadingValue except that the "V" branches test ChannelData[2]'s
        /// measurement. Channel 3 uses it.
        /// </summary>
        private double GetReadingValue2(string output)
        {
            if (output == "A")
            {

                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPI_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.IPI_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "W")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPP_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.IPP_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "Hz")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPFreq_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.Freq_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "V" && ChannelData[2].Measurnment == "I/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPV_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.IPV_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "V" && ChannelData[2].Measurnment == "O/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.OPV_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.OPV_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else
                return 0;
        }
        /// <summary>
        /// Identical to GetReadingValue except that the "V" branches test ChannelData[3]'s
        /// measurement. Channel 4 uses it.
        /// </summary>
        private double GetReadingValue3(string output)
        {
            if (output == "A")
            {

                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPI_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.IPI_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "W")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPP_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.IPP_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "Hz")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPFreq_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.Freq_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "V" && ChannelData[3].Measurnment == "I/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPV_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.IPV_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "V" && ChannelData[3].Measurnment == "O/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.OPV_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.OPV_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else
                return 0;
        }
        /// <summary>
        /// Identical to GetReadingValue except that the "V" branches test ChannelData[4]'s
        /// measurement. Channel 5 uses it.
        /// </summary>
        private double GetReadingValue4(string output)
        {
            if (output == "A")
            {

                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPI_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.IPI_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "W")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPP_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.IPP_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "Hz")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPFreq_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.Freq_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "V" && ChannelData[4].Measurnment == "I/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.IPV_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.IPV_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else if (output == "V" && ChannelData[4].Measurnment == "O/P Voltage")
            {
                if (!md_Declarations.Simulation_Mode)
                {
                    return Math.Round(md_Declarations.OPV_Val[Convert.ToInt32(Name)], 3);
                }
                else
                {
                    return Math.Round(md_Declarations.OPV_Nom[0, Convert.ToInt32(Name)], 3);
                }
            }
            else
                return 0;
        }
        /// <summary>
        /// Puts a fresh entry in each of the five slots: measurement "OFF", offset "0.00", units
        /// "". Calling it again discards whatever the dialogs stored.
        /// </summary>
        public void CreateChannel()
        {
            for (int i = 0; i < 5; i++)
            {
                ChannelInfo chl1 = new ChannelInfo();
                chl1.Measurnment = "OFF";
                chl1.OFFSet = "0.00";
                chl1.Units = "";
                ChannelData[i] = chl1;
            }

        }
        /// <summary>
        /// Runs once TopGrid has been laid out, so the first row's ActualHeight is real rather than
        /// 0.
        /// </summary>
        private void MyGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Get the height of the first row
            RowDefinition firstRow = TopGrid.RowDefinitions[0];
            // Y conversions after this point use the measured height. A channel configured before
            // this handler ran placed its arrow with a factor of 0.
            rowheight = firstRow.ActualHeight;


            // Adds a second host for ch1Visual, in addition to the one added in the constructor.
            scopeCanvas.Children.Add(new VisualHost(ch1Visual));


        }

        private double GetValue(string strVal)
        {
            if (strVal == "100m" || strVal == "250m" || strVal == "500m")
            {
                return timeStringToInt[strVal];
            }
            else if (strVal.Trim() == "OFF" || strVal == "")
            {
                // A result of 0 used as a scale makes the Val_2_Y divisions give infinity or NaN.
                return 0;
            }
            else
            {

                return Convert.ToDouble(strVal);
            }
        }
        /// <summary>
        /// Each 250 ms tick advances the clock. Once the selected interval has passed since the
        /// last sample, it appends and redraws one point per active channel, grows the canvas ahead
        /// of the trace, and scrolls so the newest point stays in view.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            countValue += 250;
            // Integer division and a 3-digit remainder give seconds and milliseconds: 1250 shows
            // as "Time Elapsed: 1.250 s".
            timeElapsed.Content = $"Time Elapsed: {countValue / 1000}.{countValue % 1000:D3} s";
            Brush[] brushes =
    {
    Brushes.Blue,
    Brushes.Green,
    Brushes.Red,
    Brushes.Orange,
    Brushes.MediumPurple
};
            // Both combo boxes need a selection while this timer runs. SelectedItem is null
            // otherwise, and ToString then throws NullReferenceException. The constructor
            // selects "250m" and "1".
            double interval1 = GetValue(Interval.SelectedItem.ToString());
            double interval2 = GetValue(Interval1.SelectedItem.ToString());

            // With "250m" the gate opens on every tick. With "1" it opens every fourth tick: for
            // currentTime 0, the ticks at 250, 500 and 750 pass by, and 1000 samples.
            if (countValue >= currentTime + interval1 * 1000)
            {

                // x
                double totalHorizontalLines = 22;
                // 870 / 22 ≈ 39.545 px per grid division.
                double intervalBetweenLines = rowwidth / totalHorizontalLines;

                // After interval2 / interval1 samples, x has moved exactly one division, so
                // interval2 seconds span one division.
                double divisionRatio = interval1 / interval2;

                // With 250m and 1: 39.545 × 0.25 ≈ 9.886 px per sample. With 60 and 250m the ratio
                // is 240, giving about 9491 px per sample.
                double dx = intervalBetweenLines * divisionRatio;

                double pixelsPerUnitVoltageOrCurrent = 0;

                // Each active channel appends first and then redraws, because RedrawChannelPath
                // draws whatever the list holds.
                if (IsActiveChnl[0])
                {
                    UpdateChannelPathData(ref Channel1Points, dx, 0);
                    RedrawChannelPath(channelVisuals[0], Channel1Points, Brushes.Blue, 0);
                }
                if (IsActiveChnl[1])
                {
                    UpdateChannelPathData(ref Channel2Points, dx, 1);
                    RedrawChannelPath(channelVisuals[1], Channel2Points, Brushes.Green, 1);
                }
                if (IsActiveChnl[2])
                {
                    UpdateChannelPathData(ref Channel3Points, dx, 2);
                    RedrawChannelPath(channelVisuals[2], Channel3Points, Brushes.Red, 2);
                }
                if (IsActiveChnl[3])
                {
                    UpdateChannelPathData(ref Channel4Points, dx, 3);
                    RedrawChannelPath(channelVisuals[3], Channel4Points, Brushes.Yellow, 3);
                }
                if (IsActiveChnl[4])
                {
                    UpdateChannelPathData(ref Channel5Points, dx, 4);
                    RedrawChannelPath(channelVisuals[4], Channel5Points, Brushes.Purple, 4);
                }

                // Largest last X among active channels that have points, or 0 if there are none.
                double rightEdge = 0;

                if (IsActiveChnl[0] && Channel1Points.Count > 0)
                    rightEdge = Math.Max(rightEdge, Channel1Points.Last.Value.X);
                if (IsActiveChnl[1] && Channel2Points.Count > 0)
                    rightEdge = Math.Max(rightEdge, Channel2Points.Last.Value.X);
                if (IsActiveChnl[2] && Channel3Points.Count > 0)
                    rightEdge = Math.Max(rightEdge, Channel3Points.Last.Value.X);
                if (IsActiveChnl[3] && Channel4Points.Count > 0)
                    rightEdge = Math.Max(rightEdge, Channel4Points.Last.Value.X);
                if (IsActiveChnl[4] && Channel5Points.Count > 0)
                    rightEdge = Math.Max(rightEdge, Channel5Points.Last.Value.X);

                // Keeps at least 100 px of canvas ahead of the trace. For example, at width 870 a
                // rightEdge of 780 sets the width to 980.
                if (rightEdge > scopeCanvas.Width - 100)
                {
                    scopeCanvas.Width = rightEdge + 200;
                    // RedrawGridIfNeeded ends in RenderGrid, which clears all canvas children. The
                    // channel hosts return only when RedrawChannelPath next runs for each channel.
                    RedrawGridIfNeeded();
                }


                double margin = 50;
                // Keeps the newest point 50 px inside the right edge of the view. With rightEdge
                // 1000 and a viewport of 870, the offset is 180, and it stays 0 while the trace
                // fits.
                double targetOffset = Math.Max(0, rightEdge - scrollViewer.ViewportWidth + margin);
                scrollViewer.ScrollToHorizontalOffset(targetOffset);

                scopeCanvas.InvalidateVisual();
                time += timeStep;
                // Marks this sample for the gate above. Resetting countValue elsewhere without
                // resetting currentTime would hold the gate shut until countValue catches up.
                currentTime = countValue;


            }
        }


        // Update channel path data and points for a single channel
        private void UpdateChannelPathData(ref LinkedList<Point> points, double lenChanged, int channelIndex)
        {
            // Calculate the next X position
            double nextX = points.Count == 0 ? 0 : (points.Last.Value.X + lenChanged);

            // Get the measurement and units from ChannelData
            double readingValue = GetReadingValue(ChannelData[channelIndex].Units);

            // Calculate the Y position using the appropriate conversion function
            double nextY;
            // Each channel uses its own GetReadingValueN and Val_2_YN, so its own scale and offset
            // and, for "V", its own measurement name decide Y. With rowheight 240, scale 1, offset
            // 0 and a reading of 2: 265.27 − 2 × 30 = 205.27.
            switch (channelIndex)
            {
                case 0:
                    nextY = Val_2_Y(readingValue);
                    break;
                case 1:
                    nextY = Val_2_Y1(GetReadingValue1(ChannelData[channelIndex].Units));
                    break;
                case 2:
                    nextY = Val_2_Y2(GetReadingValue2(ChannelData[channelIndex].Units));
                    break;
                case 3:
                    nextY = Val_2_Y3(GetReadingValue3(ChannelData[channelIndex].Units));
                    break;
                case 4:
                    nextY = Val_2_Y4(GetReadingValue4(ChannelData[channelIndex].Units));
                    break;
                default:
                    nextY = Val_2_Y(readingValue);
                    break;
            }

            // Add the new point
            points.AddLast(new Point(nextX, nextY));
        }


        /// <summary>
        /// Builds the channel's whole point list into one polyline, puts it in the channel's
        /// DrawingGroup in place of the previous one, and renders the group into the visual.
        /// </summary>
        private void RedrawChannelPath(DrawingVisual visual, LinkedList<Point> points, Brush color, int channelIndex)
        {
            // Create a DrawingGroup for the channel if it doesn't exist
            if (channelGroups[channelIndex] == null)
            {
                // Groups are created on first use and kept, so later calls replace the content of
                // the same group that the visual already draws.
                channelGroups[channelIndex] = new DrawingGroup();
            }

            // With one point or none no figure is built, and the visual keeps whatever it last
            // rendered. Callers blank a trace by clearing the group instead.
            if (points.Count > 1)
            {
                // Create a StreamGeometry for efficient geometry rendering
                StreamGeometry geometry = new StreamGeometry();
                using (StreamGeometryContext context = geometry.Open())
                {
                    // The first point opens an unfilled, open figure, and all remaining points
                    // form one stroked polyline.
                    context.BeginFigure(points.First.Value, isFilled: false, isClosed: false);
                    context.PolyLineTo(points.Skip(1).ToList(), isStroked: true, isSmoothJoin: false);
                }
                // Freezing makes the finished geometry read-only.
                geometry.Freeze();

                // Create a GeometryDrawing from the geometry
                GeometryDrawing geometryDrawing = new GeometryDrawing(null, new Pen(color, 2), geometry);

                // The new drawing holds every point, so it replaces the channel's previous one
                channelGroups[channelIndex].Children.Clear();
                // The new drawing holds the whole trace, so the group's previous child is dropped
                // rather than kept.
                channelGroups[channelIndex].Children.Add(geometryDrawing);

                // Render the drawing group into the visual
                using (DrawingContext drawingContext = visual.RenderOpen())
                {
                    // RenderOpen replaces the visual's earlier content with this group. The lines
                    // after this wrap the visual in a newly created host, which Contains cannot
                    // find by reference, so a host is added on every call; that is what puts the
                    // trace back after RenderGrid has cleared the canvas.
                    drawingContext.DrawDrawing(channelGroups[channelIndex]);
                }
            }

            // Create a Visual host for the DrawingVisual
            VisualHost visualHost = new VisualHost(visual);

            // Check if the visual host is already added to the canvas
            if (!scopeCanvas.Children.Contains(visualHost))
            {
                // Add the visual host to the canvas if it's not already added
                scopeCanvas.Children.Add(visualHost);
            }
        }

        /// <summary>
        /// Lets a DrawingVisual sit in a Panel's Children, which only accepts UIElements, by
        /// reporting the visual as this element's only child.
        /// </summary>
        public class VisualHost : FrameworkElement
        {
            /// <summary>
            /// The visual this host reports as its child, fixed at construction.
            /// </summary>
            private Visual _visual;

            public VisualHost(Visual visual)
            {
                _visual = visual;
            }

            /// <summary>
            /// Always reports exactly one child.
            /// </summary>
            protected override int VisualChildrenCount
            {
                get { return 1; }
            }

            /// <summary>
            /// Returns the wrapped visual for any index.
            /// </summary>
            protected override Visual GetVisualChild(int index)
            {
                return _visual;
            }
        }
        /// <summary>
        /// Empties the canvas and puts back only the grid host and the channel arrows. Channel
        /// trace hosts are gone until RedrawChannelPath adds them again.
        /// </summary>
        private void RenderGrid()
        {

            // Removes every child, including the hosts added by the constructor and by
            // RedrawChannelPath.
            scopeCanvas.Children.Clear();


            // Render the grid visual
            scopeCanvas.Children.Add(new VisualHost(gridVisual));


            // Arrows are re-added so they survive a grid redraw. Null slots belong to channels
            // that are off or not yet configured.
            foreach (Label arrow in arraowArray)
            {
                if (arrow != null)
                {
                    scopeCanvas.Children.Add(arrow);
                }
            }
        }

        /// <summary>
        /// Redraws the grid only when the canvas has grown past lastGridWidth, then rebuilds the
        /// canvas children through RenderGrid.
        /// </summary>
        private void RedrawGridIfNeeded()
        {
            // Dispatcher.Invoke runs the lambda synchronously on the canvas's thread. Called from
            // the UI thread, as every caller here is, it runs at once.
            scopeCanvas.Dispatcher.Invoke(() =>
            {
                // Only redraw if width has increased
                if (scopeCanvas.Width <= lastGridWidth) return;

                using (DrawingContext dc = gridVisual.RenderOpen())
                {
                    // Thin, gray, dotted pen shared by all grid lines.
                    Pen gridPen = new Pen(Brushes.Gray, 0.5) { DashStyle = DashStyles.Dot };
                    double verticalSpacing = 40;
                    // 265 / 8 = 33.125 px between horizontal lines.
                    double horizontalSpacing = canvasHeight / 8;

                    // Draw vertical lines
                    for (double x = 0; x < scopeCanvas.Width; x += verticalSpacing)
                        dc.DrawLine(gridPen, new Point(x, 0), new Point(x, canvasHeight));

                    // Draw horizontal lines
                    for (int j = 0; j <= 9; j++)
                    {
                        // j runs from 0 to 9, giving ten lines at 0, 33.125 and so on up to
                        // 298.125. The last one lies one spacing below canvasHeight.
                        double y = j * horizontalSpacing;
                        dc.DrawLine(gridPen, new Point(0, y), new Point(scopeCanvas.Width, y));
                    }
                }

                // Recording the width makes the next call skip unless the canvas has grown again.
                lastGridWidth = scopeCanvas.Width;
                // RenderGrid runs after the grid is drawn, so the canvas ends up holding the
                // updated grid and the arrows.
                RenderGrid();
            });
        }
        /// <summary>
        /// Re-maps every stored point from the previous scale and offset to the current conversion,
        /// and keeps X. valToY is the channel's own Val_2_Y*, which reads that channel's offset and
        /// scale field at call time, so those decide the new Y.
        /// </summary>
        private void RecalculateYValues(LinkedList<Point> points, double prevScale, double prevOffset, Func<double, double> valToY)
        {
            // Builds the new points in a separate list, then copies them back into the caller's
            // list. The caller's field keeps referring to the same object, so later samples append
            // after the rescaled points.
            LinkedList<Point> updatedPoints = new LinkedList<Point>();

            foreach (var point in points)
            {
                // Recover original value from previous scaling at this point's X

                double val = Y_2_Val(point.Y, prevScale, prevOffset);

                // For example, with pixels per unit 30, a point at Y 205.27 under scale 1 and
                // offset 0 is value 2. If the new scale is 2, the new Y is 265.27 − 1 × 30 =
                // 235.27, and X stays the same.
                double newY = valToY(val);

                updatedPoints.AddLast(new Point(point.X, newY));
            }

            // Clear and refill rather than assign, because the parameter is not by ref and only
            // the contents can reach the caller.
            points.Clear();
            foreach (var pt in updatedPoints)
                points.AddLast(pt);
        }
        /// <summary>
        /// Highlights the hovered channel border with a half-transparent fill. sender must be a
        /// Border: as yields null otherwise, and the next lines throw NullReferenceException.
        /// </summary>
        private void MouseEnterChannel(object sender, MouseEventArgs e)
        {
            Border border = sender as Border;
            Color backgroundColor = Color.FromArgb(128, 209, 240, 255); // #80D1F0FF
            border.Background = new SolidColorBrush(backgroundColor);
        }
        /// <summary>
        /// Removes the highlight. The same Border requirement as MouseEnterChannel applies.
        /// </summary>
        private void MouseLeaveChannel(object sender, MouseEventArgs e)
        {
            Border border = sender as Border;
            border.Background = Brushes.Transparent;
        }
        /// <summary>
        /// Turns one channel off and stops plotting for every channel. It marks the channel
        /// inactive, resets the clock, and removes the channel's arrow from the canvas. pauseOrPlay
        /// = 1 and isPaused = true are set first so the two toggles below land on a known state.
        /// ChangePlayPause then shows play.png and leaves pauseOrPlay at 0, and StartTimer stops
        /// timer and leaves isPaused false.
        /// </summary>
        void StopEveryThing(int index)
        {
            // Cleared first so Timer_Tick stops sampling this channel, and so MakePointingArrow
            // creates a fresh arrow the next time the channel is configured.
            IsActiveChnl[index] = false;

            countValue = 0;
            currentTime = 0;

            pauseOrPlay = 1;
            isPaused = true;
            timeElapsed.Content = "Time Elapsed: 0s";
            if (arraowArray[index] != null)
            {
                scopeCanvas.Children.Remove(arraowArray[index]);

            }

            ChangePlayPause();
            StartTimer();
            // Set to null only after removal, so the Remove call above still has the label to
            // find.
            arraowArray[index] = null;
        }
        /// <summary>
        /// Applies channel 1's dialog result. It records the old settings, shows the modal dialog,
        /// stores the new measurement, offset and units, rescales the trace if the scale or offset
        /// changed, restarts the timeline if the measurement changed, and then either turns the
        /// channel off or updates its labels and places its arrow.
        /// </summary>
        void OpenDialogBox(object sender, RoutedEventArgs e)
        {
            ChannelInfo chnl = ChannelData[0];
            // The current settings are written to Declaration before the dialog opens, and the
            // previous measurement is kept for the comparison further down.
            Declaration.measurnment_curr = chnl.Measurnment;
            Declaration.offset_curr = chnl.OFFSet;
            Declaration.PrevSelection_Measurement_Curr_Channel1 = chnl.Measurnment;
            // Captured before the dialog because the fields are overwritten below, and
            // RecalculateYValues needs the old mapping to recover values.
            double PrevScale = ScaleValC1;
            double PrevSOffset = offsetValC1;
            ScopeChannelInputWindow scopeOutwindow = new ScopeChannelInputWindow(0);
            // ShowDialog blocks until the window closes, so everything below sees the final
            // choices.
            scopeOutwindow.ShowDialog();

            ChannelData[0].Measurnment = scopeOutwindow.strMeasurnment.ToString();
            Declaration.CurrSelection_Measurement_Curr_Channel1 = scopeOutwindow.strMeasurnment.ToString();
            ChannelData[0].OFFSet = scopeOutwindow.strOffset.ToString();
            // Units are taken from Declaration.units as they stand after the dialog closes.
            ChannelData[0].Units = Declaration.units;

            // A flag's scale text is its name and its offset the "div n" choice, neither a
            // number, so Flags keeps the channel's scale and offset.
            double newScale = scopeOutwindow.strMeasurnment == "Flags" ? PrevScale : GetValue(scopeOutwindow.strScale.ToString());
            double newOffset = scopeOutwindow.strMeasurnment == "Flags" ? PrevSOffset : GetValue(scopeOutwindow.strOffset.ToString());
            // The trace is rescaled only when the numbers differ. The fields are assigned first
            // because Val_2_Y reads them when RecalculateYValues calls it.
            if (!PrevScale.Equals(newScale) || !PrevSOffset.Equals(newOffset))
            {
                ScaleValC1 = newScale;
                offsetValC1 = newOffset;
                ScaleVal = newScale;

                RecalculateYValues(Channel1Points, PrevScale, PrevSOffset, Val_2_Y);
                RedrawChannelPath(channelVisuals[0], Channel1Points, Brushes.Blue, 0);
            }

            // A different measurement makes the old trace meaningless, so the points are dropped
            // and the timeline is restarted. countValue, currentTime and the canvas width are
            // shared, so this also restarts timing for the other channels, whose points keep their
            // X.
            if (Declaration.PrevSelection_Measurement_Curr_Channel1 != Declaration.CurrSelection_Measurement_Curr_Channel1)
            {
                Declaration.dynamicListChannel1.Clear();
                Channel1Points.Clear();

                if (channelGroups[0] != null)
                {
                    channelGroups[0].Children.Clear();
                }

                // Shrinks the canvas back to rowwidth. lastGridWidth = 0 lets RedrawGridIfNeeded
                // draw even though the width went down.
                scopeCanvas.Width = 870;
                scopeCanvas.Width = 870;
                lastGridWidth = 0;
                RedrawGridIfNeeded();
                scrollViewer.ScrollToHorizontalOffset(0);
                currentTime = 0;
                countValue = 0;
                time = 0;
                // With the list now empty nothing is rendered, but the cleared group already
                // blanks the trace, and the call adds a host for the visual again.
                RedrawChannelPath(channelVisuals[0], Channel1Points, Brushes.Blue, 0);
            }


            // Both labels are shown and emptied here, then hidden again by the OFF branch, or the
            // scale label by Flags.
            scale_output1.Visibility = Visibility.Visible;
            offset_output1.Visibility = Visibility.Visible;

            scale_output1.Content = "";
            offset_output1.Content = "";
            // OFF clears channel 1's trace, path text and labels, then stops plotting for all
            // channels through StopEveryThing.
            if (scopeOutwindow.strMeasurnment.ToString() == "OFF")
            {
                measurnment_output1.Foreground = Brushes.White;
                measurnment_output1.Content = "Channel 1 is OFF";


                IsActiveChnl[0] = false;
                Declaration.dynamicListChannel1.Clear();
                Channel1Points.Clear();
                Channel1pathData = "";
                if (channelGroups[0] != null)
                    channelGroups[0].Children.Clear();

                scale_output1.Content = "";
                offset_output1.Content = "";
                scale_output1.Visibility = Visibility.Collapsed;
                offset_output1.Visibility = Visibility.Collapsed;
                StopEveryThing(0);

            }
            else
            {
                // Any other choice colors the label with the channel's resource brush, the same
                // one its arrow uses.
                measurnment_output1.Foreground = (SolidColorBrush)Resources["ChangingColor"];
                if (scopeOutwindow.strMeasurnment != "OFF")
                {
                    // A flag shows its scale text followed by " = 0", has no scale label, and
                    // takes its offset text from the flag option box.
                    if (scopeOutwindow.strMeasurnment == "Flags")
                    {
                        measurnment_output1.Content = scopeOutwindow.strScale + " = 0";
                        scale_output1.Visibility = Visibility.Collapsed;
                        // strOffset is replaced so the offset label and the start index below both
                        // use the flag option text.
                        scopeOutwindow.strOffset = scopeOutwindow.flagOption_comboBox.Text;
                    }
                    else
                    {
                        // The shown number comes from GetReadingValue with channel 1's new units.
                        measurnment_output1.Content = scopeOutwindow.strMeasurnment + " " + GetReadingValue(ChannelData[0].Units).ToString() + " " + Declaration.units;
                        scale_output1.Content = scopeOutwindow.ScaleName.Content?.ToString() + scopeOutwindow.strScale;
                    }
                    offset_output1.Content = scopeOutwindow.OffsetName.Content?.ToString() + scopeOutwindow.strOffset;
                }
                if (scopeOutwindow.strMeasurnment != "OFF")
                {

                    // Numeric measurements store the new offset and scale, copy the scale into
                    // ScaleVal for Val_2_Y, and place the arrow at the zero level.
                    if (scopeOutwindow.strMeasurnment != "Flags")
                    {
                        string Dut = "0";
                        offsetValC1 = GetValue(scopeOutwindow.strOffset.ToString());
                        ScaleValC1 = GetValue(scopeOutwindow.strScale.ToString());
                        ScaleVal = ScaleValC1;
                        inputparametervalueC1 = GetReadingValue(ChannelData[0].Units);

                        // The offset expressed in scale units. For example, offset 1 with scale
                        // 0.5 gives 2.
                        double parameter1 = (double)offsetValC1 / ScaleValC1;
                        double parameter2 = (double)inputparametervalueC1 / ScaleValC1;

                        // Eight scale units fill the first grid row.
                        double pixelsPerUnit = rowheight / 8;

                        double Y1 = parameter1 * pixelsPerUnit;
                        double Inputvalue = parameter2 * pixelsPerUnit;

                        Channel1pathData = "";
                        if (string.IsNullOrEmpty(Channel1pathData))
                        {
                            Channel1pathData = "";
                        }
                        bool check = string.IsNullOrEmpty(Channel1pathData);
                        // Builds path markup from Declaration.dynamicListChannel1 with Y run
                        // through Val_2_Y. Two points give "M x0 y0 L x1 y1", using
                        // current-culture number text.
                        for (int i = 0; i < Declaration.dynamicListChannel1.Count; i++)
                        {
                            double nextY = Val_2_Y(Declaration.dynamicListChannel1[i].Y);
                            double nextX = Declaration.dynamicListChannel1[i].X;
                            if (i == 0)
                            {
                                Channel1pathData += "M " + nextX.ToString() + " " + nextY.ToString();
                                check = false;
                            }   
                            else
                            {
                                Channel1pathData += " L " + nextX.ToString() + " " + nextY.ToString();
                            }
                        }




                        // This equals Val_2_Y(0), the Y of a zero reading, so the arrow marks the
                        // trace's zero level. With pixels per unit 30 and parameter1 2, it is
                        // 265.27 − 60 = 205.27.
                        double Ordinate_Position = 265.27 - Y1;
                        MakePointingArrow(Ordinate_Position, 0);
                    }
                    else
                    {
                        // For flags, the arrow height comes from the last character of the offset
                        // text.
                        string startPointFlag = scopeOutwindow.strOffset.ToString();
                        string EndPointFlag = scopeOutwindow.strInputParamterValue.ToString();
                        // A digit character minus 48 ('0') gives its value, so a trailing '3'
                        // becomes 3. A non-digit last character gives some other number.
                        double startIndex = startPointFlag[startPointFlag.Length - 1] - 48;
                        double endIndex = EndPointFlag[EndPointFlag.Length - 1] - 48;

                        double pixelsPerUnit = rowheight / 8;

                        double Y1 = startIndex * pixelsPerUnit;
                        double Y2 = endIndex * pixelsPerUnit;

                        // The arrow sits that many eighths of the row above 265.27.
                        double StartOrdinateFlag = 265.27 - Y1;
                        MakePointingArrow(StartOrdinateFlag, 0);


                    }
                }


                // Set only after MakePointingArrow, because that call creates the arrow only while
                // the channel is inactive. Later dialog runs reuse and move the same arrow.
                IsActiveChnl[0] = true;

            }

        }
        /// <summary>
        /// Channel 2 version of OpenDialogBox, using ScaleValC2, offsetValC2, ScaleVal1, Val_2_Y1
        /// and GetReadingValue1. Its OFF branch sets the label and calls StopEveryThing without
        /// clearing the points or group itself; a change to OFF from another measurement has
        /// already cleared them above.
        /// </summary>
        void OpenDialogBox2(object sender, RoutedEventArgs e)
        {
            ChannelInfo chnl = ChannelData[1];
            Declaration.measurnment_curr = chnl.Measurnment;
            Declaration.offset_curr = chnl.OFFSet;
            Declaration.PrevSelection_Measurement_Curr_Channel2 = chnl.Measurnment;
            double PrevScale = ScaleValC2;
            double PrevSOffset = offsetValC2;
            ScopeChannelInputWindow scopeOutwindow = new ScopeChannelInputWindow(1);
            scopeOutwindow.ShowDialog();
            ChannelData[1].Measurnment = scopeOutwindow.strMeasurnment.ToString();
            Declaration.CurrSelection_Measurement_Curr_Channel2 = scopeOutwindow.strMeasurnment.ToString();
            ChannelData[1].OFFSet = scopeOutwindow.strOffset.ToString();
            ChannelData[1].Units = Declaration.units;

            double newScale = scopeOutwindow.strMeasurnment == "Flags" ? PrevScale : GetValue(scopeOutwindow.strScale.ToString());
            double newOffset = scopeOutwindow.strMeasurnment == "Flags" ? PrevSOffset : GetValue(scopeOutwindow.strOffset.ToString());

            // Rescale only on a changed scale or offset. The fields are set first because Val_2_Y1
            // reads offsetValC2 and ScaleVal1.
            if (!PrevScale.Equals(newScale) || !PrevSOffset.Equals(newOffset))
            {
                ScaleValC2 = newScale;
                offsetValC2 = newOffset;
                ScaleVal1 = newScale;

                RecalculateYValues(Channel2Points, PrevScale, PrevSOffset, Val_2_Y1);
                RedrawChannelPath(channelVisuals[1], Channel2Points, Brushes.Green, 1);
            }

            // A measurement change restarts the shared timeline exactly as for channel 1.
            if (Declaration.PrevSelection_Measurement_Curr_Channel2 != Declaration.CurrSelection_Measurement_Curr_Channel2)
            {
                Declaration.dynamicListChannel2.Clear();
                Channel2Points.Clear();

                if (channelGroups[1] != null)
                {
                    channelGroups[1].Children.Clear();
                }

                scopeCanvas.Width = 870;
                scopeCanvas.Width = 870;
                lastGridWidth = 0;
                RedrawGridIfNeeded();
                scrollViewer.ScrollToHorizontalOffset(0);
                currentTime = 0;
                countValue = 0;
                time = 0;
                RedrawChannelPath(channelVisuals[1], Channel2Points, Brushes.Green, 1);
            }


            string gfgF = scopeOutwindow.strOffset;


            offset_output2.Content = gfgF;

            scale_output2.Visibility = Visibility.Visible;
            offset_output2.Visibility = Visibility.Visible;

            scale_output2.Content = "";
            offset_output2.Content = "";
            if (scopeOutwindow.strMeasurnment == "OFF")
            {
                measurnment_output2.Foreground = Brushes.White;
                measurnment_output2.Content = "Channel 2 is OFF";
                // Stops plotting for all channels and removes channel 2's arrow.
                StopEveryThing(1);
            }
            else
            {
                measurnment_output2.Foreground = (SolidColorBrush)Resources["ChangingColor1"];
                if (scopeOutwindow.strMeasurnment != "OFF")
                {
                    if (scopeOutwindow.strMeasurnment == "Flags")
                    {
                        measurnment_output2.Content = scopeOutwindow.strScale + " = 0";
                        scale_output2.Visibility = Visibility.Collapsed;
                        scopeOutwindow.strOffset = scopeOutwindow.flagOption_comboBox.Text;
                    }
                    else
                    {
                        measurnment_output2.Content = scopeOutwindow.strMeasurnment + " " + GetReadingValue1(ChannelData[1].Units).ToString() + " " + Declaration.units;
                        scale_output2.Content = scopeOutwindow.ScaleName.Content?.ToString() + scopeOutwindow.strScale;

                    }
                    offset_output2.Content = scopeOutwindow.OffsetName.Content?.ToString() + scopeOutwindow.strOffset;
                }


                // This runs for every non-Flags choice. The OFF case never reaches here because it
                // is handled by the if above.
                if (scopeOutwindow.strMeasurnment != "Flags")
                {
                    offsetValC2 = GetValue(scopeOutwindow.strOffset.ToString());

                    ScaleValC2 = GetValue(scopeOutwindow.strScale.ToString());
                    ScaleVal1 = ScaleValC2;

                    // The reading is captured with channel 2's new units.
                    inputparametervalueC2 = GetReadingValue1(ChannelData[1].Units);
                    double parameter1 = (double)offsetValC2 / ScaleValC2;
                    double pixelsPerUnit = rowheight / 8;

                    double Y1 = parameter1 * pixelsPerUnit;


                    Channel2pathData = "";
                    if (string.IsNullOrEmpty(Channel2pathData))
                    {
                        Channel2pathData = "";
                    }
                    bool check = string.IsNullOrEmpty(Channel2pathData);
                    for (int i = 0; i < Declaration.dynamicListChannel2.Count; i++)
                    {
                        double nextY = Val_2_Y1(Declaration.dynamicListChannel2[i].Y);
                        double nextX = Declaration.dynamicListChannel2[i].X;
                        if (i == 0)
                        {
                            Channel2pathData += "M " + nextX.ToString() + " " + nextY.ToString();
                            check = false;
                        }   
                        else
                        {
                            Channel2pathData += " L " + nextX.ToString() + " " + nextY.ToString();
                        }
                    }





                    // The Y of a zero reading for channel 2, as in OpenDialogBox.
                    double Ordinate_Position = 265.27 - Y1;
                    MakePointingArrow(Ordinate_Position, 1);


                }
                else
                {
                    string startPointFlag = scopeOutwindow.strOffset.ToString();
                    string EndPointFlag = scopeOutwindow.strInputParamterValue.ToString();
                    // The trailing digit of the flag option text, via the minus-48 conversion.
                    double startIndex = startPointFlag[startPointFlag.Length - 1] - 48;
                    double endIndex = EndPointFlag[EndPointFlag.Length - 1] - 48;

                    double pixelsPerUnit = rowheight / 8;

                    double Y1 = startIndex * pixelsPerUnit;
                    double Y2 = endIndex * pixelsPerUnit;

                    double StartOrdinateFlag = 265.27 - Y1;

                    MakePointingArrow(StartOrdinateFlag, 1);
                }
                // Activated after MakePointingArrow for the same reason as channel 1.
                IsActiveChnl[1] = true;
            }

        }
        /// <summary>
        /// Channel 3 version of OpenDialogBox2, using ScaleValC3, offsetValC3, ScaleVal2, Val_2_Y2
        /// and GetReadingValue2.
        /// </summary>
        void OpenDialogBox3(object sender, RoutedEventArgs e)
        {
            ChannelInfo chnl = ChannelData[2];
            Declaration.measurnment_curr = chnl.Measurnment;
            Declaration.offset_curr = chnl.OFFSet;
            Declaration.PrevSelection_Measurement_Curr_Channel3 = chnl.Measurnment;
            double PrevScale = ScaleValC3;
            double PrevSOffset = offsetValC3;
            ScopeChannelInputWindow scopeOutwindow = new ScopeChannelInputWindow(2);
            scopeOutwindow.ShowDialog();

            ChannelData[2].Measurnment = scopeOutwindow.strMeasurnment.ToString();
            Declaration.CurrSelection_Measurement_Curr_Channel3 = scopeOutwindow.strMeasurnment.ToString();
            ChannelData[2].OFFSet = scopeOutwindow.strOffset.ToString();
            ChannelData[2].Units = Declaration.units;

            double newScale = scopeOutwindow.strMeasurnment == "Flags" ? PrevScale : GetValue(scopeOutwindow.strScale.ToString());
            double newOffset = scopeOutwindow.strMeasurnment == "Flags" ? PrevSOffset : GetValue(scopeOutwindow.strOffset.ToString());

            // Rescale channel 3's trace when its scale or offset changed.
            if (!PrevScale.Equals(newScale) || !PrevSOffset.Equals(newOffset))
            {
                ScaleValC3 = newScale;
                offsetValC3 = newOffset;
                ScaleVal2 = newScale;

                RecalculateYValues(Channel3Points, PrevScale, PrevSOffset, Val_2_Y2);
                RedrawChannelPath(channelVisuals[2], Channel3Points, Brushes.Red, 2);
            }

            // A measurement change restarts the shared timeline and drops channel 3's trace.
            if (Declaration.PrevSelection_Measurement_Curr_Channel3 != Declaration.CurrSelection_Measurement_Curr_Channel3)
            {
                Declaration.dynamicListChannel3.Clear();
                Channel3Points.Clear();

                if (channelGroups[2] != null)
                {
                    channelGroups[2].Children.Clear();
                }

                scopeCanvas.Width = 870;
                scopeCanvas.Width = 870;
                lastGridWidth = 0;
                RedrawGridIfNeeded();
                scrollViewer.ScrollToHorizontalOffset(0);
                currentTime = 0;
                countValue = 0;
                time = 0;
                RedrawChannelPath(channelVisuals[2], Channel3Points, Brushes.Red, 2);
            }


            string gfgF = scopeOutwindow.strOffset;


            offset_output3.Content = gfgF;

            scale_output3.Visibility = Visibility.Visible;
            offset_output3.Visibility = Visibility.Visible;

            scale_output3.Content = "";
            offset_output3.Content = "";
            if (scopeOutwindow.strMeasurnment == "OFF")
            {
                measurnment_output3.Foreground = Brushes.White;
                measurnment_output3.Content = "Channel 3 is OFF";
                // Stops plotting for all channels and removes channel 3's arrow.
                StopEveryThing(2);
            }
            else
            {
                measurnment_output3.Foreground = (SolidColorBrush)Resources["ChangingColor2"];
                if (scopeOutwindow.strMeasurnment != "OFF")
                {
                    if (scopeOutwindow.strMeasurnment == "Flags")
                    {
                        measurnment_output3.Content = scopeOutwindow.strScale + " = 0";
                        scale_output3.Visibility = Visibility.Collapsed;
                        scopeOutwindow.strOffset = scopeOutwindow.flagOption_comboBox.Text;
                    }
                    else
                    {
                        measurnment_output3.Content = scopeOutwindow.strMeasurnment + " " + GetReadingValue2(ChannelData[2].Units).ToString() + " " + Declaration.units;
                        scale_output3.Content = scopeOutwindow.ScaleName.Content?.ToString() + scopeOutwindow.strScale;

                    }
                    offset_output3.Content = scopeOutwindow.OffsetName.Content?.ToString() + scopeOutwindow.strOffset;
                }





                // Numeric choices store channel 3's scale and offset and place the zero-level
                // arrow.
                if (scopeOutwindow.strMeasurnment != "Flags")
                {
                    offsetValC3 = GetValue(scopeOutwindow.strOffset.ToString());
                    inputparametervalueC3 = GetReadingValue2(ChannelData[2].Units);
                    ScaleValC3 = GetValue(scopeOutwindow.strScale.ToString());
                    ScaleVal2 = ScaleValC3;

                    double parameter1 = (double)offsetValC3 / ScaleValC3;
                    double parameter2 = (double)inputparametervalueC3 / ScaleValC3;
                    double pixelsPerUnit = rowheight / 8;

                    double Y1 = parameter1 * pixelsPerUnit;
                    double Y3 = parameter2 * pixelsPerUnit;


                    Channel3pathData = "";
                    if (string.IsNullOrEmpty(Channel3pathData))
                    {
                        Channel3pathData = "";
                    }
                    bool check = string.IsNullOrEmpty(Channel3pathData);
                    for (int i = 0; i < Declaration.dynamicListChannel3.Count; i++)
                    {
                        double nextY = Val_2_Y2(Declaration.dynamicListChannel3[i].Y);
                        double nextX = Declaration.dynamicListChannel3[i].X;
                        if (i == 0)
                        {
                            Channel3pathData += "M " + nextX.ToString() + " " + nextY.ToString();
                            check = false;
                        }   
                        else
                        {
                            Channel3pathData += " L " + nextX.ToString() + " " + nextY.ToString();
                        }
                    }

                    // The Y of a zero reading for channel 3.
                    double Ordinate_Position = 265.27 - Y1;
                    MakePointingArrow(Ordinate_Position, 2);
                }
                else
                {
                    string startPointFlag = scopeOutwindow.strOffset.ToString();
                    string EndPointFlag = scopeOutwindow.strInputParamterValue.ToString();
                    // The trailing digit of the flag option text gives the arrow height in eighths
                    // of the row.
                    double startIndex = startPointFlag[startPointFlag.Length - 1] - 48;
                    double endIndex = EndPointFlag[EndPointFlag.Length - 1] - 48;

                    double pixelsPerUnit = rowheight / 8;

                    double Y1 = startIndex * pixelsPerUnit;
                    double Y2 = endIndex * pixelsPerUnit;

                    double StartOrdinateFlag = 265.27 - Y1;

                    MakePointingArrow(StartOrdinateFlag, 2);

                }
                // Activated after MakePointingArrow so the arrow is created only once.
                IsActiveChnl[2] = true;
            }

        }
        /// <summary>
        /// Channel 4 version of OpenDialogBox2, using ScaleValC4, offsetValC4, ScaleVal3, Val_2_Y3
        /// and GetReadingValue3.
        /// </summary>
        void OpenDialogBox4(object sender, RoutedEventArgs e)
        {
            ChannelInfo chnl = ChannelData[3];
            Declaration.measurnment_curr = chnl.Measurnment;
            Declaration.offset_curr = chnl.OFFSet;
            Declaration.PrevSelection_Measurement_Curr_Channel4 = chnl.Measurnment;
            double PrevScale = ScaleValC4;
            double PrevSOffset = offsetValC4;
            ScopeChannelInputWindow scopeOutwindow = new ScopeChannelInputWindow(3);
            scopeOutwindow.ShowDialog();
            ChannelData[3].Measurnment = scopeOutwindow.strMeasurnment.ToString();
            Declaration.CurrSelection_Measurement_Curr_Channel4 = scopeOutwindow.strMeasurnment.ToString();
            ChannelData[3].OFFSet = scopeOutwindow.strOffset.ToString();
            ChannelData[3].Units = Declaration.units;

            double newScale = scopeOutwindow.strMeasurnment == "Flags" ? PrevScale : GetValue(scopeOutwindow.strScale.ToString());
            double newOffset = scopeOutwindow.strMeasurnment == "Flags" ? PrevSOffset : GetValue(scopeOutwindow.strOffset.ToString());

            // Rescale channel 4's trace when its scale or offset changed.
            if (!PrevScale.Equals(newScale) || !PrevSOffset.Equals(newOffset))
            {
                ScaleValC4 = newScale;
                offsetValC4 = newOffset;
                ScaleVal3 = newScale;

                RecalculateYValues(Channel4Points, PrevScale, PrevSOffset, Val_2_Y3);
                RedrawChannelPath(channelVisuals[3], Channel4Points, Brushes.Yellow, 3);
            }

            // A measurement change restarts the shared timeline and drops channel 4's trace.
            if (Declaration.PrevSelection_Measurement_Curr_Channel4 != Declaration.CurrSelection_Measurement_Curr_Channel4)
            {
                Declaration.dynamicListChannel4.Clear();
                Channel4Points.Clear();

                if (channelGroups[3] != null)
                {
                    channelGroups[3].Children.Clear();
                }

                scopeCanvas.Width = 870;
                scopeCanvas.Width = 870;
                lastGridWidth = 0;
                RedrawGridIfNeeded();
                scrollViewer.ScrollToHorizontalOffset(0);
                currentTime = 0;
                countValue = 0;
                time = 0;
                RedrawChannelPath(channelVisuals[3], Channel4Points, Brushes.Yellow, 3);
            }


            string gfgF = scopeOutwindow.strOffset;

            offset_output4.Content = gfgF;

            scale_output4.Visibility = Visibility.Visible;
            offset_output4.Visibility = Visibility.Visible;

            scale_output4.Content = "";
            offset_output4.Content = "";
            if (scopeOutwindow.strMeasurnment == "OFF")
            {
                measurnment_output4.Foreground = Brushes.White;
                measurnment_output4.Content = "Channel 4 is OFF";
                // Stops plotting for all channels and removes channel 4's arrow.
                StopEveryThing(3);
            }
            else
            {
                measurnment_output4.Foreground = (SolidColorBrush)Resources["ChangingColor3"];
                if (scopeOutwindow.strMeasurnment != "OFF")
                {
                    if (scopeOutwindow.strMeasurnment == "Flags")
                    {
                        measurnment_output4.Content = scopeOutwindow.strScale + " = 0";
                        scale_output4.Visibility = Visibility.Collapsed;
                        scopeOutwindow.strOffset = scopeOutwindow.flagOption_comboBox.Text;
                    }
                    else
                    {
                        measurnment_output4.Content = scopeOutwindow.strMeasurnment + " " + GetReadingValue3(ChannelData[3].Units).ToString() + " " + Declaration.units;
                        scale_output4.Content = scopeOutwindow.ScaleName.Content?.ToString() + scopeOutwindow.strScale;

                    }
                    offset_output4.Content = scopeOutwindow.OffsetName.Content?.ToString() + scopeOutwindow.strOffset;
                }




                // Numeric choices store channel 4's scale and offset and place the zero-level
                // arrow.
                if (scopeOutwindow.strMeasurnment != "Flags")
                {
                    offsetValC4 = GetValue(scopeOutwindow.strOffset.ToString());
                    inputparametervalueC4 = GetReadingValue3(ChannelData[3].Units);
                    ScaleValC4 = GetValue(scopeOutwindow.strScale.ToString());
                    ScaleVal3 = ScaleValC4;

                    double parameter1 = (double)offsetValC4 / ScaleValC4;
                    double parameter2 = (double)inputparametervalueC4 / ScaleValC4;
                    double pixelsPerUnit = rowheight / 8;

                    double Y1 = parameter1 * pixelsPerUnit;
                    double Y4 = parameter2 * pixelsPerUnit;


                    Channel4pathData = "";
                    if (string.IsNullOrEmpty(Channel4pathData))
                    {
                        Channel4pathData = "";
                    }
                    bool check = string.IsNullOrEmpty(Channel4pathData);
                    for (int i = 0; i < Declaration.dynamicListChannel4.Count; i++)
                    {
                        double nextY = Val_2_Y3(Declaration.dynamicListChannel4[i].Y);
                        double nextX = Declaration.dynamicListChannel4[i].X;
                        if (i == 0)
                        {
                            Channel4pathData += "M " + nextX.ToString() + " " + nextY.ToString();
                            check = false;
                        }   
                        else
                        {
                            Channel4pathData += " L " + nextX.ToString() + " " + nextY.ToString();
                        }
                    }



                    // The Y of a zero reading for channel 4.
                    double Ordinate_Position = 265.27 - Y1;
                    MakePointingArrow(Ordinate_Position, 3);

                }
                else
                {
                    string startPointFlag = scopeOutwindow.strOffset.ToString();
                    string EndPointFlag = scopeOutwindow.strInputParamterValue.ToString();
                    // The trailing digit of the flag option text gives the arrow height in eighths
                    // of the row.
                    double startIndex = startPointFlag[startPointFlag.Length - 1] - 48;
                    double endIndex = EndPointFlag[EndPointFlag.Length - 1] - 48;

                    double pixelsPerUnit = rowheight / 8;

                    double Y1 = startIndex * pixelsPerUnit;
                    double Y2 = endIndex * pixelsPerUnit;

                    double StartOrdinateFlag = 265.27 - Y1;

                    MakePointingArrow(StartOrdinateFlag, 3);

                }
                // Activated after MakePointingArrow so the arrow is created only once.
                IsActiveChnl[3] = true;
            }

        }
        /// <summary>
        /// Channel 5 version of OpenDialogBox2, using ScaleValC5, offsetValC5, ScaleVal4, Val_2_Y4
        /// and GetReadingValue4.
        /// </summary>
        void OpenDialogBox5(object sender, RoutedEventArgs e)
        {
            ChannelInfo chnl = ChannelData[4];
            Declaration.measurnment_curr = chnl.Measurnment;
            Declaration.offset_curr = chnl.OFFSet;
            Declaration.PrevSelection_Measurement_Curr_Channel5 = chnl.Measurnment;
            double PrevScale = ScaleValC5;
            double PrevSOffset = offsetValC5;
            ScopeChannelInputWindow scopeOutwindow = new ScopeChannelInputWindow(4);
            scopeOutwindow.ShowDialog();
            ChannelData[4].Measurnment = scopeOutwindow.strMeasurnment.ToString();
            Declaration.CurrSelection_Measurement_Curr_Channel5 = scopeOutwindow.strMeasurnment.ToString();
            ChannelData[4].OFFSet = scopeOutwindow.strOffset.ToString();
            ChannelData[4].Units = Declaration.units;

            double newScale = scopeOutwindow.strMeasurnment == "Flags" ? PrevScale : GetValue(scopeOutwindow.strScale.ToString());
            double newOffset = scopeOutwindow.strMeasurnment == "Flags" ? PrevSOffset : GetValue(scopeOutwindow.strOffset.ToString());

            // Rescale channel 5's trace when its scale or offset changed.
            if (!PrevScale.Equals(newScale) || !PrevSOffset.Equals(newOffset))
            {
                ScaleValC5 = newScale;
                offsetValC5 = newOffset;
                ScaleVal4 = newScale;

                RecalculateYValues(Channel5Points, PrevScale, PrevSOffset, Val_2_Y4);
                RedrawChannelPath(channelVisuals[4], Channel5Points, Brushes.Purple, 4);
            }

            // A measurement change restarts the shared timeline and drops channel 5's trace.
            if (Declaration.PrevSelection_Measurement_Curr_Channel5 != Declaration.CurrSelection_Measurement_Curr_Channel5)
            {
                Declaration.dynamicListChannel5.Clear();
                Channel5Points.Clear();

                if (channelGroups[4] != null)
                {
                    channelGroups[4].Children.Clear();
                }

                scopeCanvas.Width = 870;
                scopeCanvas.Width = 870;
                lastGridWidth = 0;
                RedrawGridIfNeeded();
                scrollViewer.ScrollToHorizontalOffset(0);
                currentTime = 0;
                countValue = 0;
                time = 0;
                RedrawChannelPath(channelVisuals[4], Channel5Points, Brushes.Purple, 4);
            }


            string gfgF = scopeOutwindow.strOffset;

            offset_output5.Content = gfgF;

            scale_output5.Visibility = Visibility.Visible;
            offset_output5.Visibility = Visibility.Visible;

            scale_output5.Content = "";
            offset_output5.Content = "";
            if (scopeOutwindow.strMeasurnment == "OFF")
            {
                measurnment_output5.Foreground = Brushes.White;
                measurnment_output5.Content = "Channel 5 is OFF";
                // Stops plotting for all channels and removes channel 5's arrow.
                StopEveryThing(4);
            }
            else
            {
                measurnment_output5.Foreground = (SolidColorBrush)Resources["ChangingColor4"];
                if (scopeOutwindow.strMeasurnment != "OFF")
                {
                    if (scopeOutwindow.strMeasurnment == "Flags")
                    {
                        measurnment_output5.Content = scopeOutwindow.strScale + " = 0";
                        scale_output5.Visibility = Visibility.Collapsed;
                        scopeOutwindow.strOffset = scopeOutwindow.flagOption_comboBox.Text;
                    }
                    else
                    {
                        measurnment_output5.Content = scopeOutwindow.strMeasurnment + " " + GetReadingValue4(ChannelData[4].Units).ToString() + " " + Declaration.units;
                        scale_output5.Content = scopeOutwindow.ScaleName.Content?.ToString() + scopeOutwindow.strScale;

                    }
                    offset_output5.Content = scopeOutwindow.OffsetName.Content?.ToString() + scopeOutwindow.strOffset;
                }



                // Numeric choices store channel 5's scale and offset and place the zero-level
                // arrow.
                if (scopeOutwindow.strMeasurnment != "Flags")
                {
                    offsetValC5 = GetValue(scopeOutwindow.strOffset.ToString());
                    inputparametervalueC5 = GetReadingValue4(ChannelData[4].Units);
                    ScaleValC5 = GetValue(scopeOutwindow.strScale.ToString());
                    ScaleVal4 = ScaleValC5;

                    double parameter1 = (double)offsetValC5 / ScaleValC5;
                    double parameter2 = (double)inputparametervalueC5 / ScaleValC5;
                    double pixelsPerUnit = rowheight / 8;

                    double Y1 = parameter1 * pixelsPerUnit;
                    double Y5 = parameter2 * pixelsPerUnit;


                    Channel5pathData = "";
                    if (string.IsNullOrEmpty(Channel5pathData))
                    {
                        Channel5pathData = "";
                    }
                    bool check = string.IsNullOrEmpty(Channel5pathData);
                    for (int i = 0; i < Declaration.dynamicListChannel5.Count; i++)
                    {
                        double nextY = Val_2_Y4(Declaration.dynamicListChannel5[i].Y);
                        double nextX = Declaration.dynamicListChannel5[i].X;
                        if (i == 0)
                        {
                            Channel5pathData += "M " + nextX.ToString() + " " + nextY.ToString();
                            check = false;
                        }  
                        else
                        {
                            Channel5pathData += " L " + nextX.ToString() + " " + nextY.ToString();
                        }
                    }
                   

                    // The Y of a zero reading for channel 5.
                    double Ordinate_Position = 265.27 - Y1;
                    MakePointingArrow(Ordinate_Position, 4);

                }
                else
                {
                    string startPointFlag = scopeOutwindow.strOffset.ToString();
                    string EndPointFlag = scopeOutwindow.strInputParamterValue[5].ToString();
                    // The trailing digit of the flag option text gives the arrow height in eighths
                    // of the row.
                    double startIndex = startPointFlag[startPointFlag.Length - 1] - 48;
                    double endIndex = EndPointFlag[EndPointFlag.Length - 1] - 48;

                    double pixelsPerUnit = rowheight / 8;

                    double Y1 = startIndex * pixelsPerUnit;
                    double Y2 = endIndex * pixelsPerUnit;

                    double StartOrdinateFlag = 265.27 - Y1;
                    MakePointingArrow(StartOrdinateFlag, 4);

                }
                // Activated after MakePointingArrow so the arrow is created only once.
                IsActiveChnl[4] = true;
            }
        }
        /// <summary>
        /// Inverts the Val_2_Y mapping for a given scale and offset: val = (265.27 − y) × scale /
        /// (rowheight / 8) − offset. With rowheight 240, y 205.27, scale 1 and offset 0, this gives
        /// 60 × 1 / 30 − 0 = 2. It is only exact while rowheight is unchanged since the points were
        /// made.
        /// </summary>
        private double Y_2_Val(double y, double prevScale, double prevOffset)
        {
            double pixelsPerUnit = rowheight / 8.0;

            // Convert Y back to pixel domain
            double actualPixel = 265.27 - y;

            // Convert pixel domain to value domain using previous scale/offset
            double val = (actualPixel * prevScale) / pixelsPerUnit - prevOffset;

            return val;
        }

        /// <summary>
        /// Maps a channel 1 value to canvas Y: 265.27 − (val + offsetValC1) / ScaleVal × rowheight
        /// / 8. Larger values sit higher because canvas Y grows downward. With rowheight 240,
        /// ScaleVal 0.5, offset 1 and val 2: 265.27 − (4 + 2) × 30 = 85.27.
        /// </summary>
        private double Val_2_Y(double val)
        {
            // The parameter on the vertical Scope and the offset the user has chosen
            double parameter1 = (double)offsetValC1 / ScaleVal;
            // This is the value on the scope's vertical scale after the offset has been applied
            double parameter2 = (double)val / ScaleVal;

            double pixelsPerUnit = rowheight / 8;

            // This is the number of pixels above the center of the vertical scale
            double Y1 = parameter1 * pixelsPerUnit;

            // This is the number of pixels above ground that the measurement appears
            double inputValue = parameter2 * pixelsPerUnit;

            // Both terms are subtracted from 265.27, so the offset shifts the whole trace up by
            // offset / scale units.
            double Ordinate_Position = 265.27 - (inputValue + Y1);
            return Ordinate_Position;
        }
        /// <summary>
        /// Same mapping as Val_2_Y for channel 2, using offsetValC2 and ScaleVal1.
        /// </summary>
        private double Val_2_Y1(double val)
        {
            double parameter1 = (double)offsetValC2 / ScaleVal1;
            double parameter2 = (double)val / ScaleVal1;

            double pixelsPerUnit = rowheight / 8;

            double Y1 = parameter1 * pixelsPerUnit;
            double inputValue = parameter2 * pixelsPerUnit;

            double Ordinate_Position = 265.27 - (inputValue + Y1);
            return Ordinate_Position;

        }
        /// <summary>
        /// Same mapping as Val_2_Y for channel 3, using offsetValC3 and ScaleVal2.
        /// </summary>
        private double Val_2_Y2(double val)
        {
            double parameter1 = (double)offsetValC3 / ScaleVal2;
            double parameter2 = (double)val / ScaleVal2;

            double pixelsPerUnit = rowheight / 8;

            double Y1 = parameter1 * pixelsPerUnit;
            double inputValue = parameter2 * pixelsPerUnit;

            double Ordinate_Position = 265.27 - (inputValue + Y1);
            return Ordinate_Position;

        }
        /// <summary>
        /// Same mapping as Val_2_Y for channel 4, using offsetValC4 and ScaleVal3.
        /// </summary>
        private double Val_2_Y3(double val)
        {
            double parameter1 = (double)offsetValC4 / ScaleVal3;
            double parameter2 = (double)val / ScaleVal3;

            double pixelsPerUnit = rowheight / 8;

            double Y1 = parameter1 * pixelsPerUnit;
            double inputValue = parameter2 * pixelsPerUnit;

            double Ordinate_Position = 265.27 - (inputValue + Y1);


            return Ordinate_Position;

        }
        /// <summary>
        /// Same mapping as Val_2_Y for channel 5, using offsetValC5 and ScaleVal4.
        /// </summary>
        private double Val_2_Y4(double val)
        {
            double parameter1 = (double)offsetValC5 / ScaleVal4;
            double parameter2 = (double)val / ScaleVal4;

            double pixelsPerUnit = rowheight / 8;

            double Y1 = parameter1 * pixelsPerUnit;
            double inputValue = parameter2 * pixelsPerUnit;

            double Ordinate_Position = 265.27 - (inputValue + Y1);


            return Ordinate_Position;

        }
        private void ScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Toggles timer: it starts timer when isPaused is false and stops it when isPaused is
        /// true, flipping the flag each time. Callers must flip pauseOrPlay alongside it so the
        /// icon matches.
        /// </summary>
        private void StartTimer()
        {
            if (!isPaused)
            {
                timer.Start();

                isPaused = true;
            }
            else
            {

                timer.Stop();

                isPaused = false;
            }


        }

        /// <summary>
        /// Flips pauseOrPlay with ^ 1 and swaps the button image to match: leaving 1 shows
        /// play.png, and leaving 0 shows pause.png. The relative URI is resolved against the
        /// application.
        /// </summary>
        private void ChangePlayPause()
        {
            if (pauseOrPlay == 1)
            {
                pauseOrPlay = pauseOrPlay ^ 1;
                string imagepath = @"Images\play.png";
                changeImage.ImageSource = new BitmapImage(new Uri(imagepath, UriKind.Relative));
            }
            else
            {
                pauseOrPlay = pauseOrPlay ^ 1;
                string imagepath = @"Images\pause.png";
                changeImage.ImageSource = new BitmapImage(new Uri(imagepath, UriKind.Relative));
            }
        }

        /// <summary>
        /// Flips the icon and the timer together. From the start state (pauseOrPlay 0, isPaused
        /// false), the first click shows pause.png and starts plotting, and the second click shows
        /// play.png and stops it.
        /// </summary>
        private void PlayPauseClick(object sender, RoutedEventArgs e)
        {
            ChangePlayPause();
            StartTimer();
        }
        /// <summary>
        /// Resets the elapsed clock and, if plotting is running, stops it through the same pair of
        /// toggles as the play button. The stored points are kept.
        /// </summary>
        void VanishLine()
        {

            countValue = 0;
            currentTime = 0;
            timeElapsed.Content = "Time Elapsed: 0s";
            // isPaused true means timer is running, so only a running plot is stopped. The two
            // toggles keep the icon and the timer in step.
            if (isPaused)
            {
                ChangePlayPause();
                StartTimer();
            }

        }
        /// <summary>
        /// Both hover handlers leave the play/pause border transparent. sender must be a Border, or
        /// the cast gives null and the assignment throws.
        /// </summary>
        private void MouseEnterplayPause(object sender, MouseEventArgs e)
        {
            Border border = sender as Border;
            Color backgroundColor = Color.FromArgb(128, 0, 0, 255);
            border.Background = Brushes.Transparent;
        }
        private void MouseLeaveplayPause(object sender, MouseEventArgs e)
        {
            Border border = sender as Border;
            border.Background = Brushes.Transparent;
        }
        /// <summary>
        /// Button handler that resets and stops the plot through VanishLine.
        /// </summary>
        private void StopLine(object sender, RoutedEventArgs e)
        {
            VanishLine();

        }
        /// <summary>
        /// Creates channel ind's arrow on first configuration, while IsActiveChnl[ind] is false,
        /// adding it to the canvas and storing it in arraowArray. Otherwise it moves the stored
        /// arrow. ordinate is the Y the arrow points at, and any ind outside 0 to 3 gets
        /// ChangingColor4.
        /// </summary>
        private void MakePointingArrow(double ordinate, int ind)
        {

            Label arrow;
            if (!IsActiveChnl[ind])
            {
                arrow = new Label();
                arrow.Content = ">";
                arrow.FontWeight = FontWeights.Bold;
                arrow.FontSize = 30;
                if (ind == 0)
                {
                    arrow.Foreground = (SolidColorBrush)Resources["ChangingColor"];
                }
                else if (ind == 1)
                {
                    arrow.Foreground = (SolidColorBrush)Resources["ChangingColor1"];
                }
                else if (ind == 2)
                {
                    arrow.Foreground = (SolidColorBrush)Resources["ChangingColor2"];
                }
                else if (ind == 3)
                {
                    arrow.Foreground = (SolidColorBrush)Resources["ChangingColor3"];
                }
                else
                {
                    arrow.Foreground = (SolidColorBrush)Resources["ChangingColor4"];
                }

                // Top is placed 29 px above the ordinate. The left margin set here is replaced by
                // UpdateArrow.
                arrow.Margin = new Thickness(10, ordinate - 29, 0, 0);
                // The label goes straight onto the canvas, and RenderGrid adds it back after each
                // grid redraw.
                scopeCanvas.Children.Add(arrow);
                arraowArray[ind] = arrow;


            }
            else
            {
                arrow = arraowArray[ind];
                // An active channel always has a stored arrow, because the arrow is created before
                // the channel is marked active.
                arrow.Margin = new Thickness(-20, ordinate - 29, 0, 0);

            }

            // Spreads arrows that share the same height so they do not overlap.
            UpdateArrow(arrow);
        }

        /// <summary>
        /// Counts the stored arrows whose top equals this arrow's top, including itself since it is
        /// already stored, and moves this one left by 15 px for each extra arrow. One arrow gets
        /// left −10, and a second at the same height gets −25. Only the arrow passed in moves.
        /// </summary>
        private void UpdateArrow(Label arrow)
        {
            int numberOfSameYArrows = 0;
            for (int i = 0; i < arraowArray.Length; i++)
            {

                if (arraowArray[i] != null && arraowArray[i].Margin.Top == arrow.Margin.Top)
                {
                    numberOfSameYArrows++;
                }
            }
            arrow.Margin = new Thickness(-10 - 15 * (numberOfSameYArrows - 1), arrow.Margin.Top, 0, 0);
        }
        /// <summary>
        /// Stops both timers, hides the control, and asks MainWindow to remove the footer button
        /// whose Name matches the clicked button's Name.
        /// </summary>
        private void CloseButton(object sender, RoutedEventArgs e)
        {
            timer.Stop();
            timer1.Stop();
            this.Visibility = Visibility.Collapsed;
            // Application.Current.MainWindow must be a MainWindow. The as cast gives null
            // otherwise, and the call throws NullReferenceException.
            Window window = Application.Current.MainWindow;
            (window as MainWindow).FooterButtonRemove((sender as Button).Name.ToString());


        }

        /// <summary>
        /// Only the label timer stops on unload. The plotting timer keeps the state set by the play
        /// button.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            timer1.Stop();



        }

        /// <summary>
        /// Label refresh runs whenever the control is loaded, independent of plotting, and the view
        /// jumps to the newest part of the trace.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            timer1.Start();
            scrollViewer.ScrollToEnd();



        }
    }
}
