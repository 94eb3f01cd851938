using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ADP1047_Project
{
    /// <summary>
    /// Every member is static, so all windows read and write one shared copy. Per-device arrays
    /// keep the device slot as their last dimension, sized 64, so any device index used with them
    /// must stay in 0..63.
    /// </summary>
    class md_Declarations
    {
        /// <summary>
        /// Static bools start false, so the tool begins disconnected and outside simulation mode
        /// until these flags are set.
        /// </summary>
        public static bool IsConnected;
        public static string DebugPath;
        public static long No_of_Aardvark;
        public static bool Scan;
        public static int Num_Dev;
        public static int Num_Dev_SUP;
        public static bool Aardvk_Setup_Flag;
        public static bool Simulation_Mode;
        public static int Global_ID;
        public static int Selected_ID;
        public static bool First_Board;
        /// <summary>
        /// This field is null until it is assigned, so any code that reaches the window through it
        /// must run after that assignment.
        /// </summary>
        public static MainWindow mainWindow;
        public static int MaxPowerCmb = 6;
        /// <summary>
        /// There are eight adapter slots. Ardvk_Handle_Ary and Device_Address_Temp also have 8
        /// rows, so a No_of_Aardvark above 8 would index past all three.
        /// </summary>
        public static ushort[] Aardvark_Ary = new ushort[8];
        public static int[,] Ardvk_Handle_Ary = new int[8,2]; // First one is Aardvark Handle, Second one is Subboard #
        /// <summary>
        /// There is one row per device slot, with 4 address columns each.
        /// </summary>
        public static int[,] Device_Address = new int[64,4];
        public static int[,] Device_Address_Temp = new int[8,11];
        public static bool[] Load_Board_47 = new bool[64];
        /// <summary>
        /// Cells hold object, so each read needs a cast or conversion back to the stored type. A
        /// cell that was never set is null.
        /// </summary>
        public static object[,] Reg = new object[512,5]; // Index, Name, R/W, High bit, Low bit
        public static int Temp_id;
        public static int Temp_reg_pointer;
        public static string Temp_rw;
        public static int Temp_high_bit;
        public static int Temp_low_bit;
        public static int Temp_data;
        public static int[] bit_var = new int[17];
        /// <summary>
        /// The register index comes first and the device slot second, matching the row order of
        /// Reg. Reg_PWM uses the same layout.
        /// </summary>
        public static int[,] Reg_Value = new int[512,64];
        public static int[,] Reg_PWM = new int[512, 64];

        public static float[,] Board = new float[21,64];
        /// <summary>
        /// Rows match Board's 21 entries, with 2 text columns for each.
        /// </summary>
        public static string[,] Board_Name = new string[21,2];
        /// <summary>
        /// String arrays start out holding null rather than empty strings, so a comparison against
        /// "" is false until a value is stored.
        /// </summary>
        public static string[] First_Flag = new string[64];
        public static string[] Previous_Flag = new string[64];
        public static int Attempts;
        /// <summary>
        /// This is the highest valid row of Reg, Reg_Value and Reg_PWM, and of the first dimension
        /// of EEPROM_GUI_Val. All of them are sized 512, so loops must run up to and including this
        /// value but not past it.
        /// </summary>
        public const int Max_Reg_Val = 511;
        /// <summary>
        /// This is the highest valid row of Board and Board_Name, which both have 21 rows.
        /// </summary>
        public const int Max_Board_Val = 20;
        public static string Dev_Type;
        public const int Dev_Reg = 154;
        public const int Dev_Reg_Val = 32;
        public const double ADC_V_Range = 1.6;
        /// <summary>
        /// ADC_C_Range and CS2_C_Range are ints, so an int divided by either one truncates, while
        /// ADC_V_Range is a double and keeps the fraction. For example, 100 / 256 gives 0, but 100
        /// / 256.0 gives about 0.39.
        /// </summary>
        public const int ADC_C_Range = 256;
        public const int CS2_C_Range = 2458;
        // Current Reading Variables
        public const int AVG = 50; // Number of times ADC value is read and averaged in one loop of Current_checkbox_Loop
        public static bool Spy_Pause;
        public static bool DB;
        public static bool DBR;
        public static bool Write_checkbox_Spy;
        public static bool IsSpyOpen;
        public static bool Read_checkbox_Spy;
        /// <summary>
        /// Conversions.ToInteger(false) yields 0. Under Visual Basic conversion rules a converted
        /// true yields -1, not 1, so a test of this field against 1 never sees a converted true.
        /// </summary>
        public static int form_cancel = Conversions.ToInteger(false);
        public static bool Other_Window;

        // Flags
        public static int[,] Flags1 = new int[9,64];
        public static int[,] Flags2 = new int[9,64];
        public static int[,] Flags3 = new int[9,64];
        public static int[,] Flags4 = new int[9,64];
        public static int[,] Flags5 = new int[9,64];
        public static int[,] Status_Word = new int[16,64];

        /// <summary>
        /// Flags_Name and Flags both have 28 rows and must be resized together, because each row in
        /// Flags is named by the same row in Flags_Name.
        /// </summary>
        public static string[] Flags_Name = new string[28]; // This Array contains the names of the Flags in same order as in the Flags Register
        public static int[,] Flags = new int[28,64]; // This is the array of Flags where it gets updated from status word and other registers

        // 0- None
        // 1- Status Word
        // 2- Status VIN
        // 3- Status IIN
        // 4- Status VOUT
        // 5- Status IOUT
        // 6- Status Temperature
        // 7- Status CML
        // 8- Status MFR
        public static int[] FlagsType = new int[64];
        public static int[,] Fault_Flags = new int[20,64]; // Array Used for Response to Fault Flags

        /// <summary>
        /// Each _Nom array holds 3 values per device, while the matching _Val arrays below hold a
        /// single reading per device.
        /// </summary>
        public static float[,] IPV_Nom = new float[3,64];
        public static float[,] IPI_Nom = new float[3,64];
        public static float[,] IPP_Nom = new float[3,64];
        public static float[,] OPV_Nom = new float[3,64];
        public static float[,] OPI_Nom = new float[3,64];
        public static float[,] OPP_Nom = new float[3,64];
        public static float[,] VS1_Nom = new float[3,64];
        public static float[,] VS2_Nom = new float[3,64];
        public static float[,] Temp_Nom = new float[3,64];
        public static float[,] SB_Nom = new float[3,64];
        public static float[,] Mod_Nom = new float[3,64];
        public static float[,] Freq_Nom = new float[3,64];
        public static float[,] Period_Nom= new float[3,64];

        public static float[] IPV_Val = new float[64];
        public static float[] IPI_Val = new float[64];
        public static float[] IPP_Val = new float[64];
        public static float[] OPV_Val = new float[64];
        public static float[] OPI_Val = new float[64];
        public static int[] CS2_Reg = new int[64];
        public static float[] OPP_Val = new float[64];
        public static float[] VS1_Val = new float[64];
        public static float[] VS2_Val = new float[64];
        public static float[] Temp_Val = new float[64];
        public static float[] SB_Val = new float[64];
        public static float[] Mod_Val = new float[64];
        public static float[] IPFreq_Val = new float[64];
        /// <summary>
        /// There are 51 rows per device, which is one more than AVG.
        /// </summary>
        public static float[,] DR_Val = new float[51,64];
        public static float[] DR_Avg_Val = new float[64];
        public static float[] SwitchFreq_Val = new float[64];
        public static int[] SwitchFreq_Reg = new int[64];
        public static float[] AuxFreq_Val = new float[64];
        public static int[] AuxFreq_Reg = new int[64];
        public static float[] IPPeriod_val  = new float[64];

        public static int[] VS2Trim = new int[64];
        public static int[] VS1Trim = new int[64];
        public static int[] VS3Trim = new int[64];
        public static int[] OVS = new int[64];
        public static int[] VS3OVPLimit = new int[64];
        public static int[] VS1OVPLimit = new int[64];
        public static int[] VS1UVPLimit = new int[64];
        public static int[] VS3OVPDebounce = new int[64];
        public static int[] VS1OVPDebounce = new int[64];
        public static int[,] VS3OVP_F = new int[3,64];
        public static int[,] Reverse_Voltage_F = new int[3,64];
        public static int[,] VS1OVP_F = new int[3,64];
        public static int[,] VS1UVP_F = new int[3,64];
        public static int[,] CS1FOCP_F = new int[3,64];
        public static int[,] CS1AOCP_F = new int[3,64];
        public static int[,] CS2AOCP_F = new int[3,64];
        public static int[,] Share_F = new int[3,64];
        public static int[,] Flagin_F = new int[3, 64];
        public static int[,] OTP_F = new int[3,64];
        public static int[,] Voltage_Sense_F = new int[3,64];
        public static int[,] ACSNS_F = new int[3,64];
        /// <summary>
        /// This array has four rows per device, unlike the three-row _F arrays beside it.
        /// </summary>
        public static int[,] VDDVCORE_F = new int[4,64];
        public static int[] PSRE = new int[64];
        public static bool[,] Disable_F = new bool[8,64];
        public static bool[] Flag_SD = new bool[64];
        public static float[,] ZeroFreq = new float[2,64];
        public static float[,] PoleFreq = new float[2,64];
        public static float[,] HFGain = new float[2,64];
        public static float[,] LFGain = new float[2,64];
        public static bool[] Full_Bridge = new bool[64];
        /// <summary>
        /// Each timing array holds 2 values per device, and the _X arrays below mirror them one for
        /// one.
        /// </summary>
        public static float[,] OUTA_T = new float[2,64];
        public static float[,] OUTB_T = new float[2,64];
        public static float[,] OUTC_T = new float[2,64];
        public static float[,] OUTD_T = new float[2,64];
        public static float[,] SR1_T = new float[2,64];
        public static float[,] SR2_T = new float[2,64];
        public static float[,] OUTAUX_T = new float[2,64];
        public static float[,] OUTA_X = new float[2,64];
        public static float[,] OUTB_X = new float[2,64];
        public static float[,] OUTC_X = new float[2,64];
        public static float[,] OUTD_X = new float[2,64];
        public static float[,] SR1_X = new float[2,64];
        public static float[,] SR2_X = new float[2,64];
        public static float[,] OUTAUX_X = new float[2,64];
        public static float[,] ModH = new float[3,64];
        public static float[,] ModL = new float[3,64];
        public static bool[,] ModE = new bool[14,64];
        public static bool[,] ModS = new bool[14,64];
        /// <summary>
        /// The 14 first-dimension entries line up with the 14 rows of ModE and ModS.
        /// </summary>
        public static int[,,] DT = new int[14,2,64];
        public static bool[,] PWMD = new bool[7,64];
        public static int[] DTThresh = new int[64];
        public static bool[] PulseSkip = new bool[64];
        public static bool[] RegAux = new bool[64];
        public static bool[] Freq_Dith = new bool[64];
        public static int[] Freq_Dith_time = new int[64];
        public static int[] Smart_freq_T = new int[64];
        public static int[] Min_ON = new int[64];
        public static int[] Min_OFF = new int[64];
        public static bool[] Ibal_Enable = new bool[64];
        public static int[] Ibal_Gain = new int[64];
        public static bool[] SyncE = new bool[64];
        public static int[] SyncFreqDiv = new int[64];
        public static float[] SyncDel = new float[64];
        public static bool[] Smart_freq_E = new bool[64];
        public static bool[] CS1_F_Bypass = new bool[64];
        public static int[] CS1_F_Blanking = new int[64];
        public static int[] CS1_F_Debounce = new int[64];
        public static int[] CS1_F_Timeout = new int[64];
        public static int[] CS1Trim = new int[64];
        public static int[] CS1_A_OCP = new int[64];
        public static bool[] VSB_Enable = new bool[64];
        public static int[] VSB_Blanking = new int[64];
        public static int[] VSB_Gain = new int[64];
        public static bool[] VSB_SR_Enable = new bool[64];
        public static int[] Flagin_Pol = new int[64];
        public static int[] Load_Line_Val = new int[64];
        public static int[] Load_Line_E = new int[64];
        public static int[,] CS2_Nom = new int[2,64];
        public static int[] CS2_O_Trim = new int[64];
        public static int[] CS2_DO_Trim = new int[64];
        public static int[] CS2_G_Trim = new int[64];
        public static int[] CS2_A_OCP = new int[64];
        public static int[] CS2_A_Debounce = new int[64];
        public static int[] LLM  = new int[64];
        public static int[,] LLMD = new int[5,64];
        public static int[] Constant_Current_E = new int[64];
        public static int[] ORFET_A_Thresh = new int[64];
        public static int[] ORFET_F_Deb = new int[64];
        public static int[] ORFET_F_E = new int[64];
        public static int[] ORFET_F_Thresh = new int[64];
        public static int[] ORFET_E_Thresh = new int[64];
        public static int[] Gate_Pol = new int[64];
        public static int[] Share_Sense = new int[64];
        public static int[] Share_Type = new int[64];
        public static int[] Share_Gain = new int[64];
        public static int[] Share_MSD = new int[64];
        public static int[] Share_PS = new int[64];
        public static int[] PSON_Delay = new int[64];
        public static int[] RTD_Trim = new int[64];
        public static int[] OTP_Thresh = new int[64];
        public static int[] SSRR = new int[64];
        public static int[] SSTRR = new int[64];
        public static int[] SSFS = new int[64];
        public static int[] SRSSE = new int[64];
        public static int[] SRSSA = new int[64];
        public static int[] PGD = new int[64];
        public static int[] PGN = new int[64];
        public static int[] ILIM_Sense = new int[64];
        public static int[] Topo = new int[64];
        /// <summary>
        /// Rows follow the numbered filter list at the end of this class, from 0 Aux Zero through 5
        /// High-Gain. Filter_Freq_Reg and Filter_Gain_Reg use the same row order, so a row index
        /// means the same filter in all four arrays.
        /// </summary>
        public static float[,] Filter_Freq = new float[6,64];
        public static float[,] Filter_Gain = new float[6,64];
        public static int[,] Filter_Freq_Reg = new int[6,64];
        public static int[,] Filter_Gain_Reg = new int[6,64];
        public static int[] FLS_ED = new int[64];
        public static int[] FLS_Delay = new int[64];
        public static int[] FLS_Thresh = new int[64];
        public static int[] FF_E = new int[64];

        // Spy Window Data
        public static ObservableCollection<SpyData> Spy_Win = new ObservableCollection<SpyData>();

        #region Saving EEPROM Registers Values

        public static float[] VIN_Exponent = new float[64];
        public static float[] VIN_Scale_Exponent = new float[64];
        public static float[] VIN_Scale_Mantissa = new float[64];
        public static float[] VOUT_Exponent = new float[64];
        public static float[] VOUT_Scale_Exponent_M = new float[64];
        public static float[] VOUT_Scale_Mantissa_M = new float[64];
        public static float[] VOUT_Command_Mantissa = new float[64];
        public static float[] VOUT_Scale_Exponent_L = new float[64];
        public static float[] VOUT_Scale_Mantissa_L = new float[64];
        public static float[] VOUT_Set = new float[64];
        public static float[] IIN_Sense_Exponent = new float[64];
        public static float[] IIN_Sense_Mantissa = new float[64];
        public static float[] IIN_Settings_Exponent = new float[64];

        public static int[,] VOUTOV_F = new int[3,64];
        public static int[,] VOUTUV_F = new int[3,64];
        public static int[,] OT_F = new int[3,64];
        public static int[,] VINOV_F = new int[3,64];
        public static int[,] VINUV_F = new int[3,64];
        public static int[,] IINOC_F = new int[3,64];
        public static int[,] FOCP_F = new int[3,64];
        public static int[,] FOCP_F2 = new int[2,64];
        public static int[,] FOVP_F = new int[3,64];
        public static int[,] OLP_F = new int[3,64];
        /// <summary>
        /// This array has four rows per device, unlike the three-row fault arrays around it, and
        /// FOCP_F2 has only two. Loops over these arrays need the bound from GetLength rather than
        /// an assumed 3.
        /// </summary>
        public static int[,] VDDOV_F = new int[4,64];
        /// <summary>
        /// EEPROM_GUI_Val and EEPROM_GUI_Pri have the same shape (register × 14 slots × device), so
        /// an index valid in one is valid in the other. Together they take about 2.3 MB: 512 × 14 ×
        /// 64 = 458,752 cells, at four bytes each for the ints and one byte each for the bools.
        /// They are allocated when the class is first touched.
        /// </summary>
        public static int[,,] EEPROM_GUI_Val = new int[512,14,64];
        public static bool[,,] EEPROM_GUI_Pri = new bool[512,14,64]; // 3rd Dimention is to tell if register belongs to Primary or Secondary configuration

        // VIN Limits
        public static float[] VINOVF = new float[64];
        public static float[] VINOVW = new float[64];
        public static float[] VINON = new float[64];
        public static float[] VINOFF = new float[64];
        public static float[] VINUVF = new float[64];
        public static float[] VINUVF_hyst = new float[64];
        public static float[] VINUVF_max = new float[64];
        public static int[] AC_Loss = new int[64];
        public static float[] VINUVW = new float[64];
        public static float[] HILine = new float[64];
        public static float[] LOLine = new float[64];
        public static float[] SHILine = new float[64];
        public static float[] SLOLine = new float[64];
        public static float[] VINMaxP = new float[64];
        public static float[] VINMinP = new float[64];

        public static int[] SSS = new int[64];
        public static int[] SST = new int[64];
        public static int[] INRS = new int[64];
        public static int[] SSL = new int[64];

        // VFB Limits
        public static float[] VFBAOVF = new float[64];
        public static float[] VFBAOVF_hys = new float[64];
        public static float[] VFBAOVF_min = new float[64];
        public static float[] VFBFOVR = new float[64];
        public static float[] VFBAOVW = new float[64];
        public static float[] VFBFOVF = new float[64];
        public static float[] VFBUVF = new float[64];
        public static float[] UVWarn = new float[64];

        // CS Limits
        public static float[] CS_Range_Val = new float[64];
        public static float[] CS_Range_Reg = new float[64];
        public static float[] CSAOCPF = new float[64];
        public static float[] CSAOCPW = new float[64];
        public static float[] CSFOCPF = new float[64];
        public static int[] CSFOCPF_reg = new int[64];

        // PGOOD_AC Limits
        public static int[,] PGOOD_IP = new int[8,64];
        public static int[,] ACOK_IP = new int[8,64];
        public static int[] PGOOD_Deb = new int[64];
        public static int[] ACOK_Deb = new int[64];

        public static int[] RUR = new int[64];
        
        // PSON Delay
        public static int[] PSON_Del = new int[64];
        public static int[] PSOFF_Del = new int[64];
        public static int[] PSON_Pol = new int[64];
        public static int[] PSON_SWS = new int[64];
        public static int[] PSON_Type = new int[64];

        // PIN Limits
        public static float[] PIN_Settings_Exponent = new float[64];
        public static float[] PINOPW = new float[64];
        public static float[] Low_P_thresh= new float[64];
        public static float[] Low_P_thresh_hyst = new float[64];

        public static int[] Phase_Shed = new int[64];

        // Temp Management
        public static int[] OT_FAULT = new int[64];
        public static int[] OT_WARN = new int[64];
        public static int[] OT_RES = new int[64];
        public static int[] OT_RETRY = new int[64];
        public static int[] OT_DELAY = new int[64];

        // Trim Registers
        public static int[] CSG_Trim = new int[64];
        public static int[] CSG2_Trim = new int[64];
        public static int[] CSO_Trim = new int[64];
        public static int[] CSO2_Trim = new int[64];
        public static int[] VFBG_Trim = new int[64];
        public static int[] VACG_Trim = new int[64];
        public static int[] VACO_Trim = new int[64];
        public static int[] PING_Trim = new int[64];
        public static int[] PINO_Trim = new int[64];
        public static int[] PIN2G_Trim = new int[64];
        public static int[] PIN2O_Trim = new int[64];
        public static int[] RTDG_Trim = new int[64];
        public static int[] RTDO_Trim = new int[64];

        // GUI Registers
        public static bool[] Unlock = new bool[64];
        public static int[] Smart_voltage_e = new int[64];
        public static int[] VOLL = new int[64];
        public static int[] VOLH = new int[64];
        public static int[] VOHL = new int[64];
        public static int[] VOHH = new int[64];
        public static int[] VOSH = new int[64];
        public static int[] VOP1 = new int[64];
        public static int[] VOP2 = new int[64];
        #endregion Saving EEPROM Registers Values

        #region Read Filter Values from Compensator Registers

        // This Filter Array Represents the following
        //  0  -------------- Aux Zero
        //  1  -------------- Aux Pole
        //  2  -------------- Aux Mid-Pole
        //  3  -------------- Aux High-Freq
        //  4  -------------- Low-Gain
        //  5  -------------- High-Gain
        //  Each Array Represents Frequency(0) and Gain(1) if applicable

        #endregion Read Filter Values from Compensator Registers
    }
}
