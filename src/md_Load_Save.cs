/*
 * Loads a register map and board-variable labels from text files into the shared tables in
 * md_Declarations, then moves register and board values between those tables, text settings files,
 * the device EEPROM and a hex image file. Reg holds one row per register index: name, access code,
 * width in bytes, a flag that must be 0 for the save and load loops, and the address text.
 * Reg_Value and Board hold values per device id, and Board_Name holds the label text written
 * before and after each board value. Load_Reg_Map must run first, because the save and load
 * methods filter registers on the Reg columns it fills. A one-line .nr file per device type names
 * the default board file; Load_Default_Board reads it, and Save_Board, Load_Board and Update1043nr
 * can replace it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace ADP1047_Project
{
    public class md_Load_Save
    {
        // -----------------------------------------------------------------------------------------------------------


        // loads the REGISTER MAP
        public static void Load_Reg_Map()
        {

            // Reads the register-map .rin file and the board-label .bin file for the current
            // Dev_Type. Rows the map file never mentions keep whatever Reg held before, since
            // nothing is cleared first.
            md_Declarations.DebugPath = AppDomain.CurrentDomain.BaseDirectory;

            string line;
            int c, i;
            string tempstr;
            string[] x = new string[2];
            string s;

            if (md_Declarations.Dev_Type == "ADP1047")
            {
                s = AppDomain.CurrentDomain.BaseDirectory + "Restricted\\Registers\\ADP1047RegList2.rin";
            }
            else
            {
                s = AppDomain.CurrentDomain.BaseDirectory + "Restricted\\Registers\\ADP1048RegList2.rin";
            }
            var oRead = new System.IO.StreamReader(s);

            c = 0;

            line = oRead.ReadLine();
            // Loop reading in the lines
            while (line != null)
            {
                // The first comma field holds the address as 0x-prefixed text, as in
                // "0x2A,NAME,W,2,0". InStr is 1-based, so Left(line, i - 1) keeps "0x2A"; a line
                // with no comma gives i = 0, and Left throws on the negative length.
                i = Strings.InStr(line, ",", Microsoft.VisualBasic.CompareMethod.Binary);
                tempstr = Strings.Left(line, i - 1);

                x = Strings.Split(tempstr, "x", -1, Microsoft.VisualBasic.CompareMethod.Binary);
                // Splitting "0x2A" on "x" leaves "2A" in x[1], and Val("&H2A&") reads it as
                // hexadecimal, giving 42, which the next line maps to the array index.
                c = (int)Math.Round(Conversion.Val("&H" + x[1] + "&"));

                c = (int)Math.Round(Conversion.Val(md_Conversion.Ext_Add_Conv(c, "4G")));    // special adding of 4G to the array index

                // Column 4 keeps the address text as written in the file, or "blank" when that
                // text is empty.
                md_Declarations.Reg[c, 4] = Interaction.IIf(string.IsNullOrEmpty(x[1]), "blank", x[1]);
                // The line is split on every comma: x[1] is the name, x[2] the access code, x[3]
                // the width and x[4] the flag, so a line with fewer than five fields throws below.
                x = Strings.Split(line, ",", -1, Microsoft.VisualBasic.CompareMethod.Binary);
                md_Declarations.Reg[c, 0] = x[1];   // reg name 
                // An empty access field means read-only, and "W" becomes "RW"; any other code,
                // such as "WO", is kept. Save_Reg, Save_Board and Save_Hex take only "RW" rows,
                // while the loaders also accept "WO".
                if (string.IsNullOrEmpty(x[2]))
                    md_Declarations.Reg[c, 1] = "RO";
                else if (x[2] == "W")
                    md_Declarations.Reg[c, 1] = "RW";
                else
                    md_Declarations.Reg[c, 1] = x[2];
                // Width in bytes: "2" gives 2 and anything else gives 1. Get_Data and Set_Data
                // turn this into 8 * width - 1, and Save_Hex writes one or two data bytes from it.
                md_Declarations.Reg[c, 2] = (Interaction.IIf((x[3] == "2"), 2, 1));
                // The flag is 1 only for the text "1". Save_Reg, Save_Board, Load_Reg, Load_Board
                // and Re_Load_Reg skip rows with 1; Save_Hex does not test it.
                md_Declarations.Reg[c, 3] = (Interaction.IIf((x[4] == "1"), 1, 0));

                line = oRead.ReadLine();
            }


            // read in BOARD vars

            if (md_Declarations.Dev_Type == "ADP1047")
            {
                s = System.Windows.Forms.Application.StartupPath + "\\Restricted\\Registers\\ADP1047RegList2.bin";
            }
            else
            {
                s = System.Windows.Forms.Application.StartupPath + "\\Restricted\\Registers\\ADP1048RegList2.bin";
            }
            var oReadb = new System.IO.StreamReader(s);

            c = 0;

            line = oReadb.ReadLine();
            // Exactly 20 lines are read, filling Board_Name rows 0 to 19 from the first two comma
            // fields of each line; extra lines are ignored, and a line without a comma throws on
            // x[1].
            while (c != 20)
            {
                x = Strings.Split(line, ",", -1, Microsoft.VisualBasic.CompareMethod.Binary);
                md_Declarations.Board_Name[c, 0] = x[0];   // Board_Name name 
                md_Declarations.Board_Name[c, 1] = x[1];   // Board_Name name 
                c += 1;
                line = oReadb.ReadLine();
            }
        }


        /// <summary>
        /// Saves every "RW" register with flag 0 to a text file. Each value is first read from the
        /// device through Get_Data, so the file holds the device's current values rather than the
        /// last cached ones.
        /// </summary>
        public static void Save_Reg(string FileName, int id)
        {
            int cn;
            var fs = new System.IO.StreamWriter(FileName);

            for (cn = 0; cn <= 511; cn++)
            {
                if (Conversions.ToBoolean(Operators.AndObject(Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[cn, 1], "RW", false), Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[cn, 3], 0, false))))
                {
                    Get_Data(cn, id);
                    // This line format is what Load_Reg and Load_Board parse back: address text FE
                    // with value 0x2A named NAME gives "Reg(FE) = 2Ah - NAME". Conversion.Hex
                    // gives uppercase digits, so if the address text has no lowercase h, the first
                    // "h" the parsers find is the value suffix.
                    fs.WriteLine(Operators.ConcatenateObject("Reg(" + md_Conversion.Ext_Add_Conv(cn, "IC") + ") = " + Conversion.Hex(md_Declarations.Reg_Value[cn, id]) + "h - ", md_Declarations.Reg[cn, 0]));
                }
            }
            fs.Close();
            fs.Dispose();
        }
        /// <summary>
        /// Applies a register file in the Save_Reg format: each eligible line's value is cached in
        /// Reg_Value and written to the device at once, in file order. Lines for unnamed, flagged
        /// or read-only rows are skipped without notice.
        /// </summary>
        public static void Load_Reg(string FileName, int id)
        {
            string line;
            int c, i;
            string tempstr;
            int j;
            bool isloaded;

            var fs = new System.IO.StreamReader(FileName);

            c = 0;

            line = fs.ReadLine();
            // Loop reading in the lines
            while (line != null)
            {
                // The address slice runs from just after "(" to two characters before the first
                // "h". For "Reg(FE) = 2Ah - NAME" the slice is "FE) = 2"; Val stops at ")", so j =
                // 0xFE.
                i = Strings.InStr(line, "(", Microsoft.VisualBasic.CompareMethod.Binary);
                tempstr = Strings.Mid(line, i + 1);
                i = Strings.InStr(tempstr, "h", Microsoft.VisualBasic.CompareMethod.Binary);
                tempstr = Strings.Left(tempstr, i - 2);
                j = (int)Math.Round(Conversion.Val("&H" + tempstr + "&"));

                c = Conversions.ToInteger(md_Conversion.Ext_Add_Conv(j, "4G"));    // special adding of 4G to the array index

                // A row is applied only if the map gave it a name, its flag is 0 and its access is
                // "RW" or "WO".
                if (Conversions.ToBoolean(Operators.AndObject(Operators.ConditionalCompareObjectNotEqual(md_Declarations.Reg[c, 0], "", false), Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[c, 3], 0, false))))
                {
                    if (Conversions.ToBoolean(Operators.OrObject(Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[c, 1], "RW", false), Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[c, 1], "WO", false))))
                    {
                        // The value text runs from two characters after "=" up to the first "h":
                        // "= 2Ah - NAME" yields "2A", stored as 42 under the mapped index c.
                        i = Strings.InStr(line, "=", Microsoft.VisualBasic.CompareMethod.Binary);
                        tempstr = Strings.Mid(line, i + 2);
                        i = Strings.InStr(tempstr, "h", Microsoft.VisualBasic.CompareMethod.Binary);
                        tempstr = Strings.Left(tempstr, i - 1);
                        md_Declarations.Reg_Value[c, id] = (int)Math.Round(Conversion.Val("&H" + tempstr + "&"));
                        // Set_Data is given the raw address j, not c, because it applies the same
                        // 4G mapping itself.
                        Set_Data(j, id);
                    }
                }
                line = fs.ReadLine();
            }

            fs.Close();
            fs.Dispose();

            md_Conversion.Set_Val("Go", id);
            isloaded = false;

            tempstr = ".." + Strings.Trim(Conversion.Str(md_Declarations.Device_Address[id, 3])) + "-" + Strings.Trim(Conversion.Hex(md_Declarations.Device_Address[id, 2])) + "h: Setup";


        }
        /// <summary>
        /// Loads the board file named by the .nr pointer file, or a fixed fallback. If the pointer
        /// names either stock default, a default from the Register and Board Settings folder is
        /// loaded. Otherwise the fallback is chosen from Dev_Type and, for the second type, from
        /// the topology value. Dev_Num is passed by ref but only read.
        /// </summary>
        public static void Load_Default_Board(ref int Dev_Num)
        {
            string tempstr2 = null;
            string[] tempstr = new string[2];
            string[] tempstr3 = new string[2];

            if (md_Declarations.Dev_Type == "ADP1047")
            {
                var oRead = new System.IO.StreamReader(System.Windows.Forms.Application.StartupPath + "\\Restricted\\Board\\1047.nr");
                tempstr2 = oRead.ReadLine();

                oRead.Close();
                oRead.Dispose();

            }
            else
            {
                var oRead = new System.IO.StreamReader(System.Windows.Forms.Application.StartupPath + "\\Restricted\\Board\\1048.nr");
                tempstr2 = oRead.ReadLine();

                oRead.Close();
                oRead.Dispose();
            }

            // Only the first line of the .nr file is used. Example: "Register and Board
            // Settings\ADP1047_Default.47d" splits on "s\" into "Register and Board Setting" and
            // "ADP1047_Default.47d", then on "." to "ADP1047_Default", which selects the RALDAREN
            // default file.
            tempstr = Strings.Split(tempstr2, "s\\", -1, Microsoft.VisualBasic.CompareMethod.Binary);
            // Element 1 is the text between the first and second "s\", so an earlier "s\" in the
            // stored path changes what is compared. A path with no "s\", or an empty file, names
            // no default file and goes to the board chosen below.
            tempstr3 = Strings.Split(tempstr.Length > 1 ? tempstr[1] : "", ".", -1, Microsoft.VisualBasic.CompareMethod.Binary);

            // Either stock name is accepted for both device types, and the file loaded follows
            // Dev_Type. If Dev_Type matches neither value, tempstr2 still holds the .nr line, and
            // that text is appended to the startup path.
            if (tempstr3[0] == "ADP1047_Default" | tempstr3[0] == "ADP1048_Default")
            {
                if (md_Declarations.Dev_Type == "ADP1047")
                    tempstr2 = "\\Register and Board Settings\\RALDAREN_Default.47d";
                else
                if (md_Declarations.Dev_Type == "ADP1048")
                    tempstr2 = "\\Register and Board Settings\\RALDAREN_Default.48d";

                Load_Board(System.Windows.Forms.Application.StartupPath + tempstr2, Conversions.ToInteger(Dev_Num));
            }
            else
            {

                // The topology is fetched for device 0 whatever Dev_Num is, and the branches below
                // test Topo[0]. For the second device type, a value of 0 or 1 selects a fallback
                // file, and any other value loads nothing.
                string tempstr4 = "0";
                md_Conversion.Get_Val("Topo", Conversions.ToInteger(tempstr4));
                if (md_Declarations.Dev_Type == "ADP1047")
                {
                    tempstr2 = ("\\Documents\\Board Settings\\ADP1047PFC300.47b");
                    Load_Board(Application.StartupPath + tempstr2, Conversions.ToInteger(Dev_Num));
                }
                else if (md_Declarations.Dev_Type == "ADP1048" && md_Declarations.Topo[0] == 0)
                {
                    tempstr2 = ("\\Documents\\Board Settings\\ADP1048PFC600.48b");
                    Load_Board(Application.StartupPath + tempstr2, Conversions.ToInteger(Dev_Num));
                }
                else if (md_Declarations.Dev_Type == "ADP1048" && md_Declarations.Topo[0] == 1)
                {
                    tempstr2 = ("\\Documents\\Board Settings\\ADP1048bridgelessPFC.48b");
                    Load_Board(Application.StartupPath + tempstr2, Conversions.ToInteger(Dev_Num));
                }
            }
        }
        /// <summary>
        /// Loads the fixed Sim-Mode register file into device 0 through Load_Reg. Each eligible
        /// register in it is therefore also written to the device, and Set_Val("Go", 0) runs at the
        /// end.
        /// </summary>
        public static void Sim_Reg()
        {
            Load_Reg(System.Windows.Forms.Application.StartupPath + "\\Restricted\\Registers\\Sim-Mode.47r", 0);
        }
        /// <summary>
        /// Releases a COM reference and always forces a garbage collection. Any exception from the
        /// release is caught and dropped. Setting obj to null changes only the parameter, not the
        /// caller's variable.
        /// </summary>
        private static void releaseObject(object obj)
        {
            try
            {

                System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                obj = null;
            }
            catch (Exception ex)
            {
                obj = null;
            }
            finally
            {
                GC.Collect();
            }
        }
        /// <summary>
        /// Writes a full board file: 21 board lines, the "---Registers---" marker, then register
        /// lines in the Save_Reg format. Load_Board ends its board loop at that exact marker, so
        /// the section order and the marker text must stay as written.
        /// </summary>
        public static void Save_Board(string FileName, int id)
        {
            int cn;
            string[] tempstr = new string[2];
            string tempstr2;
            float tempfloat2;

            var oWrite = new System.IO.StreamWriter(FileName);

            for (cn = 0; cn <= 20; cn++)
            {
                // Board_Conversion with "Dis" gives the shown value, rounded to one decimal;
                // Load_Board reverses it with "Val". The space before the trailing label is always
                // written, and Load_Board relies on it to find the end of the number.
                tempfloat2 = (float)Math.Round(md_Conversion.Board_Conversion("Dis", cn, md_Declarations.Board[cn, id]), 1);
                oWrite.WriteLine(md_Declarations.Board_Name[cn, 0] + " = " + tempfloat2.ToString() + " " + md_Declarations.Board_Name[cn, 1]);
            }

            oWrite.WriteLine("---Registers---");
            for (cn = 0; cn <= 511; cn++)
            {
                if (Conversions.ToBoolean(Operators.AndObject(Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[cn, 1], "RW", false), Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[cn, 3], 0, false))))
                {
                    Get_Data(cn, id);
                    oWrite.WriteLine(Operators.ConcatenateObject("Reg(" + md_Conversion.Ext_Add_Conv(cn, "IC") + ") = " + Conversion.Hex(md_Declarations.Reg_Value[cn, id]) + "h - ", md_Declarations.Reg[cn, 0]));
                }
            }
            oWrite.Close();
            oWrite.Dispose();

            tempstr[1] = "";
            // Splitting the path on the install-folder text puts the part after it in tempstr[1].
            // Without that text, Split returns one element equal to FileName, so the check below
            // stops before tempstr[1] is read.
            tempstr = Strings.Split(FileName, "Northwind Instruments\\ADP1047-48", -1, Microsoft.VisualBasic.CompareMethod.Binary);
            // This one checks for default and initialization registry file

            if (md_Declarations.Dev_Type == "ADP1047")
            {
                // Only this Dev_Type branch offers to change the default; for the other type the
                // file is saved with no prompt. The prompt appears only when the relative path
                // differs from the .nr line.
                var oRead = new System.IO.StreamReader(System.Windows.Forms.Application.StartupPath + "\\Restricted\\Board\\1047.nr");
                tempstr2 = oRead.ReadLine();

                oRead.Close();
                oRead.Dispose();
                if ((tempstr[0] ?? "") != (FileName ?? ""))
                {
                    if ((tempstr[1] ?? "") != (tempstr2 ?? ""))
                    {
                        if (Interaction.MsgBox("Do you want to set this file as your default initialization file?", MsgBoxStyle.YesNo, null) == Microsoft.VisualBasic.MsgBoxResult.Yes)
                        {
                            Update1043nr(tempstr[1]);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Restores Board values for one device from the start of EEPROM. They are used only when
        /// entries 0 to 2 hold the 1, 2, 3 marker that Save_Board_EEPROM writes; otherwise
        /// Load_Default_Board runs. In both cases Load_Board_47[id] is set to true at the end.
        /// </summary>
        public static void Load_Board_EEPROM(int id)
        {


            // reads board_values from the beginning of MS-EEPROM
            int i;

            md_Aardvark_RALDAREN.EEPROM(id, 178, "R", 511, 0);
            if (md_Declarations.EEPROM_GUI_Val[0, 0, id] == 1 & md_Declarations.EEPROM_GUI_Val[1, 0, id] == 2 & md_Declarations.EEPROM_GUI_Val[2, 0, id] == 3)
            {
                for (i = 0; i <= 20; i++)
                {
                    int exponent, mantissa, sign;
                    // Board value i is stored as three entries after the marker: exponent,
                    // mantissa, sign. For i = 0 these are entries 3, 4 and 5; for i = 20 they are
                    // entries 63, 64 and 65.
                    exponent = md_Declarations.EEPROM_GUI_Val[(i + 1) * 3, 0, id];
                    mantissa = md_Declarations.EEPROM_GUI_Val[(i + 1) * 3 + 1, 0, id];
                    sign = md_Declarations.EEPROM_GUI_Val[(i + 1) * 3 + 2, 0, id];
                    // board is the same array as md_Declarations.Board, so the write below updates
                    // the shared table with what Mant_Exp with "V" leaves in boardValue.
                    float[,] board = md_Declarations.Board;
                    double boardValue = board[i, id];
                    md_Conversion.Mant_Exp("V", ref boardValue, ref mantissa, ref exponent, ref sign);
                    board[i, id] = (float)boardValue;
                }

                // Nominals and limits are recalculated from the restored values. On the fallback
                // path, Load_Board does this when it is reached.
                md_Conversion.Cal_Nom(id);
                md_Conversion.Cal_Limits(id);
            }
            else
                Load_Default_Board(ref id);

            md_Declarations.Load_Board_47[id] = true;
        }
        /// <summary>
        /// Stores all 21 Board values for one device in the layout Load_Board_EEPROM reads: the 1,
        /// 2, 3 marker, then exponent, mantissa and sign for each value.
        /// </summary>
        public static void Save_Board_EEPROM(int id)
        {
            // writes board_values from the beginning of MS-EEPROM

            int i;
            // These start at 0 because C# requires ref arguments to be assigned; the values left
            // in them after each Mant_Exp call are the ones stored.
            int exponent = 0;
            int mantissa = 0;
            int sign = 0;

            md_Declarations.EEPROM_GUI_Val[0, 0, id] = 1;
            md_Declarations.EEPROM_GUI_Val[1, 0, id] = 2;
            md_Declarations.EEPROM_GUI_Val[2, 0, id] = 3;

            for (i = 0; i <= 20; i++)
            {
                float[,] board = md_Declarations.Board;
                double boardValue = (double)board[i, id];
                // boardValue is written back to Board after encoding, so whatever Mant_Exp leaves
                // in it replaces the stored value.
                md_Conversion.Mant_Exp("ME", ref boardValue, ref mantissa, ref exponent, ref sign);
                board[i, id] = (float)boardValue;
                md_Declarations.EEPROM_GUI_Val[(i + 1) * 3, 0, id] = exponent;
                md_Declarations.EEPROM_GUI_Val[(i + 1) * 3 + 1, 0, id] = mantissa;
                md_Declarations.EEPROM_GUI_Val[(i + 1) * 3 + 2, 0, id] = sign;
            }

            md_Conversion.Set_Val("Unlock EEPROM", id);

            md_Aardvark_RALDAREN.EEPROM(id, 178, "Re", 511, 0);  // read in the EEPROM to ensure that other vals are not overwritten
            md_Aardvark_RALDAREN.EEPROM(id, 178, "W", 511, 0);

            md_Conversion.Set_Val("Lock EEPROM", id);
        }
        /// <summary>
        /// Overwrites the .nr pointer file for the current Dev_Type so that s is its only line,
        /// then tells the user. Load_Default_Board and the checks in Save_Board and Load_Board read
        /// that first line back.
        /// </summary>
        public static void Update1043nr(string s)
        {
            // updates the 1047/1048 .nr file in the distro to reflect the current one selected by the user

            string tempstr = null;
            if (md_Declarations.Dev_Type == "ADP1047")
            {
                tempstr = (Application.StartupPath + "\\Restricted\\Board\\1047.nr");

                System.IO.StreamWriter oWrite = new System.IO.StreamWriter(tempstr);
                oWrite.WriteLine(s);
                oWrite.Close();
                oWrite.Dispose();
                Interaction.MsgBox("File set as your default initialization file", MsgBoxStyle.ApplicationModal, null);
            }
            else
            {
                // tempstr is null here, and += on a null string in C# yields just the appended
                // text.
                tempstr += (Application.StartupPath + "\\Restricted\\Board\\1048.nr");

                var oWrite = new System.IO.StreamWriter(tempstr);
                oWrite.WriteLine(s);
                oWrite.Close();
                oWrite.Dispose();
                Interaction.MsgBox("File set as your default initialization file", MsgBoxStyle.ApplicationModal, null);
            }
        }
        /// <summary>
        /// Loads a Save_Board file into device id: board values up to the marker, then register
        /// lines applied as in Load_Reg. It then checks topology for the second device type,
        /// recalculates nominals and limits, and may offer to make this file the default.
        /// </summary>
        public static void Load_Board(string FileName, int id)
        {
            string line;
            int c;
            int i;
            string tempstr;
            int j;
            bool isloaded;


            var oRead = new System.IO.StreamReader(FileName);

            c = 0;
            line = oRead.ReadLine();
            // Loop reading in the board vals
            while (line != null)
            {
                // The marker ends the board section. Without it, every line is parsed as a board
                // value, and the register loop starts at end of file.
                if ((line ?? "") == "---Registers---")
                    break;

                // A board line has the form "<name> = <value> <label>": the text from two
                // characters after "=" up to the next space. For "Vin = 12.5 V" this gives "12.5";
                // a value with no space after it makes Left get -1 and throw.
                i = Strings.InStr(line, "=", Microsoft.VisualBasic.CompareMethod.Binary);
                tempstr = Strings.Mid(line, i + 2);
                i = Strings.InStr(tempstr, " ", Microsoft.VisualBasic.CompareMethod.Binary);
                tempstr = Strings.Left(tempstr, i - 1);
                // c counts lines from row 0, so board values must appear in the order Save_Board
                // wrote them.
                md_Declarations.Board[c, id] = md_Conversion.Board_Conversion("Val", c, (float)(Conversion.Val(tempstr)));
                line = oRead.ReadLine();
                c += 1;
            }

            // The register section uses the same parsing, eligibility checks and immediate device
            // writes as Load_Reg.
            c = 0;
            line = oRead.ReadLine();
            // Loop reading in the registers
            while (line != null)
            {
                i = Strings.InStr(line, "(", Microsoft.VisualBasic.CompareMethod.Binary);
                tempstr = Strings.Mid(line, i + 1);
                i = Strings.InStr(tempstr, "h", Microsoft.VisualBasic.CompareMethod.Binary);
                tempstr = Strings.Left(tempstr, i - 2);
                j = (int)Math.Round(Conversion.Val("&H" + tempstr + "&"));

                c = Conversions.ToInteger(md_Conversion.Ext_Add_Conv(j, "4G"));    // special adding of 4G to the array index

                if (Conversions.ToBoolean(Operators.AndObject(Operators.ConditionalCompareObjectNotEqual(md_Declarations.Reg[c, 0], "", false), Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[c, 3], 0, false))))
                {
                    if (Conversions.ToBoolean(Operators.OrObject(Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[c, 1], "RW", false), Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[c, 1], "WO", false))))
                    {
                        i = Strings.InStr(line, "=", Microsoft.VisualBasic.CompareMethod.Binary);
                        tempstr = Strings.Mid(line, i + 2);
                        i = Strings.InStr(tempstr, "h", Microsoft.VisualBasic.CompareMethod.Binary);
                        tempstr = Strings.Left(tempstr, i - 1);
                        md_Declarations.Reg_Value[c, id] = (int)Math.Round(Conversion.Val("&H" + tempstr + "&"));
                        Set_Data(j, id);
                    }
                }
                line = oRead.ReadLine();
            }


            // 5/6/16 Checks to see if Topology setting in the Register match that of the board. Otherwise, creates pop-up window.

            string[] tempstr2 = new string[2];
            string tempstr3;

            if (md_Declarations.Dev_Type == "ADP1048")
            {
                // GUI_Val to board value conversion. Initial load doesn't properly set it
                if ((md_Declarations.Board[14, id] != 0 & md_Declarations.Board[14, id] != 1))
                {
                    if (md_Declarations.Board[6, id] > 1)
                        md_Declarations.Board[14, id] = 1;
                    else
                        md_Declarations.Board[14, id] = 0;
                }


                md_Conversion.Get_Val("Topo", id);

                int regVal = md_Declarations.Topo[id];
                float currVal = md_Declarations.Board[14, id];

                // On OK the board value wins: Topo[id] is set from Board[14], and Set_Val("Topo")
                // is called with it.
                if (md_Declarations.Topo[id] != md_Declarations.Board[14, id])
                {
                    switch (MessageBox.Show("Topology settings in the register do not match with board settings. Do you want to overwrite the register value with board value?", "Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1))
                    {
                        case DialogResult.OK:
                            md_Declarations.Topo[id] = Convert.ToInt32(md_Declarations.Board[14, id]);
                            md_Conversion.Set_Val("Topo", id);

                            break;

                        case DialogResult.Cancel:
                            // Application.Exit returns, so the rest of Load_Board still runs
                            // before the application closes.
                            Application.Exit();
                            break;
                    }
                }
            }


            if (md_Declarations.Load_Board_47[id] == true)
            {
                isloaded = false;

                tempstr3 = ".." + Strings.Trim(Conversion.Str(md_Declarations.Device_Address[id, 3])) + "-" + Strings.Trim(Conversion.Hex(md_Declarations.Device_Address[id, 2])) + "h: Setup";
            }


            oRead.Close();
            oRead.Dispose();

            md_Conversion.Cal_Nom(id);  // recalculate the nominal vals so the electricals are consistent
            md_Conversion.Cal_Limits(id);   // recalculate the limits in case the user has saved a new file

            // This one checks for default and initialization registry file

            tempstr2 = new string[2];
            tempstr2[1] = "";
            // This is the same default-file check as in Save_Board, run here for both device
            // types.
            tempstr2 = Strings.Split(FileName, "Northwind Instruments\\ADP1047-48", -1, Microsoft.VisualBasic.CompareMethod.Binary);

            string tempstr4;

            if (md_Declarations.Dev_Type == "ADP1047")
            {
                var oRead2 = new System.IO.StreamReader(System.Windows.Forms.Application.StartupPath + "\\Restricted\\Board\\1047.nr");
                tempstr4 = oRead2.ReadLine();
                oRead2.Close();
                oRead2.Dispose();
            }
            else
            {
                var oRead2 = new System.IO.StreamReader(System.Windows.Forms.Application.StartupPath + "\\Restricted\\Board\\1048.nr");
                tempstr4 = oRead2.ReadLine();
                oRead2.Close();
                oRead2.Dispose();
            }

            if ((tempstr2[0] ?? "") != (FileName ?? ""))
            {
                if ((tempstr2[1] ?? "") != (tempstr4 ?? ""))
                {
                    if (Interaction.MsgBox("Do you want to set this file as your default initialization file?", MsgBoxStyle.YesNo, null) == Microsoft.VisualBasic.MsgBoxResult.Yes)
                    {
                        Update1043nr(tempstr2[1]);
                    }
                }
            }
        }
        /// <summary>
        /// Reads one register from the device into Reg_Value. regadd is used both as the Reg and
        /// Reg_Value index and as the address given to I2C, unlike Set_Data, which maps its
        /// argument first.
        /// </summary>
        private static void Get_Data(int regadd, int id)
        {
            int Reg_Width;
            int val1 = 0;

            // Bit width from the byte count: 8 * 1 - 1 = 7 for one byte and 8 * 2 - 1 = 15 for
            // two. The object operators are needed because Reg cells are objects.
            Reg_Width = Conversions.ToInteger(Operators.SubtractObject(Operators.MultiplyObject(8, md_Declarations.Reg[regadd, 2]), 1));

            md_Aardvark_RALDAREN.I2C(id, regadd, "R", Reg_Width, 0, ref val1);
            md_Declarations.Reg_Value[regadd, id] = val1;
        }
        /// <summary>
        /// Writes one cached value to the device. The 4G mapping of regadd finds the Reg row for
        /// the width and the Reg_Value entry to send, while I2C receives regadd unmapped.
        /// </summary>
        private static void Set_Data(int regadd, int id)
        {
            int Reg_Width, val1;

            int index = Conversions.ToInteger(md_Conversion.Ext_Add_Conv(regadd, "4G")); // special adding of 4G to the array index

            Reg_Width = Conversions.ToInteger(Operators.SubtractObject(Operators.MultiplyObject(8, md_Declarations.Reg[index, 2]), 1));
            val1 = md_Declarations.Reg_Value[index, id];
            md_Aardvark_RALDAREN.I2C(id, regadd, "W", Reg_Width, 0, ref val1);
        }
        /// <summary>
        /// Reads or writes every named "RW" or "WO" row with flag 0, then always writes them all
        /// again after the switch. With "Read", values are refreshed from the device and written
        /// back. With "Write", each register is written twice. Any other type, or null, does only
        /// the final write.
        /// </summary>
        public static void Re_Load_Reg(int id, string type)
        {
            int c;

            switch (type ?? "")
            {
                case "Write":
                    {
                        for (c = 0; c <= 511; c++)
                        {
                            if (Conversions.ToBoolean(Operators.AndObject(Operators.ConditionalCompareObjectNotEqual(md_Declarations.Reg[c, 0], "", false), Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[c, 3], 0, false))))
                            {
                                if (Conversions.ToBoolean(Operators.OrObject(Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[c, 1], "RW", false), Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[c, 1], "WO", false))))
                                {
                                    Set_Data(c, id);
                                }
                            }
                        }
                        break;
                    }
                case "Read":
                    {
                        for (c = 0; c <= 511; c++)
                        {
                            if (Conversions.ToBoolean(Operators.AndObject(Operators.ConditionalCompareObjectNotEqual(md_Declarations.Reg[c, 0], "", false), Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[c, 3], 0, false))))
                            {
                                if (Conversions.ToBoolean(Operators.OrObject(Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[c, 1], "RW", false), Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[c, 1], "WO", false))))
                                {
                                    Get_Data(c, id);
                                }
                            }
                        }
                        break;
                    }
            }

            for (c = 0; c <= 511; c++)
            {
                if (Conversions.ToBoolean(Operators.AndObject(Operators.ConditionalCompareObjectNotEqual(md_Declarations.Reg[c, 0], "", false), Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[c, 3], 0, false))))
                {
                    if (Conversions.ToBoolean(Operators.OrObject(Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[c, 1], "RW", false), Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[c, 1], "WO", false))))
                    {
                        Set_Data(c, id);
                    }
                }
            }
        }

        /// <summary>
        /// Writes cached register values as Intel HEX records, reading each "RW" row from the
        /// device first. Rows 0 to 155 and 256 to 405 are covered, and the file ends with the
        /// end-of-file record.
        /// </summary>
        public static void Save_Hex(string FileName, int id)
        {
            int i;
            long chk_sum;
            int count;
            var oWrite = new System.IO.StreamWriter(FileName);

            for (i = 0; i <= 155; i++)
            {

                if (Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[i, 1], "RW", false))
                {
                    Get_Data(i, id);

                    if (Operators.ConditionalCompareObjectGreater(md_Declarations.Reg[i, 2], 1, false))
                    {
                        string binaryStr;
                        // A two-byte value is padded to 16 binary digits, and the first eight give
                        // the high byte. For 0x1234, binaryStr is "0001001000110100", so Msb =
                        // 0x12 and Lsb = 0x34.
                        binaryStr = System.Convert.ToString(md_Declarations.Reg_Value[i, id], 2).PadLeft(16, '0');

                        chk_sum = 2 + i + System.Convert.ToInt32(Strings.Left(binaryStr, 8), 2) + (md_Declarations.Reg_Value[i, id] & 0xFF); /* LSB */

                        int Lsb = md_Declarations.Reg_Value[i, id] & 0xFF;
                        int Msb = System.Convert.ToInt32(Strings.Left(binaryStr, 8), 2);

                        // The checksum is the two's complement of the low byte of the sum of byte
                        // count, address, type and data. For i = 0x20 and 0x1234: 2 + 32 + 0x12 +
                        // 0x34 = 104, 0x100 - 104 = 0x98, giving ":02002000123498".
                        chk_sum = 0x100 - chk_sum;
                        chk_sum = chk_sum & 0xFF;

                        oWrite.WriteLine(":0200" + rHex(i) + "00" + rHex(Msb) + rHex(Lsb) + rHex(chk_sum));
                    }
                    else
                    {
                        chk_sum = 1 + i + md_Declarations.Reg_Value[i, id];

                        chk_sum = 0x100 - chk_sum;
                        chk_sum = chk_sum & 0xFF;

                        // For i = 0x10 and value 0x2A the sum is 1 + 16 + 42 = 59, the checksum is
                        // 0x100 - 59 = 0xC5, and the line is ":010010002AC5".
                        oWrite.WriteLine(":0100" + rHex(i) + "00" + rHex(md_Declarations.Reg_Value[i, id]) + rHex(chk_sum));
                    }
                }
            }

            count = 0;
            // count grows for every row, written or not, so it equals i - 256 (4 at i = 260). The
            // record address comes from Ext_Add_Conv with "hex", and count enters the checksum
            // sums below.
            for (i = 256; i <= 405; i++)
            {
                if (Operators.ConditionalCompareObjectEqual(md_Declarations.Reg[i, 1], "RW", false))
                {
                    Get_Data(i, id);

                    if (Operators.ConditionalCompareObjectGreater(md_Declarations.Reg[i, 2], 1, false))
                    {
                        string binaryStr;
                        binaryStr = System.Convert.ToString(md_Declarations.Reg_Value[i, id], 2).PadLeft(16, '0');

                        chk_sum = 256 + count + System.Convert.ToInt32(Strings.Left(binaryStr, 8), 2) + (md_Declarations.Reg_Value[i, id] & 0xFF); /* LSB */

                        int Lsb = md_Declarations.Reg_Value[i, id] & 0xFF;
                        int Msb = System.Convert.ToInt32(Strings.Left(binaryStr, 8), 2);

                        chk_sum = 0x100 - chk_sum;
                        chk_sum = chk_sum & 0xFF;

                        oWrite.WriteLine(":02" + md_Conversion.Ext_Add_Conv(i, "hex") + "00" + rHex(Msb) + rHex(Lsb) + rHex(chk_sum));

                    }

                    else   // 1 register
                    {
                        chk_sum = 255 + count + md_Declarations.Reg_Value[i, id];

                        chk_sum = 0x100 - chk_sum;
                        chk_sum = chk_sum & 0xFF;

                        oWrite.WriteLine(":01" + md_Conversion.Ext_Add_Conv(i, "hex") + "00" + rHex(md_Declarations.Reg_Value[i, id]) + rHex(chk_sum));

                    }



                }
                count += 1;

            }
            oWrite.WriteLine(":00000001FF");
            oWrite.Close();
            oWrite.Dispose();
        }

        /// <summary>
        /// Formats as uppercase hex with at least two digits: 5 gives "05" and 0x2A gives "2A";
        /// values from 0x100 up keep all their digits.
        /// </summary>
        private static string rHex(long s)
        {
            string tempstr = null;
            if (s < 16)
                tempstr = "0" + Conversion.Hex(s);
            else
                tempstr = Conversion.Hex(s);

            return tempstr;
        }

        /// <summary>
        /// Adds one leading zero below 0x1000: 0xABC gives "0ABC" and 0x5 gives "05"; values from
        /// 0x1000 up are returned as they are.
        /// </summary>
        private static string rHex_word(long s)
        {
            string tempstr = null;
            if (s < 16 * 16 * 16)
                tempstr = "0" + Conversion.Hex(s);
            else
                tempstr = Conversion.Hex(s);

            return tempstr;
        }
    }
}
