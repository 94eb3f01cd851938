using System.Collections.Generic;
using System.Windows;
using System.Printing;
using System;
using System.Printing.Interop;

namespace ADP1047_Project
{
    /// <summary>
    /// Every member is static, so this state is shared by all screens and lasts for the whole
    /// process.
    /// </summary>
    class Declaration
    {

        public Declaration()
        {
          
        }
        /// <summary>
        /// This array has six entries, while offset, ChannelArr and isChannelEnabled have five. A
        /// loop sized to this array must not index the others past 4.
        /// </summary>
        public static String[] measurnment = new String[] { "OFF", "OFF", "OFF", "OFF", "OFF", "OFF" };
        public static String measurnment_curr = "OFF";
        public static String[] offset = new String[] { "0.00", "0.00", "0.00", "0.00", "0.00" };
        public static String offset_curr = "0.00";
        public static bool ChannleIsCLicked = false;
        /// <summary>
        /// The elements start as null references and must be assigned before their properties are
        /// read.
        /// </summary>
        public static ChannelInfo[] ChannelArr = new ChannelInfo[5];
        public static bool[] isChannelEnabled = new bool[5];
        public static String units = "V";
        public static double readingVal = 0;
        public static double readingVal1 = 0;
        /// <summary>
        /// These arrays start empty (length zero), not null.
        /// </summary>
        public static double[] readingVal2 = new double[] { };
        public static double[] readingVal3 = new double[] { };
        public static double[] readingVal4 = new double[] { };

        public static String PrevSelection_Measurement_Curr_Channel1 = String.Empty;
        public static string CurrSelection_Measurement_Curr_Channel1 = String.Empty;

        public static String PrevSelection_Measurement_Curr_Channel2 = String.Empty;
        public static string CurrSelection_Measurement_Curr_Channel2 = String.Empty;

        public static String PrevSelection_Measurement_Curr_Channel3 = String.Empty;
        public static string CurrSelection_Measurement_Curr_Channel3 = String.Empty;

        public static String PrevSelection_Measurement_Curr_Channel4 = String.Empty;
        public static string CurrSelection_Measurement_Curr_Channel4 = String.Empty;

        public static String PrevSelection_Measurement_Curr_Channel5 = String.Empty;
        public static string CurrSelection_Measurement_Curr_Channel5 = String.Empty;

        public static List<Cordinates> dynamicListChannel1 = new List<Cordinates>();
        public static List<Cordinates> dynamicListChannel2 = new List<Cordinates>();
        public static List<Cordinates> dynamicListChannel3 = new List<Cordinates>();
        public static List<Cordinates> dynamicListChannel4 = new List<Cordinates>();
        public static List<Cordinates> dynamicListChannel5 = new List<Cordinates>();



        public static int Scale_ComboBox = 0;
        public static int flag_Combobox_Declaration = 0;



        public static int[] Response = new int[] { 3, 1, 0, 0, 1, 0 };
        public static int[] delay = new int[6];
        public static int[] retry = new int[] { 0, 3, 0, 0, 7, 0 };
        /// <summary>
        /// Each explicit size must equal the number of initializer values, or the build fails.
        /// </summary>
        public static bool[] blank_flag = new bool[8] { true, true, false, true, true, false, false, false };
        public static int[] Debounce = new int[3] { 2, 0, 0 };
        public static int[] Response2 = new int[3] { 0, 2, 0 };
        public static int[] blanking = new int[3] { 7, 0, 0 };
        public static bool[] isOpen = new bool[16];
        public static bool[] PsonH = new bool[] { true, false, false, false };
        public static bool PsonS = false;
        public static bool Pson = false;

        public static int[] CmbBox_general = new int[5];



        public static int SmartVoltage_cmb = 6;

        /// <summary>
        /// Each row is an {x, y} pair with x increasing from 0 to 618, tracing a step line. blueArr
        /// uses the same x values.
        /// </summary>
        public static double[,] redArr = new double[,]
        {
            { 0, 173 },
            { 8, 173 },
            { 28, 157 },
            { 618, 157 },
        };
        public static double[,] blueArr = new double[,]
        {
            { 0, 190 },
            { 8, 190 },
            { 28, 173 },
            { 618, 173 },
        };
        public static String purplepath = "157";

        public static double firstLineHeight = 122;
        public static double secondLineHeight = 122;

        public static double firstLineleft = 5;
        public static double secondLineleft = 25;


        /// <summary>
        /// The dictionary starts empty. Reading it with the indexer before entries are added throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<String, Point> keyValuePairs = new Dictionary<string, Point>();
        public static Point Val2888 = new Point(5, 25);
        public static Point Val2166 = new Point(8, 28);
        public static Point Val1444 = new Point(11, 31);
        public static Point Val722 = new Point(16, 36);
        public static Point Val361 = new Point(36, 445);
        public static Point Val181 = new Point(115, 618);
        public static Point Val90 = new Point(240, 618);

        /// <summary>
        /// This holds twenty positional entries, and several are empty strings. Any numeric parse
        /// of a slot must allow for those empty slots.
        /// </summary>
        public static string[] Board = new string[] { "0", "384", "", "384", "1", "10", "80" , "494" , "500", "9" , "" ,"" ,"" ,"" ,"" , "385" , "1" ,"" , "330", "10"};
        public static double C_1 = 0;
        public static double C0 = 25;
        public static double rect = 25;

        //Green 
        public static Point greeLineVerticle = new Point(0, 0); // show the starting value of vertical width
        public static double greenlstLine = 170;
        public static double greenfirstLine = 170;
        public static int cnt_sine = 0;
        public static int col_no = 0;
        //Green

        public static double firstCanva_margin = 0;
        public static double secondCanva_margin = 0;

        public static double period = 0;
        public static double period1 = 0;

        public static double temp_currentVal_warn = 0;
        public static double temp_currentVal_fault = 0;

        /// <summary>
        /// Both rows hold the same three default label values.
        /// </summary>
        public static double[,] current_labelValues = new double[,] { { 6.71, 6.12, 8.75 }, { 6.71, 6.12, 8.75 } };
        public static int Current_cmb = 1;

        public static int VAC_cmb = 1;
        /// <summary>
        /// The defaults fall from 269 to 70. VIN_On (85) equals UV_Hyst, and VIN_Off (70) equals
        /// UV_Fault.
        /// </summary>
        public static double VAC_OV_Faults = 269;
        public static double VAC_High_Line = 185;
        public static double VAC_Low_Line = 156;
        public static double VAC_UV_Hyst = 85;
        public static double VAC_UV_Fault = 70;
        public static double VAC_VIN_On = 85;
        public static double VAC_UV_Warn = 80;
        public static double VAC_VIN_Off = 70;
        public static double VAC_Super_High_Line = 247;
        public static double VAC_Hysteresis = 233;

        public static int VFB_cmb = 1;
        /// <summary>
        /// The defaults fall from 459 down to 200. Accurate_OV_Fault and Accurate_OV_Hyst are both
        /// 450.
        /// </summary>
        public static double VFB_Fast_OV_Fault_Rise = 459;
        public static double VFB_Accurate_OV_Warning = 420;
        public static double VFB_Fast_OV_Fault_Fall = 389;
        public static double VFB_VOUT = 385;
        public static double VFB_UV_Warning = 320;
        public static double VFB_UV_Fault = 200;
        public static double VFB_Accurate_OV_Fault = 450;
        public static double VFB_Accurate_OV_Hyst = 450;

        /// <summary>
        /// There are eight identical rows. Each row's columns, in order, match the four single
        /// fields below: 340, 313, 11, 0.
        /// </summary>
        public static double[,] Power_labelValue = new double[,] { { 340, 313,11,0 } ,
            { 340,313,11,0},
            { 340,313,11,0 },  { 340,313,11,0 },
            { 340,313,11,0 },  { 340,313,11,0 }, { 340,313,11,0}, { 340,313,11,0} };
        public static double Power_Over_Power_Warning = 340;
        public static double Power_power = 313;
        public static double Power_Low_Power_Threshold_Hyst = 11;
        public static double Poweer_Low_Power_Threshold = 0;
        public static int Power_cmb = 1;

        /// <summary>
        /// Each edge range starts at 0 and ends at 80.
        /// </summary>
        public static double risingEdgeOutAstart = 0;
        public static double risingEdgeOutAEnd = 80;
        public static double risingEdgeOutBstart = 0;
        public static double risingEdgeOutBEnd = 80;
        public static double fallingEdgeOutAstart = 0;
        public static double fallingEdgeOutAEnd = 80 ;
        public static double fallingEdgeOutBstart = 0;
        public static double fallingEdgeOutBEnd = 80;
        public static bool[] MoudlationVisibleity = new bool[4];
    }
}
