/*
 * Converts between raw register fields of a device, reached through md_Aardvark_RALDAREN.I2C, and
 * the scaled engineering values kept in md_Declarations, where every array is indexed last by the
 * device number id. Get_Val reads one named setting, decodes it and stores the result. Set_Val
 * goes the other way: it takes the value from md_Declarations, encodes it and writes it over I2C.
 * The other static helpers do the arithmetic in both directions: two's-complement exponents,
 * mantissa times a power of two, divider ratios from Board, filter frequency and gain, and text
 * labels for display. Many conversions read other shared state, such as Board, SwitchFreq_Val,
 * CS_Range_Reg, Topo, ILIM_Sense, Filter_Freq_Reg and Dev_Type, so that state must be loaded
 * before any value that depends on it is converted.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
namespace ADP1047_Project;

internal class md_Conversion
{


    /// <summary>
    /// Fills the nominal scale arrays for one device, with index 0 holding the rough values and
    /// index 1 the fine ones, as the trailing comments label them. The five Get_Val calls at the
    /// top must run first, because the formulas below read HILine, LOLine, VIN_Exponent,
    /// CS_Range_Reg and CSAOCPF, which those reads refresh. Board[3] and Board[4] must already be
    /// loaded, and Board[4] must be nonzero because it is the divisor of the output ratio.
    /// </summary>
    public static void Cal_Nom(int id)
    {
        Get_Val("HILine thresh", id);
        Get_Val("LOLine thresh", id);
        Get_Val("VIN_Exponent", id);
        Get_Val("CS Range", id);
        Get_Val("csaocf thresh", id);

        // OPV_Nom[0] is the divider ratio (Board[3] + Board[4]) / Board[4]; Board[3] = 9 and
        // Board[4] = 1 give 10. The fine value on the next line is the same ratio times 1.55,
        // which is 15.5 in that example.
        md_Declarations.OPV_Nom[0, id] = (md_Declarations.Board[3, id] + md_Declarations.Board[4, id]) / md_Declarations.Board[4, id];                                //OVP Nominal
        md_Declarations.OPV_Nom[1, id] = (float)(((md_Declarations.Board[3, id] + md_Declarations.Board[4, id]) / md_Declarations.Board[4, id])*1.55);
        md_Declarations.IPI_Nom[0, id] = (float)(0.75 * md_Declarations.CSAOCPF[id]);                                       //Rough Nominal IPI for OCP
        // CS_Range already returns a value rounded to a whole number, so the extra two-decimal
        // rounding leaves it unchanged. The CS_Range_Reg it reads was set by the "CS Range" read
        // above.
        md_Declarations.IPI_Nom[1, id] = (float)Math.Round(CS_Range((int)Math.Round(md_Declarations.CS_Range_Reg[id]), id), 2);     //Finer Nominal IPI for current and power

        // The rough input voltage is the midpoint of the two line thresholds. HILine 380 and
        // LOLine 180 give 280.
        md_Declarations.IPV_Nom[0, id] = (md_Declarations.HILine[id] + md_Declarations.LOLine[id]) / 2;                 //Rough Nominal IPV for OCP
        // The fine input voltage is 256 × 2^(VIN_Exponent + 3). An exponent of −3 gives 256 and −1
        // gives 1024, so each step of the exponent doubles the nominal.
        md_Declarations.IPV_Nom[1, id] = (float)((256) * Math.Pow(2, md_Declarations.VIN_Exponent[id] + 3));            //Fine Nominal IPV for current and power

        // Power nominals are current times voltage at the same index, so they must be computed
        // after both the IPI_Nom and IPV_Nom entries above. With the rough values 0.75 × CSAOCPF
        // and the line midpoint, a CSAOCPF of 14.14 and a midpoint of 280 give about 2969.
        md_Declarations.IPP_Nom[0, id] = md_Declarations.IPI_Nom[0, id] * md_Declarations.IPV_Nom[0, id];               //Rough Nominal Power
        md_Declarations.IPP_Nom[1, id] = md_Declarations.IPI_Nom[1, id] * md_Declarations.IPV_Nom[1, id];               //Fine Nominal Power
        // The frequency and period nominals do not depend on any register. Index 0 of each is
        // zeroed, and index 1 gets a fixed constant: 41779.2 × 10^−3 = 41.7792 for the period and
        // 200 for the frequency.
        md_Declarations.Freq_Nom[0, id] = 0;                                                                            //Nominal Frequency
        md_Declarations.Period_Nom[1, id] = (float)(41779.2 * Math.Pow(10, -3));                                        //Nominal Period in ms
        md_Declarations.Period_Nom[0, id] = 0;                                                                          //Nominal period
        md_Declarations.Freq_Nom[1, id] = 200;                                                                          //Nominal switching frequency in kHz
    }

    /// <summary>
    /// Overwrites the rough (index 0) nominals with board and setpoint values instead of
    /// register-derived ones: input voltage from Board[14], input current from Board[16], their
    /// product as power, and output voltage from VOUT_Set. Whichever of Cal_Nom and Cal_Limits runs
    /// last decides these index 0 entries. Get_Val "VOUT_Set" must have run first for the output
    /// value to be current. The index 1 entries keep what Cal_Nom set.
    /// </summary>
    public static void Cal_Limits(int id)
    {
        md_Declarations.IPV_Nom[0, id] = md_Declarations.Board[14, id];                 //Rough Nominal IPV for OCP
        md_Declarations.IPI_Nom[0, id] = md_Declarations.Board[16, id];
        md_Declarations.IPP_Nom[0, id] = md_Declarations.Board[14, id] * md_Declarations.Board[16, id];

        md_Declarations.OPV_Nom[0, id] = md_Declarations.VOUT_Set[id];
    }

    /// <summary>
    /// Reads the setting named by Cntrl_Indi for device id and stores the decoded result in
    /// md_Declarations. Each I2C call passes the register address, "R", the top and bottom bit of
    /// the field, and intA by reference to receive the field. Where a case makes several calls,
    /// each call overwrites In_Range, so the returned flag reflects only the last transfer of that
    /// case. A null name becomes the empty string, and a name that matches no case does no transfer
    /// and returns false.
    /// </summary>
    public static bool Get_Val(string Cntrl_Indi, int id) //Getting registers
    {
        bool In_Range = false;
        int intA = 0;
        float floatA;
        // Scratch bits for the flag cases. Each register read refills entries 0 to 7, so bits from
        // an earlier register never carry into a later mapping.
        int[] temp = new int[9];
        float tempA;
        switch (Cntrl_Indi ?? "")
        {
            // Decodes the status word and several status bytes into Status_Word, Flags and
            // Fault_Flags using one register layout. "Flagsi" fills the same Flags and Fault_Flags
            // indices from a different set of registers, so whichever of the two cases runs last
            // decides those entries.
            case "Flags":
                {
                    // A 16-bit field is read here, and the loop below splits it into
                    // Status_Word[0..15], with bit i going to index i.
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 121, "R", 15, 0, ref intA);
                    // Masking with 2^i and then dividing by 2^i yields 0 or 1 for bit i. For intA
                    // = 5, indices 0 and 2 become 1 and all the others become 0.
                    for (int i = 0, loopTo = 15; i <= loopTo; i++)
                        md_Declarations.Status_Word[i, id] = (int)Math.Round((intA & (long)Math.Round(Math.Pow(2, i))) / Math.Pow(2, i));

                    // Only bits 7 and 6 of this byte are kept, as Fault_Flags[0] and Flags[0].
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 125, "R", 7, 0, ref intA);
                    for (var i = 0; i <= 7; i++)
                        temp[i] = (int)Math.Round((intA & (long)Math.Round(Math.Pow(2, i))) / Math.Pow(2, i));
                    md_Declarations.Fault_Flags[0, id] = temp[7];
                    md_Declarations.Flags[0, id] = temp[6];

                    // Each following block reads one byte, splits it into temp[0..7] the same way,
                    // and scatters chosen bits to fixed Flags and Fault_Flags indices. Bits not
                    // named in a block are dropped; here bit 7 is not used.
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65153, "R", 7, 0, ref intA);
                    for (var i = 0; i <= 7; i++)
                        temp[i] = (int)Math.Round((intA & (long)Math.Round(Math.Pow(2, i))) / Math.Pow(2, i));
                    md_Declarations.Flags[1, id] = temp[0];
                    md_Declarations.Flags[2, id] = temp[6];
                    md_Declarations.Flags[3, id] = temp[5];
                    md_Declarations.Flags[4, id] = temp[4];
                    md_Declarations.Flags[9, id] = temp[1];
                    md_Declarations.Flags[12, id] = temp[3];
                    md_Declarations.Fault_Flags[6, id] = temp[2];

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65152, "R", 7, 0, ref intA);
                    for (var i = 0; i <= 7; i++)
                        temp[i] = (int)Math.Round((intA & (long)Math.Round(Math.Pow(2, i))) / Math.Pow(2, i));
                    md_Declarations.Flags[6, id] = temp[7];
                    md_Declarations.Flags[7, id] = temp[6];
                    md_Declarations.Flags[8, id] = temp[1];
                    md_Declarations.Flags[13, id] = temp[2];
                    md_Declarations.Flags[16, id] = temp[3];
                    md_Declarations.Fault_Flags[8, id] = temp[5];
                    md_Declarations.Fault_Flags[7, id] = temp[4];
                    md_Declarations.Flags[21, id] = temp[0];

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65154, "R", 7, 0, ref intA);
                    for (var i = 0; i <= 7; i++)
                        temp[i] = (int)Math.Round((intA & (long)Math.Round(Math.Pow(2, i))) / Math.Pow(2, i));
                    md_Declarations.Flags[5, id] = temp[4];
                    md_Declarations.Fault_Flags[9, id] = temp[2];
                    md_Declarations.Flags[14, id] = temp[3];
                    md_Declarations.Flags[20, id] = temp[5];
                    md_Declarations.Fault_Flags[10, id] = temp[1];

                    // Fault_Flags[1], [2] and [3] come from bits 4, 7 and 2 of this byte. In
                    // "Flagsi" the same three entries come from bit 5 of 65176 and bits 7 and 2 of
                    // 65177.
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 124, "R", 7, 0, ref intA);
                    for (var i = 0; i <= 7; i++)
                        temp[i] = (int)Math.Round((intA & (long)Math.Round(Math.Pow(2, i))) / Math.Pow(2, i));
                    md_Declarations.Flags[10, id] = temp[3];
                    md_Declarations.Flags[11, id] = temp[5];
                    md_Declarations.Flags[15, id] = temp[0];
                    md_Declarations.Flags[17, id] = temp[1];
                    md_Declarations.Fault_Flags[1, id] = temp[4];
                    md_Declarations.Fault_Flags[2, id] = temp[7];
                    md_Declarations.Fault_Flags[3, id] = temp[2];

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 122, "R", 7, 0, ref intA);
                    for (var i = 0; i <= 7; i++)
                        temp[i] = (int)Math.Round((intA & (long)Math.Round(Math.Pow(2, i))) / Math.Pow(2, i));
                    md_Declarations.Flags[18, id] = temp[5];
                    md_Declarations.Flags[19, id] = temp[6];
                    md_Declarations.Fault_Flags[4, id] = temp[4];
                    md_Declarations.Fault_Flags[5, id] = temp[7];

                    break;
                }

            // Alternative layout. The status word is read exactly as in "Flags", then six bytes at
            // consecutive addresses 65174 to 65179 are split and scattered. Here Flags[0] comes
            // from bit 7 and Fault_Flags[0] from bit 6, the reverse of the "Flags" case.
            case "Flagsi":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 121, "R", 15, 0, ref intA);
                    for (int i = 0, loopTo1 = 15; i <= loopTo1; i++)
                        md_Declarations.Status_Word[i, id] = (int)Math.Round((intA & (long)Math.Round(Math.Pow(2, i))) / Math.Pow(2, i));

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65174, "R", 7, 0, ref intA);
                    for (var i = 0; i <= 7; i++)
                        temp[i] = (int)Math.Round((intA & (long)Math.Round(Math.Pow(2, i))) / Math.Pow(2, i));
                    md_Declarations.Flags[1, id] = temp[0];
                    md_Declarations.Flags[0, id] = temp[7];
                    md_Declarations.Fault_Flags[0, id] = temp[6];

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65175, "R", 7, 0, ref intA);
                    for (var i = 0; i <= 7; i++)
                        temp[i] = (int)Math.Round((intA & (long)Math.Round(Math.Pow(2, i))) / Math.Pow(2, i));
                    // This byte maps in descending order: bit 7 goes to Flags[2] and so on down to
                    // bit 0, which goes to Flags[9].
                    md_Declarations.Flags[2, id] = temp[7];
                    md_Declarations.Flags[3, id] = temp[6];
                    md_Declarations.Flags[4, id] = temp[5];
                    md_Declarations.Flags[5, id] = temp[4];
                    md_Declarations.Flags[6, id] = temp[3];
                    md_Declarations.Flags[7, id] = temp[2];
                    md_Declarations.Flags[8, id] = temp[1];
                    md_Declarations.Flags[9, id] = temp[0];

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65176, "R", 7, 0, ref intA);
                    for (var i = 0; i <= 7; i++)
                        temp[i] = (int)Math.Round((intA & (long)Math.Round(Math.Pow(2, i))) / Math.Pow(2, i));
                    md_Declarations.Flags[10, id] = temp[6];
                    md_Declarations.Flags[11, id] = temp[4];
                    md_Declarations.Flags[12, id] = temp[3];
                    md_Declarations.Flags[13, id] = temp[2];
                    md_Declarations.Fault_Flags[9, id] = temp[0];
                    md_Declarations.Fault_Flags[1, id] = temp[5];

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65177, "R", 7, 0, ref intA);
                    for (var i = 0; i <= 7; i++)
                        temp[i] = (int)Math.Round((intA & (long)Math.Round(Math.Pow(2, i))) / Math.Pow(2, i));
                    md_Declarations.Flags[14, id] = temp[6];
                    md_Declarations.Flags[15, id] = temp[5];
                    md_Declarations.Flags[16, id] = temp[4];
                    md_Declarations.Flags[17, id] = temp[3];
                    md_Declarations.Fault_Flags[6, id] = temp[1];
                    md_Declarations.Fault_Flags[2, id] = temp[7];
                    md_Declarations.Fault_Flags[3, id] = temp[2];

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65178, "R", 7, 0, ref intA);
                    for (var i = 0; i <= 7; i++)
                        temp[i] = (int)Math.Round((intA & (long)Math.Round(Math.Pow(2, i))) / Math.Pow(2, i));
                    md_Declarations.Fault_Flags[8, id] = temp[7];
                    md_Declarations.Fault_Flags[7, id] = temp[6];
                    md_Declarations.Flags[18, id] = temp[4];
                    md_Declarations.Flags[19, id] = temp[3];
                    md_Declarations.Fault_Flags[4, id] = temp[5];
                    md_Declarations.Fault_Flags[5, id] = temp[2];

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65179, "R", 7, 0, ref intA);
                    for (var i = 0; i <= 7; i++)
                        temp[i] = (int)Math.Round((intA & (long)Math.Round(Math.Pow(2, i))) / Math.Pow(2, i));
                    md_Declarations.Flags[20, id] = temp[2];
                    md_Declarations.Fault_Flags[10, id] = temp[1];
                    md_Declarations.Flags[21, id] = temp[0];

                    break;
                }

            // Unlike the flag cases above, the bits go into the array in reversed order: bit i
            // lands at index 7 − i, so Flags1[0] holds bit 7 and Flags1[7] holds bit 0. Flags2 and
            // Flags3 below use the same reversal on the next two addresses.
            case "Flags1":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65025, "R", 7, 0, ref intA);
                    for (int i = 0, loopTo2 = 7; i <= loopTo2; i++)
                        // intarray holds bit array
                        md_Declarations.Flags1[7 - i, id] = (int)Math.Round((intA & (long)Math.Round(Math.Pow(2, i))) / Math.Pow(2, i));
                    break;
                }

            case "Flags2":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65026, "R", 7, 0, ref intA);
                    for (int i = 0, loopTo3 = 7; i <= loopTo3; i++)
                        md_Declarations.Flags2[7 - i, id] = (int)Math.Round((intA & (long)Math.Round(Math.Pow(2, i))) / Math.Pow(2, i));
                    break;
                }

            case "Flags3":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65027, "R", 7, 0, ref intA);
                    for (int i = 0, loopTo4 = 7; i <= loopTo4; i++)
                        md_Declarations.Flags3[7 - i, id] = (int)Math.Round((intA & (long)Math.Round(Math.Pow(2, i))) / Math.Pow(2, i));
                    break;
                }

            // Linear-format decode. The 3-bit exponent in bits 13..11 is read first and made
            // signed by Compliment. Then the 11-bit mantissa in bits 10..0 is read, and the value
            // is mantissa × 2^exponent. An exponent field of 6 becomes −2, so a mantissa of 400
            // yields 100.
            case "IPV":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 136, "R", 13, 11, ref intA);

                    // The exponent is saved in floatA before the second read, because intA is
                    // reused and is overwritten by the mantissa.
                    floatA = Compliment("G", intA, 3);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 136, "R", 10, 0, ref intA);
                    md_Declarations.IPV_Val[id] = (float)(intA * Math.Pow(2, floatA));
                    break;
                }

            // Both results come from the same count: period = count × 0.16384 and frequency = 1 /
            // (count × 163.84 × 10^−6), so period times frequency is 1000. A count of 100 gives
            // 16.384 and 61.04. A count of 0 divides one by zero in double arithmetic, which gives
            // positive infinity.
            case "IPFreq":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65157, "R", 7, 0, ref intA);

                    md_Declarations.IPPeriod_val[id] = (float)(intA * 163.84 * Math.Pow(10, -3));
                    md_Declarations.IPFreq_Val[id] = (float)(1 / (intA * 163.84 * Math.Pow(10, -6)));
                    break;
                }


            // Same decode with a 5-bit exponent in bits 15..11, so Compliment is given 5 bits. A
            // field of 30 becomes −2, and fields up to 16 stay positive.
            case "IPI":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 137, "R", 15, 11, ref intA);
                    floatA = Compliment("G", intA, 5);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 137, "R", 10, 0, ref intA);
                    md_Declarations.IPI_Val[id] = (float)(intA * Math.Pow(2, floatA));
                    break;
                }

            // OPV here and IPP below use the same 3-bit-exponent layout as IPV, each on its own
            // register.
            case "OPV":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 139, "R", 13, 11, ref intA);
                    floatA = Compliment("G", intA, 3);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 139, "R", 10, 0, ref intA);
                    md_Declarations.OPV_Val[id] = (float)(intA * Math.Pow(2, floatA));
                    break;
                }

            case "IPP":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 151, "R", 13, 11, ref intA);
                    floatA = Compliment("G", intA, 3);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 151, "R", 10, 0, ref intA);
                    md_Declarations.IPP_Val[id] = (float)(intA * Math.Pow(2, floatA));
                    break;
                }

            // The 12-bit field in bits 15..4 is scaled by 1600/4096, so 2048 reads as 800 and the
            // full-scale 4095 reads as about 1599.6.
            case "Temp":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65158, "R", 15, 4, ref intA);
                    md_Declarations.Temp_Val[id] = (float)(intA * 1600 / 4096d);
                    break;
                }

            // Does no transfer, so In_Range keeps its initial false and nothing in md_Declarations
            // changes.
            case "Mod":
                {
                    break;
                }

            // Keeps both the raw 6-bit code, which Set_Val writes back unchanged, and the
            // SF_Conversion result. SwitchFreq_Val feeds Reg_2_Freq, Reg_2_Gain and the loop-gain
            // conversions. This case must therefore run before the current-filter cases if their
            // converted values are to match the present frequency.
            case "SwitchFreq":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65051, "R", 5, 0, ref intA);
                    md_Declarations.SwitchFreq_Reg[id] = intA;
                    md_Declarations.SwitchFreq_Val[id] = SF_Conversion(intA);
                    break;
                }


            // Builds a 10-bit count from two registers. The byte at the first address supplies the
            // upper eight bits, multiplied by 4, and bits 3..2 of the next address supply the
            // lower two. The count is scaled by 40/1000, so a byte of 100 and a low field of 2
            // give 402 × 0.04 = 16.08. OUTA_F, OUTB_R and OUTB_F below do the same on the
            // following address pairs.
            case "OUTA_R":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65036, "R", 7, 0, ref intA);
                    // intA is reused for the second read, so the high part is kept in floatA
                    // before that read.
                    floatA = intA * 4;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65037, "R", 3, 2, ref intA);
                    floatA = floatA + intA;
                    md_Declarations.OUTA_T[0, id] = 40 * floatA / 1000;
                    break;
                }


            case "OUTA_F":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65038, "R", 7, 0, ref intA);
                    floatA = intA * 4;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65039, "R", 3, 2, ref intA);
                    floatA = floatA + intA;
                    md_Declarations.OUTA_T[1, id] = 40 * floatA / 1000;
                    break;
                }


            case "OUTB_R":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65040, "R", 7, 0, ref intA);
                    floatA = intA * 4;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65041, "R", 3, 2, ref intA);
                    floatA = floatA + intA;
                    md_Declarations.OUTB_T[0, id] = 40 * floatA / 1000;
                    break;
                }


            case "OUTB_F":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65042, "R", 7, 0, ref intA);
                    floatA = intA * 4;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65043, "R", 3, 2, ref intA);
                    floatA = floatA + intA;
                    md_Declarations.OUTB_T[1, id] = 40 * floatA / 1000;
                    break;
                }


            // Checks bit 1 of four registers spaced two apart: 65037, 65039, 65041 and 65043. Bits
            // 3..2 of these same registers hold the low part of the OUTA and OUTB times. The loop
            // counter is a float, so it is rounded both for the address and for the ModE index
            // 0..3.
            case "ModE":
                {
                    floatA = 0;
                    while (floatA <= 3)
                    {
                        In_Range = md_Aardvark_RALDAREN.I2C(id, (int)Math.Round(65037 + floatA * 2, 0), "R", 1, 1, ref intA);
                        if (intA == 1)
                        {
                            md_Declarations.ModE[(int)Math.Round(floatA), id] = true;
                        }
                        else
                        {
                            md_Declarations.ModE[(int)Math.Round(floatA), id] = false;
                        }

                        floatA = floatA + 1;
                    }

                    break;
                }

            // Same four registers as ModE, but bit 0. Any value other than 1 stores false.
            case "ModS":
                {
                    floatA = 0;
                    while (floatA <= 3)
                    {
                        In_Range = md_Aardvark_RALDAREN.I2C(id, (int)Math.Round(65037 + floatA * 2, 0), "R", 0, 0, ref intA);
                        if (intA == 1)
                        {
                            md_Declarations.ModS[(int)Math.Round(floatA), id] = true;
                        }
                        else
                        {
                            md_Declarations.ModS[(int)Math.Round(floatA), id] = false;
                        }
                        floatA = floatA + 1;
                    }
                    break;
                }


            // Reads bits 2..1 of 65044 as one 2-bit value and splits it into two booleans: the
            // value's bit 0 goes to PWMD[0] and its bit 1 to PWMD[1]. The same register also
            // carries the Topo field in bit 4 and the bit 0 that Set_Val "Go" writes.
            case "PWMD":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65044, "R", 2, 1, ref intA);
                    floatA = 0;
                    while (floatA <= 1)
                    {
                        tempA = (float)((intA & (long)Math.Round(Math.Pow(2, floatA))) / Math.Pow(2, floatA));
                        md_Declarations.PWMD[(int)Math.Round(floatA), id] = Conversions.ToBoolean(Interaction.IIf(tempA == 1f, true, false));
                        floatA = floatA + 1;
                    }

                    break;
                }

            // Register 65103 is shared by several one-bit settings, each read and written as its
            // own field: bit 0 here, bit 1 SyncE, bit 2 Smart volt, bit 3 Smart Freq E, bit 4
            // Phase_Shed and bit 6 I Feed Foward.
            case "Freq Dith":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65103, "R", 0, 0, ref intA);
                    md_Declarations.Freq_Dith[id] = Conversions.ToBoolean(Interaction.IIf(intA == 0, false, true));
                    break;
                }

            case "Freq Dith time":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65053, "R", 6, 0, ref intA);
                    md_Declarations.Freq_Dith_time[id] = intA;
                    break;
                }

            // Register 65091 holds the enable in bit 7 and the 7-bit gain in bits 6..0, which are
            // read as separate fields.
            case "Ibal Enable":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65091, "R", 7, 7, ref intA);
                    md_Declarations.Ibal_Enable[id] = Conversions.ToBoolean(Interaction.IIf(intA == 0, false, true));
                    break;
                }

            case "Ibal Gain":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65091, "R", 6, 0, ref intA);
                    md_Declarations.Ibal_Gain[id] = intA;
                    break;
                }

            case "Smart Freq T":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65052, "R", 5, 0, ref intA);
                    md_Declarations.Smart_freq_T[id] = intA;
                    break;
                }

            case "Smart Freq E":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65103, "R", 3, 3, ref intA);
                    md_Declarations.Smart_freq_E[id] = Conversions.ToBoolean(Interaction.IIf(intA == 1, true, false));
                    break;
                }

            // First_Flag_Conv turns the low nibble of 65031 into a fault name here, and the high
            // nibble in Previous_Flag below. Codes 0 and 12 to 15 give "No Fault".
            case "First_Flag":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65031, "R", 3, 0, ref intA);
                    md_Declarations.First_Flag[id] = First_Flag_Conv(intA, id);
                    break;
                }

            case "Previous_Flag":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65031, "R", 7, 4, ref intA);
                    md_Declarations.Previous_Flag[id] = First_Flag_Conv(intA, id);
                    break;
                }

            // Min ON and Min OFF share register 65045 as its upper and lower nibbles, each stored
            // raw.
            case "Min ON":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65045, "R", 7, 4, ref intA);
                    md_Declarations.Min_ON[id] = intA;
                    break;
                }

            case "Min OFF":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65045, "R", 3, 0, ref intA);
                    md_Declarations.Min_OFF[id] = intA;
                    break;
                }
            // The stored value is the inverse of the bit: a register bit of 1 stores 0 and a 0
            // stores 1, and Set_Val inverts it again. FOCP chooses its formula from this stored
            // value, so this case must run before "csfocf thresh".
            case "ILIM Sense":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65086, "R", 7, 7, ref intA);
                    md_Declarations.ILIM_Sense[id] = Conversions.ToInteger(Interaction.IIf(intA == 1, 0, 1));        // 0 = DS sense for LLM, 1 = ILIM sense for current averaging reconstruction
                    break;
                }

            // Bit 4 of 65044 is stored raw. On devices whose Dev_Type is not "ADP1047", CS_Range,
            // FOCP and Low_Pow_Th use Board[15] as a divisor when this value is 1.
            case "Topo":
                {
                    // The question being asked is Flyback or Forward

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65044, "R", 4, 4, ref intA);
                    md_Declarations.Topo[id] = intA;
                    break;
                }

            // Each filter case stores the raw byte in the *_Reg array and the converted value at
            // the same index: 0 current, 1 current hi, 2 voltage, 3 voltage fast, 4 current LL, 5
            // current hi LL. The conversion type picks the reference frequency in Reg_2_Freq and
            // Reg_2_Gain. Types 0, 1, 4 and 5 use SwitchFreq_Val × 1000, type 2 uses 120 and type
            // 3 uses 1500.
            case "Filter Freq Current":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65066, "R", 7, 0, ref intA);
                    md_Declarations.Filter_Freq_Reg[0, id] = intA;
                    md_Declarations.Filter_Freq[0, id] = Reg_2_Freq(intA, id, 0);
                    break;
                }

            // Reg_2_Gain also reads Filter_Freq_Reg at the same index, so the matching frequency
            // case must run first for the gain to reflect the present filter frequency.
            case "Filter Gain Current":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65065, "R", 7, 0, ref intA);
                    md_Declarations.Filter_Gain_Reg[0, id] = intA;
                    md_Declarations.Filter_Gain[0, id] = Reg_2_Gain(intA, id, 0);
                    break;
                }

            case "Filter Freq Current Hi":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65068, "R", 7, 0, ref intA);
                    md_Declarations.Filter_Freq_Reg[1, id] = intA;
                    md_Declarations.Filter_Freq[1, id] = Reg_2_Freq(intA, id, 1);
                    break;
                }

            case "Filter Gain Current Hi":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65067, "R", 7, 0, ref intA);
                    md_Declarations.Filter_Gain_Reg[1, id] = intA;
                    md_Declarations.Filter_Gain[1, id] = Reg_2_Gain(intA, id, 1);
                    break;
                }

            // The LL frequency is converted with type 0 but stored at index 4. Types 0 and 4 pick
            // the same switching-frequency reference in Reg_2_Freq, so the result equals a type 4
            // conversion. The Hi LL frequency below uses type 1 at index 5 for the same reason.
            case "Filter Freq Current LL":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65169, "R", 7, 0, ref intA);
                    md_Declarations.Filter_Freq_Reg[4, id] = intA;
                    md_Declarations.Filter_Freq[4, id] = Reg_2_Freq(intA, id, 0);
                    break;
                }

            // The gain conversion must use type 4, not 0, because Reg_2_Gain reads Filter_Freq_Reg
            // at the type index. Type 4 therefore pairs the gain with the LL frequency code.
            case "Filter Gain Current LL":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65168, "R", 7, 0, ref intA);
                    md_Declarations.Filter_Gain_Reg[4, id] = intA;
                    md_Declarations.Filter_Gain[4, id] = Reg_2_Gain(intA, id, 4);
                    break;
                }

            case "Filter Freq Current Hi LL":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65171, "R", 7, 0, ref intA);
                    md_Declarations.Filter_Freq_Reg[5, id] = intA;
                    md_Declarations.Filter_Freq[5, id] = Reg_2_Freq(intA, id, 1);
                    break;
                }

            case "Filter Gain Current Hi LL":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65170, "R", 7, 0, ref intA);
                    md_Declarations.Filter_Gain_Reg[5, id] = intA;
                    md_Declarations.Filter_Gain[5, id] = Reg_2_Gain(intA, id, 5);
                    break;
                }

            // Type 2 fixes the reference at 120 whatever the switching frequency. A raw byte of
            // 128 gives (512 − 256) × 120 / (384 × 2π) ≈ 12.73.
            case "Filter Freq Voltage":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65057, "R", 7, 0, ref intA);
                    md_Declarations.Filter_Freq_Reg[2, id] = intA;
                    md_Declarations.Filter_Freq[2, id] = Reg_2_Freq(intA, id, 2);
                    break;
                }

            case "Filter Gain Voltage":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65056, "R", 7, 0, ref intA);
                    md_Declarations.Filter_Gain_Reg[2, id] = intA;
                    md_Declarations.Filter_Gain[2, id] = Reg_2_Gain(intA, id, 2);
                    break;
                }

            case "Filter Freq Voltage Fast":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65059, "R", 7, 0, ref intA);
                    md_Declarations.Filter_Freq_Reg[3, id] = intA;
                    md_Declarations.Filter_Freq[3, id] = Reg_2_Freq(intA, id, 3);
                    break;
                }

            case "Filter Gain Voltage Fast":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65058, "R", 7, 0, ref intA);
                    md_Declarations.Filter_Gain_Reg[3, id] = intA;
                    md_Declarations.Filter_Gain[3, id] = Reg_2_Gain(intA, id, 3);
                    break;
                }

            // Each fault-response register here is split into three fields stored in one array:
            // bits 2..0 at index 0, bits 7..6 at index 1 and bits 5..3 at index 2. The same layout
            // is used below for registers 69, 80, 86, 90 and 92, and Set_Val writes the fields
            // back in the same order.
            case "VOUTOV Flag":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65, "R", 2, 0, ref intA);
                    md_Declarations.VOUTOV_F[0, id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65, "R", 7, 6, ref intA);
                    md_Declarations.VOUTOV_F[1, id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65, "R", 5, 3, ref intA);
                    md_Declarations.VOUTOV_F[2, id] = intA;
                    break;
                }

            case "VOUTUV Flag":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 69, "R", 2, 0, ref intA);
                    md_Declarations.VOUTUV_F[0, id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 69, "R", 7, 6, ref intA);
                    md_Declarations.VOUTUV_F[1, id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 69, "R", 5, 3, ref intA);
                    md_Declarations.VOUTUV_F[2, id] = intA;
                    break;
                }

            // The "OT FAULT Response", "OT FAULT Retry" and "OT FAULT Delay" cases read these same
            // three fields of register 80, but store them in OT_RES, OT_RETRY and OT_DELAY instead
            // of OT_F.
            case "OT Flag":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 80, "R", 2, 0, ref intA);
                    md_Declarations.OT_F[0, id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 80, "R", 7, 6, ref intA);
                    md_Declarations.OT_F[1, id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 80, "R", 5, 3, ref intA);
                    md_Declarations.OT_F[2, id] = intA;
                    break;
                }

            case "VINOV Flag":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 86, "R", 2, 0, ref intA);
                    md_Declarations.VINOV_F[0, id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 86, "R", 7, 6, ref intA);
                    md_Declarations.VINOV_F[1, id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 86, "R", 5, 3, ref intA);
                    md_Declarations.VINOV_F[2, id] = intA;
                    break;
                }

            case "VINUV Flag":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 90, "R", 2, 0, ref intA);
                    md_Declarations.VINUV_F[0, id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 90, "R", 7, 6, ref intA);
                    md_Declarations.VINUV_F[1, id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 90, "R", 5, 3, ref intA);
                    md_Declarations.VINUV_F[2, id] = intA;
                    break;
                }

            case "IINOC Flag":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 92, "R", 2, 0, ref intA);
                    md_Declarations.IINOC_F[0, id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 92, "R", 7, 6, ref intA);
                    md_Declarations.IINOC_F[1, id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 92, "R", 5, 3, ref intA);
                    md_Declarations.IINOC_F[2, id] = intA;
                    break;
                }

            // Reads four fields from two registers. Fast_OCP with "G" then merges FOCP_F2[0] and
            // FOCP_F2[1] into the single index FOCP_F[1], so that call must follow the two 65024
            // reads. FOCP_F[1] is not read from a register here; it is derived.
            case "FOCP Flag":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65085, "R", 4, 3, ref intA);
                    md_Declarations.FOCP_F[0, id] = intA;

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65024, "R", 7, 6, ref intA);
                    md_Declarations.FOCP_F2[0, id] = intA;

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65024, "R", 5, 4, ref intA);
                    md_Declarations.FOCP_F2[1, id] = intA;

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65085, "R", 2, 0, ref intA);
                    md_Declarations.FOCP_F[2, id] = intA;

                    // Fast_OCP takes both of its arguments by reference, so the mode letter is
                    // placed in a local variable first.
                    string cntrl_indi = "G";
                    Fast_OCP(ref id, ref cntrl_indi);

                    break;
                }

            // Index 2 has no register source and is cleared to 0 on every read.
            case "FOVP Flag":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65073, "R", 1, 0, ref intA);

                    md_Declarations.FOVP_F[0, id] = intA;

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65025, "R", 7, 6, ref intA);

                    md_Declarations.FOVP_F[1, id] = intA;

                    md_Declarations.FOVP_F[2, id] = 0;
                    break;
                }

            // Only index 1 comes from the device. Index 2 is cleared, and index 0 keeps whatever
            // it held before.
            case "OLP Flag":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65026, "R", 7, 6, ref intA);

                    md_Declarations.OLP_F[1, id] = intA;

                    md_Declarations.OLP_F[2, id] = 0;
                    break;
                }

            // Four single bits of 65027 go to indices 0 to 3 in the order bit 1, bit 0, bit 2, bit
            // 6. The next case uses the same order on 65028 for VDDVCORE_F.
            case "VDDOV Flag":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65027, "R", 1, 1, ref intA);
                    md_Declarations.VDDOV_F[0, id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65027, "R", 0, 0, ref intA);
                    md_Declarations.VDDOV_F[1, id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65027, "R", 2, 2, ref intA);
                    md_Declarations.VDDOV_F[2, id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65027, "R", 6, 6, ref intA);
                    md_Declarations.VDDOV_F[3, id] = intA;

                    break;
                }

            case "VDDOV_F Flag":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65028, "R", 1, 1, ref intA);
                    md_Declarations.VDDVCORE_F[0, id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65028, "R", 0, 0, ref intA);
                    md_Declarations.VDDVCORE_F[1, id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65028, "R", 2, 2, ref intA);
                    md_Declarations.VDDVCORE_F[2, id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65028, "R", 6, 6, ref intA);
                    md_Declarations.VDDVCORE_F[3, id] = intA;

                    break;
                }

            // Splits the byte into eight booleans, with bit i going to Disable_F[i], using the
            // same mask-and-divide method as the flag cases. A byte of 3 sets entries 0 and 1.
            case "Disable F":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65032, "R", 7, 0, ref intA);
                    floatA = 0;
                    while (floatA <= 7)
                    {
                        tempA = (float)((intA & (long)Math.Round(Math.Pow(2, floatA))) / Math.Pow(2, floatA));
                        md_Declarations.Disable_F[(int)Math.Round(floatA), id] = Conversions.ToBoolean(Interaction.IIf(tempA == 1f, true, false));
                        floatA = floatA + 1;
                    }

                    break;
                }

            case "Blank Fast OCP":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65033, "R", 0, 0, ref intA);
                    md_Declarations.Flag_SD[id] = Conversions.ToBoolean(Interaction.IIf(intA == 0, false, true));
                    break;
                }

            // Linear decode where the 3-bit exponent and the 11-bit mantissa share register 85.
            // The product is rounded to a whole number before it is stored, so fractional
            // thresholds are lost. The vinuvf, vinuvw, vinon and vinoff cases below do the same on
            // registers 89, 88, 53 and 54.
            case "vinovf thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 85, "R", 13, 11, ref intA);
                    floatA = Compliment("G", intA, 3);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 85, "R", 10, 0, ref intA);
                    md_Declarations.VINOVF[id] = (float)Math.Round(intA * Math.Pow(2, floatA), 0);
                    break;
                }

            case "vinuvf thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 89, "R", 13, 11, ref intA);
                    floatA = Compliment("G", intA, 3);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 89, "R", 10, 0, ref intA);
                    md_Declarations.VINUVF[id] = (float)Math.Round(intA * Math.Pow(2, floatA), 0);
                    break;
                }

            // The hysteresis point is the threshold mantissa from register 89 plus the byte offset
            // from 65105, scaled by the same exponent. VINUVF_max is 252 scaled by that exponent.
            // For exponent −1, mantissa 200 and offset 10, this gives 210 × 0.5 = 105 and a
            // maximum of 126.
            case "vinuvf hyst":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 89, "R", 13, 11, ref intA);
                    floatA = Compliment("G", intA, 3);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 89, "R", 10, 0, ref intA);
                    // The mantissa is saved in tempA because the offset read reuses intA.
                    tempA = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65105, "R", 7, 0, ref intA);
                    md_Declarations.VINUVF_hyst[id] = (float)Math.Round((tempA + intA) * Math.Pow(2, floatA), 0);
                    md_Declarations.VINUVF_max[id] = (float)Math.Round(252 * Math.Pow(2, floatA), 0);
                    break;
                }

            case "vinuvw thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 88, "R", 13, 11, ref intA);
                    floatA = Compliment("G", intA, 3);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 88, "R", 10, 0, ref intA);
                    md_Declarations.VINUVW[id] = (float)Math.Round(intA * Math.Pow(2, floatA), 0);
                    break;
                }

            case "vinon thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 53, "R", 13, 11, ref intA);
                    floatA = Compliment("G", intA, 3);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 53, "R", 10, 0, ref intA);
                    md_Declarations.VINON[id] = (float)Math.Round(intA * Math.Pow(2, floatA), 0);
                    break;
                }

            case "vinoff thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 54, "R", 13, 11, ref intA);
                    floatA = Compliment("G", intA, 3);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 54, "R", 10, 0, ref intA);
                    md_Declarations.VINOFF[id] = (float)Math.Round(intA * Math.Pow(2, floatA), 0);
                    break;
                }

            // HL_Line converts the byte through the Board[1]/Board[2] divider in 256 steps. LOLine
            // below uses the same conversion on 65078.
            case "HILine thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65077, "R", 7, 0, ref intA);
                    md_Declarations.HILine[id] = HL_Line(intA, id, "G");
                    break;
                }

            case "LOLine thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65078, "R", 7, 0, ref intA);
                    md_Declarations.LOLine[id] = HL_Line(intA, id, "G");
                    break;
                }

            // The 12-bit field uses SHL_Line, which works in 4096 steps instead of 256.
            case "SHILine thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65099, "R", 11, 0, ref intA);
                    md_Declarations.SHILine[id] = SHL_Line(intA, id, "G");
                    break;
                }

            // The low-line threshold is stored as an offset below the high-line code. The byte at
            // 65101 is subtracted from the 12-bit code at 65099, a negative difference is clamped
            // to 0, and the result is converted with SHL_Line. A high code of 2000 and an offset
            // of 100 convert code 1900.
            case "SLOLine thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65099, "R", 11, 0, ref intA);
                    floatA = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65101, "R", 7, 0, ref intA);
                    floatA = floatA - intA;

                    floatA = Conversions.ToSingle(Interaction.IIf(floatA < 0, 0, floatA));
                    md_Declarations.SLOLine[id] = SHL_Line((int)Math.Round(floatA), id, "G");
                    break;
                }

            case "Vin Max Period":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65064, "R", 7, 0, ref intA);
                    md_Declarations.VINMaxP[id] = (float)intA;
                    break;
                }

            case "Vin Min Period":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65063, "R", 7, 0, ref intA);
                    md_Declarations.VINMinP[id] = (float)intA;
                    break;
                }

            // SS Start and SS Time share register 65069 as bits 5..3 and 2..0, both stored raw.
            case "SS Start":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65069, "R", 5, 3, ref intA);
                    md_Declarations.SSS[id] = intA;
                    break;
                }

            case "SS Time":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65069, "R", 2, 0, ref intA);
                    md_Declarations.SST[id] = intA;
                    break;
                }

            case "INR Start":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65070, "R", 2, 0, ref intA);
                    md_Declarations.INRS[id] = intA;
                    break;
                }

            // Bit 1 of 65060. Bits 0, 4..2 and 6..5 of the same register are the three Fast Loop
            // Settings fields.
            case "SS Loop":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65060, "R", 1, 1, ref intA);
                    md_Declarations.SSL[id] = intA;
                    break;
                }

            // Here the exponent and mantissa sit in different registers: a 3-bit signed exponent
            // in bits 2..0 of register 32 and a 12-bit mantissa in bits 11..0 of register 33. Both
            // parts are kept, because Set_Val rebuilds the mantissa from VOUT_Set using the stored
            // exponent. An exponent field of 5 (−3) and a mantissa of 96 give 12.
            case "VOUT_Set":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 32, "R", 2, 0, ref intA);
                    md_Declarations.VOUT_Exponent[id] = Compliment("G", intA, 3);

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 33, "R", 11, 0, ref intA);
                    md_Declarations.VOUT_Command_Mantissa[id] = intA;

                    md_Declarations.VOUT_Set[id] = (float)(md_Declarations.VOUT_Command_Mantissa[id] * Math.Pow(2, md_Declarations.VOUT_Exponent[id]));
                    break;
                }

            // The output-voltage thresholds take their exponent from register 32 and an 11-bit
            // mantissa from their own registers, 64, 66, 68 and 67. Each product is rounded to a
            // whole number.
            case "vfbaovf thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 32, "R", 2, 0, ref intA);
                    floatA = Compliment("G", intA, 3);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 64, "R", 10, 0, ref intA);
                    md_Declarations.VFBAOVF[id] = (float)Math.Round(intA * Math.Pow(2, floatA), 0);
                    break;
                }

            // The byte at 65104 is subtracted from the threshold mantissa, the opposite sign to
            // the input-undervoltage hysteresis. VFBAOVF_min is 252 scaled by the same exponent.
            case "vfbaovf hyst":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 32, "R", 2, 0, ref intA);
                    floatA = Compliment("G", intA, 3);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 64, "R", 10, 0, ref intA);
                    tempA = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65104, "R", 7, 0, ref intA);
                    md_Declarations.VFBAOVF_hys[id] = (float)Math.Round((tempA - intA) * Math.Pow(2, floatA), 0);
                    md_Declarations.VFBAOVF_min[id] = (float)Math.Round(252 * Math.Pow(2, floatA), 0);
                    break;
                }

            case "vfbaovw thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 32, "R", 2, 0, ref intA);
                    floatA = Compliment("G", intA, 3);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 66, "R", 10, 0, ref intA);
                    md_Declarations.VFBAOVW[id] = (float)Math.Round(intA * Math.Pow(2, floatA), 0);
                    break;
                }

            case "vfbuvf thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 32, "R", 2, 0, ref intA);
                    floatA = Compliment("G", intA, 3);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 68, "R", 10, 0, ref intA);
                    md_Declarations.VFBUVF[id] = (float)Math.Round(intA * Math.Pow(2, floatA), 0);
                    break;
                }

            case "UV_warn thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 32, "R", 2, 0, ref intA);
                    floatA = Compliment("G", intA, 3);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 67, "R", 10, 0, ref intA);
                    md_Declarations.UVWarn[id] = (float)Math.Round(intA * Math.Pow(2, floatA), 0);
                    break;
                }

            // The 7-bit code is mapped to the fraction 1 + code × 0.492/128, multiplied by the
            // divider ratio (Board[4] + Board[3]) / Board[4], and rounded to two places. Code 64
            // with a ratio of 10 gives (1 + 0.246) × 10 = 12.46. Set_Val inverts this using
            // 128/0.492 ≈ 260.16.
            case "vfbfovr thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65071, "R", 6, 0, ref intA);
                    floatA = (float)(((double)intA * 0.492 / 128 + 1) * (md_Declarations.Board[4, id] + md_Declarations.Board[3, id]) / md_Declarations.Board[4, id]);
                    //After scaling adc value
                    md_Declarations.VFBFOVR[id] = (float)Math.Round(floatA, 2);
                    break;
                }

            case "vfbfovf thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65072, "R", 6, 0, ref intA);
                    floatA = (float)(((double)intA * 0.492 / 128 + 1) * (md_Declarations.Board[4, id] + md_Declarations.Board[3, id]) / md_Declarations.Board[4, id]);
                    md_Declarations.VFBFOVF[id] = (float)Math.Round(floatA, 2);
                    break;
                }

            // The stored value is the inverse of the bit (a bit of 1 stores 0), and Set_Val
            // inverts it again. CS_Range_Reg also switches Low_Pow_Th between 0.75 and 0.5, so
            // this read affects every low-power and VOP conversion made afterwards.
            case "CS Range":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65086, "R", 1, 1, ref intA);
                    md_Declarations.CS_Range_Reg[id] = Conversions.ToSingle(Interaction.IIf(intA == 1, 0, 1));
                    md_Declarations.CS_Range_Val[id] = CS_Range((int)Math.Round(md_Declarations.CS_Range_Reg[id]), id);
                    break;
                }

            // A 5-bit exponent and an 11-bit mantissa in register 91 are multiplied together and
            // by √2, then rounded to two places. Exponent −2 and mantissa 40 give 10 × 1.414 =
            // 14.14. Cal_Nom takes 75 % of this value as its rough current nominal.
            case "csaocf thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 91, "R", 15, 11, ref intA);
                    floatA = Compliment("G", intA, 5);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 91, "R", 10, 0, ref intA);
                    md_Declarations.CSAOCPF[id] = (float)Math.Round((intA * Math.Pow(2, floatA) * Math.Sqrt(2)), 2);
                    break;
                }

            case "csaocw thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 93, "R", 15, 11, ref intA);
                    floatA = Compliment("G", intA, 5);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 93, "R", 10, 0, ref intA);
                    md_Declarations.CSAOCPW[id] = (float)Math.Round((intA * Math.Pow(2, floatA) * Math.Sqrt(2)), 2);
                    break;
                }

            // The 2-bit code is converted by FOCP, which depends on ILIM_Sense and on Board, with
            // a divisor chosen by Dev_Type and Board[14] or Topo. The raw code is kept separately
            // because Set_Val writes only the code.
            case "csfocf thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65086, "R", 6, 5, ref intA);
                    md_Declarations.CSFOCPF[id] = FOCP(intA, id);
                    md_Declarations.CSFOCPF_reg[id] = intA;
                    break;
                }

            // Each stored entry is the inverse of its bit: a set bit stores 0 and a clear bit
            // stores 1. A byte of 254 therefore leaves only index 0 at 1. ACOK IP below uses the
            // same inversion, and Set_Val inverts again when it rebuilds the byte.
            case "PGOOD IP":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65034, "R", 7, 0, ref intA);
                    floatA = 0;
                    while (floatA <= 7)
                    {
                        tempA = (float)((intA & (long)Math.Round(Math.Pow(2, floatA))) / Math.Pow(2, floatA));
                        md_Declarations.PGOOD_IP[(int)Math.Round(floatA), id] = Conversions.ToInteger(Interaction.IIf(tempA == 1f, 0, 1));
                        floatA = floatA + 1;
                    }
                    break;
                }

            case "ACOK IP":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65035, "R", 7, 0, ref intA);
                    floatA = 0;
                    while (floatA <= 7)
                    {
                        tempA = (float)((intA & (long)Math.Round(Math.Pow(2, floatA))) / Math.Pow(2, floatA));
                        md_Declarations.ACOK_IP[(int)Math.Round(floatA), id] = Conversions.ToInteger(Interaction.IIf(tempA == 1f, 0, 1));
                        floatA = floatA + 1;
                    }
                    break;
                }

            // PGOOD and ACOK debounce share 65029 as bits 1..0 and 5..4. PSON Del and PSOFF Del
            // share 65030 the same way.
            case "PGOOD Deb":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65029, "R", 1, 0, ref intA);
                    md_Declarations.PGOOD_Deb[id] = intA;
                    break;
                }

            case "ACOK Deb":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65029, "R", 5, 4, ref intA);
                    md_Declarations.ACOK_Deb[id] = intA;
                    break;
                }

            case "PSON Del":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65030, "R", 3, 2, ref intA);
                    md_Declarations.PSON_Del[id] = intA;
                    break;
                }

            case "PSOFF Del":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65030, "R", 1, 0, ref intA);
                    md_Declarations.PSOFF_Del[id] = intA;
                    break;
                }

            case "RUR":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65082, "R", 2, 0, ref intA);
                    md_Declarations.RUR[id] = intA;
                    break;
                }

            // Stored inverted from bit 1 of register 2, the same convention as ILIM Sense and CS
            // Range.
            case "PSON Pol":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 2, "R", 1, 1, ref intA);
                    md_Declarations.PSON_Pol[id] = Conversions.ToInteger(Interaction.IIf(intA == 1, 0, 1));
                    break;
                }

            case "PSON SWS":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 1, "R", 7, 7, ref intA);
                    md_Declarations.PSON_SWS[id] = intA;
                    break;
                }

            // The 2-bit type in bits 3..2 is read only when bit 4 is 1. Otherwise the type is set
            // to 0 without being read, so afterwards a clear bit 4 looks the same as a type of 0.
            case "PSON Type":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 2, "R", 4, 4, ref intA);
                    if (intA == 1)
                    {
                        In_Range = md_Aardvark_RALDAREN.I2C(id, 2, "R", 3, 2, ref intA);
                        md_Declarations.PSON_Type[id] = intA;
                    }
                    else
                    {
                        md_Declarations.PSON_Type[id] = 0;
                    }

                    break;
                }

            // The 3-bit exponent is made signed and then capped at 4. Negative exponents pass
            // through unchanged.
            case "PIN Settings":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65081, "R", 2, 0, ref intA);
                    md_Declarations.PIN_Settings_Exponent[id] = Compliment("G", intA, 3);
                    md_Declarations.PIN_Settings_Exponent[id] = Conversions.ToSingle(Interaction.IIf(md_Declarations.PIN_Settings_Exponent[id] > 4f, 4, md_Declarations.PIN_Settings_Exponent[id]));
                    break;
                }

            // The exponent comes from bits 2..0 of 65081, the PIN Settings field, not from the
            // threshold register. The product is rounded to two places.
            case "pinopw thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65081, "R", 2, 0, ref intA);
                    floatA = Compliment("G", intA, 3);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 107, "R", 10, 0, ref intA);
                    md_Declarations.PINOPW[id] = (float)Math.Round(intA * Math.Pow(2, floatA), 2);
                    break;
                }

            // Low_Pow_Th with "G" scales the byte through CS_Range_Reg, the Board[1]/Board[2]
            // divider and Board[6] with its divisor. CS Range, Topo and Board must therefore be
            // current before this read.
            case "low p thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65074, "R", 7, 0, ref intA);
                    md_Declarations.Low_P_thresh[id] = Low_Pow_Th(intA, id, "G");
                    break;
                }

            // The hysteresis point is the threshold byte plus the offset byte at 65102, converted
            // as one code. A threshold of 200 and an offset of 20 convert code 220.
            case "low p thresh hyst":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65074, "R", 7, 0, ref intA);
                    floatA = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65102, "R", 7, 0, ref intA);
                    intA = (int)Math.Round((double)(intA + floatA));
                    md_Declarations.Low_P_thresh_hyst[id] = Low_Pow_Th(intA, id, "G");
                    break;
                }

            // Three fields of 65060, bit 0, bits 4..2 and bits 6..5, each stored raw. Bit 1 of the
            // same register is SS Loop.
            case "Fast Loop Settings":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65060, "R", 0, 0, ref intA);
                    md_Declarations.FLS_ED[id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65060, "R", 4, 2, ref intA);
                    md_Declarations.FLS_Delay[id] = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65060, "R", 6, 5, ref intA);
                    md_Declarations.FLS_Thresh[id] = intA;
                    break;
                }

            // Bytes up to 127 are stored as read, and bytes above 127 become 127 − value, so 130
            // gives −3, 128 gives −1 and 255 gives −128. Set_Val reverses this by sending 127 −
            // trim for negative trims. The other gain trims below use the same rule.
            case "RTD G Trim":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65048, "R", 7, 0, ref intA);

                    if (intA > 127)
                    {
                        md_Declarations.RTDG_Trim[id] = 127 - intA;
                    }
                    else
                    {
                        md_Declarations.RTDG_Trim[id] = intA;
                    }

                    break;
                }

            // The offset trim is 10 bits. Bits 1..0 of 65046 form the top two bits, multiplied by
            // 256, and the byte at 65047 forms the lower eight. Codes above 511 become 511 − code,
            // so 515 gives −4. Set_Val maps −4 back to 515 and splits it into a low byte of 3 and
            // a high field of 2.
            case "RTD O Trim":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65047, "R", 7, 0, ref intA);
                    floatA = intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65046, "R", 1, 0, ref intA);
                    // The low byte is read first and kept in floatA, because the read of the high
                    // field reuses intA.
                    intA = (int)Math.Round((double)(intA * 256 + floatA));
                    if (intA > 511)
                    {
                        md_Declarations.RTDO_Trim[id] = 511 - intA;
                    }
                    else
                    {
                        md_Declarations.RTDO_Trim[id] = intA;
                    }

                    break;
                }

            case "VFB G Trim":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65089, "R", 7, 0, ref intA);

                    if (intA > 127)
                    {
                        md_Declarations.VFBG_Trim[id] = 127 - intA;
                    }
                    else
                    {
                        md_Declarations.VFBG_Trim[id] = intA;
                    }

                    break;
                }

            case "VAC G Trim":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65088, "R", 7, 0, ref intA);

                    if (intA > 127)
                    {
                        md_Declarations.VACG_Trim[id] = 127 - intA;
                    }
                    else
                    {
                        md_Declarations.VACG_Trim[id] = intA;
                    }

                    break;
                }

            // Stored as a plain byte, without the 127 − value mapping that the gain trims use. CS
            // O Trim below handles its two registers the same way.
            case "VAC O Trim":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65107, "R", 7, 0, ref intA);
                    md_Declarations.VACO_Trim[id] = intA;
                    break;
                }



            // Reads two gain trims in turn, 65090 into CSG_Trim and 65150 into CSG2_Trim, each
            // with the 127 − value mapping. In_Range reports only the second read.
            case "CS G Trim":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65090, "R", 7, 0, ref intA);

                    if (intA > 127)
                    {
                        md_Declarations.CSG_Trim[id] = 127 - intA;
                    }
                    else
                    {
                        md_Declarations.CSG_Trim[id] = intA;
                    }

                    //cs2

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65150, "R", 7, 0, ref intA);

                    if (intA > 127)
                    {
                        md_Declarations.CSG2_Trim[id] = 127 - intA;
                    }
                    else
                    {
                        md_Declarations.CSG2_Trim[id] = intA;
                    }

                    break;
                }

            case "CS O Trim":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65108, "R", 7, 0, ref intA);
                    md_Declarations.CSO_Trim[id] = intA;

                    //cs2
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65151, "R", 7, 0, ref intA);
                    md_Declarations.CSO2_Trim[id] = intA;

                    break;
                }



            // The input-power trims at 65076, 65075, 65167 and 65166 all use the 127 − value
            // mapping for bytes above 127. This includes the two offset trims, unlike VAC O and CS
            // O.
            case "PIN G Trim":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65076, "R", 7, 0, ref intA);

                    if (intA > 127)
                    {
                        md_Declarations.PING_Trim[id] = 127 - intA;
                    }
                    else
                    {
                        md_Declarations.PING_Trim[id] = intA;
                    }

                    break;
                }

            case "PIN O Trim":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65075, "R", 7, 0, ref intA);

                    if (intA > 127)
                    {
                        md_Declarations.PINO_Trim[id] = 127 - intA;
                    }
                    else
                    {
                        md_Declarations.PINO_Trim[id] = intA;
                    }

                    break;
                }


            case "PIN2 G Trim":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65167, "R", 7, 0, ref intA);

                    if (intA > 127)
                    {
                        md_Declarations.PIN2G_Trim[id] = 127 - intA;
                    }
                    else
                    {
                        md_Declarations.PIN2G_Trim[id] = intA;
                    }

                    break;
                }


            case "PIN2 O Trim":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65166, "R", 7, 0, ref intA);

                    if (intA > 127)
                    {
                        md_Declarations.PIN2O_Trim[id] = 127 - intA;
                    }
                    else
                    {
                        md_Declarations.PIN2O_Trim[id] = intA;
                    }

                    break;
                }

            // Bits 5..3 of 65081 hold the input exponent, beside the PIN exponent in bits 2..0.
            // Cal_Nom reads this value to scale its fine input-voltage nominal.
            case "VIN_Exponent":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65081, "R", 5, 3, ref intA);
                    md_Declarations.VIN_Exponent[id] = Compliment("G", intA, 3);
                    break;
                }
            case "Smart volt":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65103, "R", 2, 2, ref intA);
                    md_Declarations.Smart_voltage_e[id] = intA;
                    break;
                }

            // These five thresholds use SHL_Line2, which works in 2048 steps. The converted value
            // is rounded to a whole number before it is stored as an int.
            case "VOLL thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65094, "R", 10, 0, ref intA);
                    floatA = SHL_Line2(intA, id, "G");
                    md_Declarations.VOLL[id] = (int)Math.Round(floatA);
                    break;
                }

            case "VOLH thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65095, "R", 10, 0, ref intA);
                    floatA = SHL_Line2(intA, id, "G");
                    md_Declarations.VOLH[id] = (int)Math.Round(floatA);
                    break;
                }

            case "VOHL thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65096, "R", 10, 0, ref intA);
                    floatA = SHL_Line2(intA, id, "G");
                    md_Declarations.VOHL[id] = (int)Math.Round(floatA);
                    break;
                }

            case "VOHH thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65097, "R", 10, 0, ref intA);
                    floatA = SHL_Line2(intA, id, "G");
                    md_Declarations.VOHH[id] = (int)Math.Round(floatA);
                    break;
                }

            case "VOSH thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65098, "R", 10, 0, ref intA);
                    floatA = SHL_Line2(intA, id, "G");
                    md_Declarations.VOSH[id] = (int)Math.Round(floatA);
                    break;
                }

            // The 12-bit code is converted with Low_Pow_Th, so it follows the same CS range and
            // board scaling as the low-power threshold. The result is rounded to a whole number.
            case "VOP1 thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65092, "R", 11, 0, ref intA);
                    floatA = Low_Pow_Th(intA, id, "G");
                    md_Declarations.VOP1[id] = (int)Math.Round(floatA);
                    break;
                }

            case "VOP2 thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65093, "R", 11, 0, ref intA);
                    floatA = Low_Pow_Th(intA, id, "G");
                    md_Declarations.VOP2[id] = (int)Math.Round(floatA);
                    break;
                }

            case "SyncE":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65103, "R", 1, 1, ref intA);
                    md_Declarations.SyncE[id] = Conversions.ToBoolean(Interaction.IIf(intA == 1, true, false));
                    break;
                }

            case "SyncFreqDiv":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65054, "R", 1, 0, ref intA);
                    md_Declarations.SyncFreqDiv[id] = intA;
                    break;
                }

            // The 12-bit code is scaled by 40/1000, so 250 gives 10. Set_Val multiplies by 1000/40
            // to get the code back.
            case "SyncDel":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65100, "R", 11, 0, ref intA);
                    md_Declarations.SyncDel[id] = (float)((intA * 40) / 1000d);

                    break;
                }

            case "Phase_Shed":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65103, "R", 4, 4, ref intA);
                    md_Declarations.Phase_Shed[id] = intA;
                    break;
                }

            // Bits 4..3 of 65070, beside INR Start in bits 2..0 of the same register.
            case "AC Loss":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65070, "R", 4, 3, ref intA);
                    md_Declarations.AC_Loss[id] = intA;
                    break;
                }

            case "I Feed Foward":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65103, "R", 6, 6, ref intA);
                    md_Declarations.FF_E[id] = intA;
                    break;
                }

            case "OT FAULT":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65049, "R", 7, 0, ref intA);
                    md_Declarations.OT_FAULT[id] = intA;
                    break;
                }

            case "OT WARN":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65050, "R", 7, 0, ref intA);
                    md_Declarations.OT_WARN[id] = intA;
                    break;
                }

            // Reads the same fields of register 80 as "OT Flag" but keeps them in separate arrays.
            // The two sets of arrays can therefore differ until both cases have been run.
            case "OT FAULT Response":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 80, "R", 7, 6, ref intA);
                    md_Declarations.OT_RES[id] = intA;
                    break;
                }

            case "OT FAULT Retry":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 80, "R", 5, 3, ref intA);
                    md_Declarations.OT_RETRY[id] = intA;
                    break;
                }

            case "OT FAULT Delay":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 80, "R", 2, 0, ref intA);
                    md_Declarations.OT_DELAY[id] = intA;
                    break;
                }

            case "EEPROM Unlocked":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65153, "R", 6, 6, ref intA);
                    break;
                }
        }

        // Returns the status of the last transfer only. An unmatched name returns false without
        // touching the bus.
        return In_Range;
    }

    /// <summary>
    /// Writes the setting named by Cntrl_Indi for device id, taking the value from md_Declarations
    /// and encoding it the way Get_Val decodes it. Cases that need the current exponent first read
    /// it from the device and then write only the mantissa or offset, so the exponent already on
    /// the device sets the scale. Some labels are spelled differently from Get_Val, such as "HIline
    /// thresh" here against "HILine thresh" there, and string switches are case-sensitive. In_Range
    /// starts as false and holds only the last transfer's result.
    /// </summary>
    public static bool Set_Val(string Cntrl_Indi, int id)
    {
        bool In_Range = default;
        int intA = 0;
        int n;
        switch (Cntrl_Indi ?? "")
        {
            // Command-style cases use the "S" mode of the I2C call, with intA set to 1 here and in
            // Clear Faults, and left at 0 in Factory.
            case "Update EEPROM":
                {
                    intA = 1;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 21, "S", 7, 0, ref intA);
                    break;
                }

            // Writes the raw code kept by Get_Val, not SwitchFreq_Val, so changing the frequency
            // means updating SwitchFreq_Reg.
            case "SwitchFreq":
                {
                    intA = md_Declarations.SwitchFreq_Reg[id];

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65051, "W", 5, 0, ref intA);

                    break;
                }

            // Inverse of the Get_Val assembly. The time becomes a count n = round(T × 1000 / 40).
            // n & 4092 keeps bits 2 through 11, and dividing by 4 gives the value for the first
            // address. n & 3 gives the two low bits for bits 3..2 of the next address. For 16.08
            // the count is 402, written as 100 and 2.
            case "OUTA_R":
                {
                    n = (int)Math.Round(md_Declarations.OUTA_T[0, id] * 1000 / 40d);
                    intA = (int)Math.Round((n & 4092) / 4d);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65036, "W", 7, 0, ref intA);
                    intA = n & 3;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65037, "W", 3, 2, ref intA);
                    break;
                }


            case "OUTA_F":
                {
                    n = (int)Math.Round(md_Declarations.OUTA_T[1, id] * 1000 / 40d);
                    intA = (int)Math.Round((n & 4092) / 4d);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65038, "W", 7, 0, ref intA);
                    intA = n & 3;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65039, "W", 3, 2, ref intA);
                    break;
                }


            case "OUTB_R":
                {
                    n = (int)Math.Round(md_Declarations.OUTB_T[0, id] * 1000 / 40d);
                    intA = (int)Math.Round((n & 4092) / 4d);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65040, "W", 7, 0, ref intA);
                    intA = n & 3;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65041, "W", 3, 2, ref intA);
                    break;
                }


            case "OUTB_F":
                {
                    n = (int)Math.Round(md_Declarations.OUTB_T[1, id] * 1000 / 40d);
                    intA = (int)Math.Round((n & 4092) / 4d);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65042, "W", 7, 0, ref intA);
                    intA = n & 3;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65043, "W", 3, 2, ref intA);
                    break;
                }

            // Writes 1 into bit 0 of 65044, the register that also holds the PWMD and Topo fields.
            case "Go":
                {
                    intA = 1;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65044, "W", 0, 0, ref intA);
                    break;
                }


            // Writes each ModE flag as 1 or 0 into bit 1 of the same four registers that Get_Val
            // reads, 65037 + 2n for n = 0..3. ModS below writes bit 0 of the same registers.
            case "ModE":
                {
                    n = 0;
                    while (n <= 3)
                    {
                        intA = Conversions.ToInteger(Interaction.IIf(md_Declarations.ModE[n, id], 1, 0));
                        In_Range = md_Aardvark_RALDAREN.I2C(id, 65037 + n * 2, "W", 1, 1, ref intA);
                        n++;
                    }

                    break;
                }

            case "ModS":
                {
                    n = 0;
                    while (n <= 3)
                    {
                        intA = Conversions.ToInteger(Interaction.IIf(md_Declarations.ModS[n, id], 1, 0));
                        In_Range = md_Aardvark_RALDAREN.I2C(id, 65037 + n * 2, "W", 0, 0, ref intA);
                        n++;
                    }

                    break;
                }

            // Rebuilds the 2-bit field as PWMD[0] + 2 × PWMD[1], so both true gives 3, and writes
            // it in one transfer.
            case "PWMD":
                {
                    n = 0;
                    intA = 0;
                    while (n <= 1)
                    {
                        int pW = Conversions.ToInteger(Interaction.IIf(md_Declarations.PWMD[n, id], 1, 0));
                        intA = (int)Math.Round(intA + pW * Math.Pow(2, n));
                        n = n + 1;
                    }

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65044, "W", 2, 1, ref intA);
                    break;
                }

            case "Freq Dith":
                {
                    intA = Conversions.ToInteger(Interaction.IIf(md_Declarations.Freq_Dith[id], 1, 0));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65103, "W", 0, 0, ref intA);
                    break;
                }

            case "Freq Dith time":
                {
                    intA = md_Declarations.Freq_Dith_time[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65053, "W", 6, 0, ref intA);
                    break;
                }

            case "Ibal Enable":
                {
                    intA = Conversions.ToInteger(Interaction.IIf(md_Declarations.Ibal_Enable[id], 1, 0));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65091, "W", 7, 7, ref intA);
                    break;
                }

            case "Ibal Gain":
                {
                    intA = md_Declarations.Ibal_Gain[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65091, "W", 6, 0, ref intA);
                    break;
                }

            case "Smart Freq T":
                {
                    intA = md_Declarations.Smart_freq_T[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65052, "W", 5, 0, ref intA);
                    break;
                }

            case "Smart Freq E":
                {
                    intA = Conversions.ToInteger(Interaction.IIf(md_Declarations.Smart_freq_E[id], 1, 0));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65103, "W", 3, 3, ref intA);
                    break;
                }

            case "Min ON":
                {
                    intA = md_Declarations.Min_ON[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65045, "W", 7, 4, ref intA);
                    break;
                }

            case "Min OFF":
                {
                    intA = md_Declarations.Min_OFF[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65045, "W", 3, 0, ref intA);
                    break;
                }

            // Inverts the stored value back to the register bit, undoing Get_Val's inversion.
            case "ILIM Sense":
                {
                    intA = Conversions.ToInteger(Interaction.IIf(md_Declarations.ILIM_Sense[id] == 1, 0, 1));      // 0 = DS sense for LLM, 1 = ILIM sense for current averaging reconstruction
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65086, "W", 7, 7, ref intA);
                    break;
                }

            case "Topo":
                {
                    intA = md_Declarations.Topo[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65044, "W", 4, 4, ref intA);
                    break;
                }

            case "Clear Faults":
                {
                    intA = 1;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 3, "S", 7, 0, ref intA);
                    break;
                }

            // The filter cases write only the raw codes from Filter_Freq_Reg and Filter_Gain_Reg,
            // at the same indices Get_Val uses. Freq_2_Reg and Gain_2_Reg turn engineering values
            // into such codes.
            case "Filter Freq Current":
                {
                    intA = md_Declarations.Filter_Freq_Reg[0, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65066, "W", 7, 0, ref intA);
                    break;
                }

            case "Filter Gain Current":
                {
                    intA = md_Declarations.Filter_Gain_Reg[0, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65065, "W", 7, 0, ref intA);
                    break;
                }

            case "Filter Freq Current Hi":
                {
                    intA = md_Declarations.Filter_Freq_Reg[1, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65068, "W", 7, 0, ref intA);
                    break;
                }

            case "Filter Gain Current Hi":
                {
                    intA = md_Declarations.Filter_Gain_Reg[1, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65067, "W", 7, 0, ref intA);
                    break;
                }

            case "Filter Freq Current LL":
                {
                    intA = md_Declarations.Filter_Freq_Reg[4, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65169, "W", 7, 0, ref intA);
                    break;
                }

            case "Filter Gain Current LL":
                {
                    intA = md_Declarations.Filter_Gain_Reg[4, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65168, "W", 7, 0, ref intA);
                    break;
                }

            case "Filter Freq Current Hi LL":
                {
                    intA = md_Declarations.Filter_Freq_Reg[5, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65171, "W", 7, 0, ref intA);
                    break;
                }

            case "Filter Gain Current Hi LL":
                {
                    intA = md_Declarations.Filter_Gain_Reg[5, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65170, "W", 7, 0, ref intA);
                    break;
                }

            case "Filter Freq Voltage":
                {
                    intA = md_Declarations.Filter_Freq_Reg[2, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65057, "W", 7, 0, ref intA);
                    break;
                }

            case "Filter Gain Voltage":
                {
                    intA = md_Declarations.Filter_Gain_Reg[2, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65056, "W", 7, 0, ref intA);
                    break;
                }

            case "Filter Freq Voltage Fast":
                {
                    intA = md_Declarations.Filter_Freq_Reg[3, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65059, "W", 7, 0, ref intA);
                    break;
                }

            case "Filter Gain Voltage Fast":
                {
                    intA = md_Declarations.Filter_Gain_Reg[3, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65058, "W", 7, 0, ref intA);
                    break;
                }

            // Test Mode and Test Mode3 write the fixed values 8 and 9 to the same 16-bit field of
            // 65132. Test Mode2 writes 4167 and then 1 to register 240, in that order.
            case "Test Mode":
                {
                    intA = 8;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65132, "W", 15, 0, ref intA);
                    break;
                }

            case "Test Mode2":
                {
                    intA = 4167;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 240, "W", 15, 0, ref intA);
                    intA = 1;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 240, "W", 15, 0, ref intA);
                    break;
                }

            case "Test Mode3":
                {
                    intA = 9;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65132, "W", 15, 0, ref intA);
                    break;
                }

            // Unlock writes 0 twice to register 214, and Unlock EEPROM does the same to 213. Lock
            // writes 1 to 214 and Lock EEPROM writes 255 to 213.
            case "Unlock":
                {
                    intA = 0;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 214, "W", 7, 0, ref intA);

                    intA = 0;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 214, "W", 7, 0, ref intA);

                    break;
                }

            case "Unlock EEPROM":
                {
                    intA = 0;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 213, "W", 7, 0, ref intA);

                    intA = 0;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 213, "W", 7, 0, ref intA);

                    break;
                }

            case "Lock":
                {
                    intA = 1;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 214, "W", 7, 0, ref intA);

                    break;
                }

            case "Lock EEPROM":
                {
                    intA = 255;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 213, "W", 7, 0, ref intA);

                    break;
                }

            // Compliment with "R" turns a negative exponent into its 3-bit two's-complement code
            // (−3 becomes 5) before it goes into bits 13..11. The mantissa is rounded and written
            // to bits 9..0 of the same register.
            case "VIN_Settings":
                {
                    intA = (int)Math.Round(Compliment("R", md_Declarations.VIN_Scale_Exponent[id], 3));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65083, "W", 13, 11, ref intA);

                    intA = (int)Math.Round(md_Declarations.VIN_Scale_Mantissa[id]);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65083, "W", 9, 0, ref intA);

                    break;
                }

            case "VIN_Exponent":
                {
                    intA = (int)Math.Round(Compliment("R", md_Declarations.VIN_Exponent[id], 3));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65081, "W", 5, 3, ref intA);
                    break;
                }

            // Recomputes the mantissa from VOUT_Set with the stored VOUT_Exponent and saves it
            // back into VOUT_Command_Mantissa before encoding. With exponent −3, a VOUT_Set of 12
            // gives 96. Get_Val "VOUT_Set" must have loaded the exponent before this runs.
            case "VOUT_Set":
                {
                    md_Declarations.VOUT_Command_Mantissa[id] = (float)(md_Declarations.VOUT_Set[id] / Math.Pow(2, md_Declarations.VOUT_Exponent[id]));

                    intA = (int)Math.Round(Compliment("R", md_Declarations.VOUT_Exponent[id], 3));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 32, "W", 2, 0, ref intA);

                    intA = (int)Math.Round(md_Declarations.VOUT_Command_Mantissa[id]);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 33, "W", 11, 0, ref intA);
                    break;
                }

            // Register 42 takes a 3-bit exponent and register 41 a 5-bit one, each with a mantissa
            // in bits 9..0. The exponents are therefore encoded with 3 and 5 bits respectively.
            case "VOUT_Settings":
                {
                    intA = (int)Math.Round(Compliment("R", md_Declarations.VOUT_Scale_Exponent_M[id], 3));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 42, "W", 13, 11, ref intA);

                    intA = (int)Math.Round(md_Declarations.VOUT_Scale_Mantissa_M[id]);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 42, "W", 9, 0, ref intA);

                    intA = (int)Math.Round(Compliment("R", md_Declarations.VOUT_Scale_Exponent_L[id], 5));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 41, "W", 15, 11, ref intA);

                    intA = (int)Math.Round(md_Declarations.VOUT_Scale_Mantissa_L[id]);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 41, "W", 9, 0, ref intA);

                    break;
                }

            // The 5-bit exponent goes into bits 15..11 of 65084 and the rounded mantissa into bits
            // 9..0.
            case "IIN Sense":
                {
                    intA = (int)Math.Round(Compliment("R", md_Declarations.IIN_Sense_Exponent[id], 5));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65084, "W", 15, 11, ref intA);

                    intA = (int)Math.Round(md_Declarations.IIN_Sense_Mantissa[id]);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65084, "W", 9, 0, ref intA);
                    break;
                }

            // The 5-bit exponent goes into bits 10..6 of 65081. The lower bits of that register
            // hold the VIN and PIN exponents.
            case "IIN Settings":
                {
                    intA = (int)Math.Round(Compliment("R", md_Declarations.IIN_Settings_Exponent[id], 5));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65081, "W", 10, 6, ref intA);
                    break;
                }

            // Writes the three fields back in the same order Get_Val reads them: index 0 to bits
            // 2..0, index 1 to bits 7..6 and index 2 to bits 5..3.
            case "VOUTOV Flag":
                {
                    intA = md_Declarations.VOUTOV_F[0, id];

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65, "W", 2, 0, ref intA);

                    intA = md_Declarations.VOUTOV_F[1, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65, "W", 7, 6, ref intA);

                    intA = md_Declarations.VOUTOV_F[2, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65, "W", 5, 3, ref intA);

                    break;
                }


            case "VOUTUV Flag":
                {
                    intA = md_Declarations.VOUTUV_F[0, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 69, "W", 2, 0, ref intA);

                    intA = md_Declarations.VOUTUV_F[1, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 69, "W", 7, 6, ref intA);

                    intA = md_Declarations.VOUTUV_F[2, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 69, "W", 5, 3, ref intA);

                    break;
                }


            case "OT Flag":
                {
                    intA = md_Declarations.OT_F[0, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 80, "W", 2, 0, ref intA);

                    intA = md_Declarations.OT_F[1, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 80, "W", 7, 6, ref intA);

                    intA = md_Declarations.OT_F[2, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 80, "W", 5, 3, ref intA);

                    break;
                }


            case "VINOV Flag":
                {
                    intA = md_Declarations.VINOV_F[0, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 86, "W", 2, 0, ref intA);

                    intA = md_Declarations.VINOV_F[1, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 86, "W", 7, 6, ref intA);

                    intA = md_Declarations.VINOV_F[2, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 86, "W", 5, 3, ref intA);

                    break;
                }


            case "VINUV Flag":
                {
                    intA = md_Declarations.VINUV_F[0, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 90, "W", 2, 0, ref intA);

                    intA = md_Declarations.VINUV_F[1, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 90, "W", 7, 6, ref intA);

                    intA = md_Declarations.VINUV_F[2, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 90, "W", 5, 3, ref intA);

                    break;
                }

            case "IINOC Flag":
                {
                    intA = md_Declarations.IINOC_F[0, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 92, "W", 2, 0, ref intA);

                    intA = md_Declarations.IINOC_F[1, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 92, "W", 7, 6, ref intA);

                    intA = md_Declarations.IINOC_F[2, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 92, "W", 5, 3, ref intA);

                    break;
                }


            // Fast_OCP with "R" first splits FOCP_F[1] into FOCP_F2[0] and FOCP_F2[1]. It must run
            // before the two 65024 writes, which send those derived fields.
            case "FOCP Flag":
                {
                    string cntrl_indi = "R";
                    Fast_OCP(ref id, ref cntrl_indi);

                    intA = md_Declarations.FOCP_F[0, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65085, "W", 4, 3, ref intA);

                    intA = md_Declarations.FOCP_F2[0, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65024, "W", 7, 6, ref intA);

                    intA = md_Declarations.FOCP_F2[1, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65024, "W", 5, 4, ref intA);

                    intA = md_Declarations.FOCP_F[2, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65085, "W", 2, 0, ref intA);

                    break;
                }

            case "FOVP Flag":
                {
                    intA = md_Declarations.FOVP_F[0, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65073, "W", 1, 0, ref intA);

                    intA = md_Declarations.FOVP_F[1, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65025, "W", 7, 6, ref intA);

                    break;
                }

            case "OLP Flag":
                {
                    intA = md_Declarations.OLP_F[1, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65026, "W", 7, 6, ref intA);

                    break;
                }

            case "VDDOV Flag":
                {
                    intA = md_Declarations.VDDOV_F[0, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65027, "W", 1, 1, ref intA);

                    intA = md_Declarations.VDDOV_F[1, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65027, "W", 0, 0, ref intA);

                    intA = md_Declarations.VDDOV_F[2, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65027, "W", 2, 2, ref intA);

                    intA = md_Declarations.VDDOV_F[3, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65027, "W", 6, 6, ref intA);

                    break;
                }

            case "VDDOV_F Flag":
                {
                    intA = md_Declarations.VDDVCORE_F[0, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65028, "W", 1, 1, ref intA);

                    intA = md_Declarations.VDDVCORE_F[1, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65028, "W", 0, 0, ref intA);

                    intA = md_Declarations.VDDVCORE_F[2, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65028, "W", 2, 2, ref intA);

                    intA = md_Declarations.VDDVCORE_F[3, id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65028, "W", 6, 6, ref intA);

                    break;
                }

            // Packs Disable_F[0..7] into one byte, with entry n worth 2^n, so all eight true give
            // 255.
            case "Disable F":
                {
                    intA = 0;
                    n = 0;
                    while (n <= 7)
                    {
                        int pW = Conversions.ToInteger(Interaction.IIf(md_Declarations.Disable_F[n, id], 1, 0));
                        intA = (int)Math.Round(intA + pW * Math.Pow(2, n));
                        n = n + 1;
                    }

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65032, "W", 7, 0, ref intA);
                    break;
                }

            case "Blank Fast OCP":
                {
                    intA = Conversions.ToInteger(Interaction.IIf(md_Declarations.Flag_SD[id], 1, 0));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65033, "W", 0, 0, ref intA);
                    break;
                }

            // Reads the exponent already on the device, then writes round(threshold / 2^exponent)
            // as the mantissa. With exponent −1, a threshold of 400 is written as 800. The
            // exponent itself is not changed here.
            case "vinovf thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 85, "R", 13, 11, ref intA);

                    n = (int)Math.Round(Compliment("G", intA, 3));
                    intA = (int)Math.Round(md_Declarations.VINOVF[id] / Math.Pow(2, n));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 85, "W", 10, 0, ref intA);
                    break;
                }

            case "vinuvf thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 89, "R", 13, 11, ref intA);

                    n = (int)Math.Round(Compliment("G", intA, 3));
                    intA = (int)Math.Round(md_Declarations.VINUVF[id] / Math.Pow(2, n));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 89, "W", 10, 0, ref intA);
                    break;
                }

            // The offset written to 65105 is the hysteresis code minus the threshold mantissa read
            // from register 89. With exponent −1, a hysteresis of 105 and a mantissa of 200, this
            // writes 210 − 200 = 10. If both change, the threshold must be written first, because
            // the offset is taken from the mantissa on the device.
            case "vinuvf hyst":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 89, "R", 13, 11, ref intA);

                    n = (int)Math.Round(Compliment("G", intA, 3));
                    // The hysteresis is converted to a code before the mantissa read, because that
                    // read reuses intA.
                    int tempB = (int)Math.Round(md_Declarations.VINUVF_hyst[id] / Math.Pow(2, n));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 89, "R", 10, 0, ref intA);

                    intA = tempB - intA;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65105, "W", 7, 0, ref intA);
                    break;
                }

            case "vinuvw thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 88, "R", 13, 11, ref intA);

                    n = (int)Math.Round(Compliment("G", intA, 3));
                    intA = (int)Math.Round(md_Declarations.VINUVW[id] / Math.Pow(2, n));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 88, "W", 10, 0, ref intA);
                    break;
                }

            case "vinon thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 53, "R", 13, 11, ref intA);

                    n = (int)Math.Round(Compliment("G", intA, 3));
                    intA = (int)Math.Round(md_Declarations.VINON[id] / Math.Pow(2, n));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 53, "W", 10, 0, ref intA);
                    break;
                }

            case "vinoff thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 54, "R", 13, 11, ref intA);

                    n = (int)Math.Round(Compliment("G", intA, 3));
                    intA = (int)Math.Round(md_Declarations.VINOFF[id] / Math.Pow(2, n));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 54, "W", 10, 0, ref intA);
                    break;
                }

            // Converts the voltage back to a code with HL_Line "R", rounds it and caps it at 255
            // for the byte field. The voltage is rounded to a whole number first, because HL_Line
            // takes an int.
            case "HIline thresh":
                {
                    intA = (int)Math.Round(HL_Line((int)Math.Round(md_Declarations.HILine[id]), id, "R"));

                    intA = Conversions.ToInteger(Interaction.IIf(intA > 255, 255, intA));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65077, "W", 7, 0, ref intA);
                    break;
                }

            case "LOline thresh":
                {
                    intA = (int)Math.Round(HL_Line((int)Math.Round(md_Declarations.LOLine[id]), id, "R"));

                    intA = Conversions.ToInteger(Interaction.IIf(intA > 255, 255, intA));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65078, "W", 7, 0, ref intA);
                    break;
                }

            // The 12-bit code is capped at 2047 before it is written.
            case "SHIline thresh":
                {
                    intA = (int)Math.Round(SHL_Line((int)Math.Round(md_Declarations.SHILine[id]), id, "R"));
                    if (intA > 2047)
                    {
                        intA = 2047;
                    }

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65099, "W", 11, 0, ref intA);
                    break;
                }

            // Writes the offset between the two thresholds, not the low threshold itself. SHILine
            // − SLOLine is converted with SHL_Line "R" and capped at 255, the reverse of the
            // subtraction in Get_Val.
            case "SLOline thresh":
                {
                    intA = (int)Math.Round(SHL_Line((int)Math.Round(md_Declarations.SHILine[id] - md_Declarations.SLOLine[id]), id, "R"));

                    intA = Conversions.ToInteger(Interaction.IIf(intA > 255, 255, intA));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65101, "W", 7, 0, ref intA);
                    break;
                }

            // Vin Max Period here and Vin Min Period below are rounded to whole numbers and
            // written as bytes.
            case "Vin Max Period":
                {
                    intA = (int)Math.Round(md_Declarations.VINMaxP[id]);

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65064, "W", 7, 0, ref intA);
                    break;
                }

            case "Vin Min Period":
                {
                    intA = (int)Math.Round(md_Declarations.VINMinP[id]);

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65063, "W", 7, 0, ref intA);
                    break;
                }

            case "SS Start":
                {
                    intA = md_Declarations.SSS[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65069, "W", 5, 3, ref intA);
                    break;
                }

            case "SS Time":
                {
                    intA = md_Declarations.SST[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65069, "W", 2, 0, ref intA);
                    break;
                }

            case "INR Start":
                {
                    intA = md_Declarations.INRS[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65070, "W", 2, 0, ref intA);
                    break;
                }

            case "SS Loop":
                {
                    intA = md_Declarations.SSL[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65060, "W", 1, 1, ref intA);
                    break;
                }

            // Uses the VOUT exponent from register 32 to scale the threshold into the mantissa
            // field of register 64.
            case "vfbaovf thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 32, "R", 2, 0, ref intA);

                    n = (int)Math.Round(Compliment("G", intA, 3));
                    intA = (int)Math.Round(md_Declarations.VFBAOVF[id] / Math.Pow(2, n));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 64, "W", 10, 0, ref intA);

                    break;
                }

            // Writes the difference between the threshold and the hysteresis value as the offset,
            // which Get_Val subtracts again. With exponent −3, values of 12 and 11 give 1 / 0.125
            // = 8.
            case "vfbaovf hyst":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 32, "R", 2, 0, ref intA);

                    n = (int)Math.Round(Compliment("G", intA, 3));
                    intA = (int)Math.Round((md_Declarations.VFBAOVF[id] - md_Declarations.VFBAOVF_hys[id]) / Math.Pow(2, n));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65104, "W", 7, 0, ref intA);
                    break;
                }

            case "vfbaovw thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 32, "R", 2, 0, ref intA);

                    n = (int)Math.Round(Compliment("G", intA, 3));
                    intA = (int)Math.Round(md_Declarations.VFBAOVW[id] / Math.Pow(2, n));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 66, "W", 10, 0, ref intA);

                    break;
                }

            case "vfbuvf thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 32, "R", 2, 0, ref intA);

                    n = (int)Math.Round(Compliment("G", intA, 3));
                    intA = (int)Math.Round(md_Declarations.VFBUVF[id] / Math.Pow(2, n));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 68, "W", 10, 0, ref intA);

                    break;
                }

            case "UV_warn thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 32, "R", 2, 0, ref intA);

                    n = (int)Math.Round(Compliment("G", intA, 3));
                    intA = (int)Math.Round(md_Declarations.UVWarn[id] / Math.Pow(2, n));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 67, "W", 10, 0, ref intA);

                    break;
                }

            // Inverts the Get_Val scaling: divide by the divider ratio, subtract 1, multiply by
            // 260.16 (128 / 0.492), then cap at 127 for the 7-bit field. For 12.46 with a ratio of
            // 10 this gives 0.246 × 260.16 ≈ 64.
            case "vfbfovr thresh":
                {
                    intA = (int)Math.Round(((md_Declarations.VFBFOVR[id] * md_Declarations.Board[4, id]) / (md_Declarations.Board[4, id] + md_Declarations.Board[3, id]) - 1) * 260.1626016260163);
                    intA = Conversions.ToInteger(Interaction.IIf(intA > 127, 127, intA));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65071, "W", 6, 0, ref intA);
                    break;
                }

            case "vfbfovf thresh":
                {
                    intA = (int)Math.Round(((md_Declarations.VFBFOVF[id] * md_Declarations.Board[4, id]) / (md_Declarations.Board[4, id] + md_Declarations.Board[3, id]) - 1) * 260.1626016260163);
                    intA = Conversions.ToInteger(Interaction.IIf(intA > 127, 127, intA));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65072, "W", 6, 0, ref intA);
                    break;
                }

            // Inverts CS_Range_Reg back to the register bit, undoing Get_Val's inversion.
            case "CS Range":
                {
                    intA = Conversions.ToInteger(Interaction.IIf(md_Declarations.CS_Range_Reg[id] == 1, 0, 1));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65086, "W", 1, 1, ref intA);
                    break;
                }

            // Divides by 2^exponent × √2, with the exponent read from the device. A value of 14.14
            // with exponent −2 returns a mantissa of 40.
            case "csaocf thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 91, "R", 15, 11, ref intA);

                    n = (int)Math.Round(Compliment("G", intA, 5));
                    intA = (int)Math.Round(md_Declarations.CSAOCPF[id] / (Math.Pow(2, n) * Math.Sqrt(2)));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 91, "W", 10, 0, ref intA);
                    break;
                }

            case "csaocw thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 93, "R", 15, 11, ref intA);

                    n = (int)Math.Round(Compliment("G", intA, 5));
                    intA = (int)Math.Round(md_Declarations.CSAOCPW[id] / (Math.Pow(2, n) * Math.Sqrt(2)));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 93, "W", 10, 0, ref intA);
                    break;
                }

            case "csfocf thresh":
                {
                    intA = md_Declarations.CSFOCPF_reg[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65086, "W", 6, 5, ref intA);
                    break;
                }

            // Rebuilds the byte with each entry inverted: an entry of 1 contributes 0 and any
            // other value contributes 2^n, undoing Get_Val's inversion. ACOK IP below does the
            // same.
            case "PGOOD IP":
                {
                    intA = 0;
                    n = 0;
                    while (n <= 7)
                    {
                        int pW = Conversions.ToInteger(Interaction.IIf(md_Declarations.PGOOD_IP[n, id] == 1, 0, 1));
                        intA = (int)Math.Round(intA + pW * Math.Pow(2, n));
                        n = n + 1;
                    }

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65034, "W", 7, 0, ref intA);
                    break;
                }

            case "ACOK IP":
                {
                    intA = 0;
                    n = 0;
                    while (n <= 7)
                    {
                        int pW = Conversions.ToInteger(Interaction.IIf(md_Declarations.ACOK_IP[n, id] == 1, 0, 1));
                        intA = (int)Math.Round(intA + pW * Math.Pow(2, n));
                        n = n + 1;
                    }

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65035, "W", 7, 0, ref intA);
                    break;
                }

            case "PGOOD Deb":
                {
                    intA = md_Declarations.PGOOD_Deb[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65029, "W", 1, 0, ref intA);
                    break;
                }

            case "ACOK Deb":
                {
                    intA = md_Declarations.ACOK_Deb[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65029, "W", 5, 4, ref intA);
                    break;
                }

            case "PSON Del":
                {
                    intA = md_Declarations.PSON_Del[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65030, "W", 3, 2, ref intA);
                    break;
                }

            case "PSOFF Del":
                {
                    intA = md_Declarations.PSOFF_Del[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65030, "W", 1, 0, ref intA);
                    break;
                }

            case "RUR":
                {
                    intA = md_Declarations.RUR[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65082, "W", 2, 0, ref intA);
                    break;
                }

            // Inverts PSON_Pol back to the register bit.
            case "PSON Pol":
                {
                    intA = Conversions.ToInteger(Interaction.IIf(md_Declarations.PSON_Pol[id] == 1, 0, 1));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 2, "W", 1, 1, ref intA);
                    break;
                }

            case "PSON SWS":
                {
                    intA = md_Declarations.PSON_SWS[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 1, "W", 7, 7, ref intA);
                    break;
                }

            // Writes the 2-bit type and then sets bit 4 to 1. After this call, Get_Val reads the
            // type back instead of forcing 0.
            case "PSON Type":
                {
                    intA = md_Declarations.PSON_Type[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 2, "W", 3, 2, ref intA);
                    intA = 1;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 2, "W", 4, 4, ref intA);
                    break;
                }

            // Encodes the signed exponent with 3 bits and writes it to bits 2..0 of 65081.
            case "PIN Settings":
                {
                    intA = (int)Math.Round(Compliment("R", md_Declarations.PIN_Settings_Exponent[id], 3));

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65081, "W", 2, 0, ref intA);
                    break;
                }

            case "pinopw thresh":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65081, "R", 2, 0, ref intA);

                    n = (int)Math.Round(Compliment("G", intA, 3));
                    intA = (int)Math.Round(md_Declarations.PINOPW[id] / Math.Pow(2, n));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 107, "W", 10, 0, ref intA);
                    break;
                }

            // Low_Pow_Th with "R" converts the value back to a code, which is clamped to 0..255
            // before the byte write.
            case "low p thresh":
                {
                    intA = (int)Math.Round(Low_Pow_Th(md_Declarations.Low_P_thresh[id], id, "R"));

                    if (intA > 255)
                    {
                        intA = 255;
                    }
                    else if (intA < 0)
                    {
                        intA = 0;
                    }
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65074, "W", 7, 0, ref intA);
                    break;
                }

            // Only the difference between the hysteresis point and the threshold is converted and
            // written to 65102, the reverse of Get_Val adding the two codes. Low_Pow_Th is linear
            // in its value, so converting the difference gives the difference of the codes.
            case "low p thresh hyst":
                {
                    intA = (int)Math.Round(Low_Pow_Th(md_Declarations.Low_P_thresh_hyst[id] - md_Declarations.Low_P_thresh[id], id, "R"));

                    if (intA > 255)
                    {
                        intA = 255;
                    }
                    else if (intA < 0)
                    {
                        intA = 0;
                    }
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65102, "W", 7, 0, ref intA);
                    break;
                }

            case "Fast Loop Settings":
                {
                    intA = md_Declarations.FLS_ED[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65060, "W", 0, 0, ref intA);

                    intA = md_Declarations.FLS_Delay[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65060, "W", 4, 2, ref intA);

                    intA = md_Declarations.FLS_Thresh[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65060, "W", 6, 5, ref intA);

                    break;
                }

            // Negative trims are sent as 127 − trim, so −3 becomes 130, the reverse of Get_Val's
            // mapping.
            case "RTD G Trim":
                {
                    if (md_Declarations.RTDG_Trim[id] >= 0)
                    {
                        intA = md_Declarations.RTDG_Trim[id];
                    }
                    else
                    {
                        intA = 127 - md_Declarations.RTDG_Trim[id];
                    }

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65048, "W", 7, 0, ref intA);
                    break;
                }

            // Negative trims become 511 − trim. Then n & 255 is the low byte for 65047, and (n &
            // 3840) / 256 takes bits 8 to 11 for the 2-bit field in 65046.
            case "RTD O Trim":
                {
                    if (md_Declarations.RTDO_Trim[id] >= 0)
                    {
                        intA = md_Declarations.RTDO_Trim[id];
                    }
                    else
                    {
                        intA = 511 - md_Declarations.RTDO_Trim[id];
                    }

                    n = intA;
                    intA = n & 255;
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65047, "W", 7, 0, ref intA);

                    intA = (int)Math.Round((n & 3840) / 256d);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65046, "W", 1, 0, ref intA);

                    break;
                }

            case "VFB G Trim":
                {
                    if (md_Declarations.VFBG_Trim[id] >= 0)
                    {
                        intA = md_Declarations.VFBG_Trim[id];
                    }
                    else
                    {
                        intA = 127 - md_Declarations.VFBG_Trim[id];
                    }

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65089, "W", 7, 0, ref intA);

                    break;
                }

            case "VAC G Trim":
                {
                    if (md_Declarations.VACG_Trim[id] >= 0)
                    {
                        intA = md_Declarations.VACG_Trim[id];
                    }
                    else
                    {
                        intA = 127 - md_Declarations.VACG_Trim[id];
                    }

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65088, "W", 7, 0, ref intA);

                    break;
                }

            case "VAC O Trim":
                {
                    intA = md_Declarations.VACO_Trim[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65107, "W", 7, 0, ref intA);

                    break;
                }

            case "CS G Trim":
                {
                    if (md_Declarations.CSG_Trim[id] >= 0)
                    {
                        intA = md_Declarations.CSG_Trim[id];
                    }
                    else
                    {
                        intA = 127 - md_Declarations.CSG_Trim[id];
                    }

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65090, "W", 7, 0, ref intA);

                    if (md_Declarations.CSG2_Trim[id] >= 0)
                    {
                        intA = md_Declarations.CSG2_Trim[id];
                    }
                    else
                    {
                        intA = 127 - md_Declarations.CSG2_Trim[id];
                    }

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65150, "W", 7, 0, ref intA);
                    break;
                }

            // Writes the two offset trims in turn, to 65108 and 65151.
            case "CS O Trim":
                {
                    if (md_Declarations.CSO_Trim[id] >= 0)
                    {
                        intA = md_Declarations.CSO_Trim[id];
                    }

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65108, "W", 7, 0, ref intA);

                    if (md_Declarations.CSO2_Trim[id] >= 0)
                    {
                        intA = md_Declarations.CSO2_Trim[id];
                    }

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65151, "W", 7, 0, ref intA);

                    break;
                }

            case "PIN G Trim":
                {
                    if (md_Declarations.PING_Trim[id] >= 0)
                    {
                        intA = md_Declarations.PING_Trim[id];
                    }
                    else
                    {
                        intA = 127 - md_Declarations.PING_Trim[id];
                    }

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65076, "W", 7, 0, ref intA);
                    break;
                }

            case "PIN O Trim":
                {
                    if (md_Declarations.PINO_Trim[id] >= 0)
                    {
                        intA = md_Declarations.PINO_Trim[id];
                    }
                    else
                    {
                        intA = 127 - md_Declarations.PINO_Trim[id];
                    }

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65075, "W", 7, 0, ref intA);
                    break;
                }


            case "PIN2 G Trim":
                {
                    if (md_Declarations.PIN2G_Trim[id] >= 0)
                    {
                        intA = md_Declarations.PIN2G_Trim[id];
                    }
                    else
                    {
                        intA = 127 - md_Declarations.PIN2G_Trim[id];
                    }

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65167, "W", 7, 0, ref intA);
                    break;
                }

            case "PIN2 O Trim":
                {
                    if (md_Declarations.PIN2O_Trim[id] >= 0)
                    {
                        intA = md_Declarations.PIN2O_Trim[id];
                    }
                    else
                    {
                        intA = 127 - md_Declarations.PIN2O_Trim[id];
                    }

                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65166, "W", 7, 0, ref intA);
                    break;
                }

            case "Smart volt":
                {
                    intA = md_Declarations.Smart_voltage_e[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65103, "W", 2, 2, ref intA);
                    break;
                }

            // SHL_Line2 "R" turns each voltage back into a code for the 11-bit field. No clamp is
            // applied before the write.
            case "VOSH thresh":
                {
                    intA = (int)Math.Round(SHL_Line2(md_Declarations.VOSH[id], id, "R"));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65098, "W", 10, 0, ref intA);
                    break;
                }

            case "VOHH thresh":
                {
                    intA = (int)Math.Round(SHL_Line2(md_Declarations.VOHH[id], id, "R"));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65097, "W", 10, 0, ref intA);
                    break;
                }

            case "VOHL thresh":
                {
                    intA = (int)Math.Round(SHL_Line2(md_Declarations.VOHL[id], id, "R"));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65096, "W", 10, 0, ref intA);
                    break;
                }

            case "VOLH thresh":
                {
                    intA = (int)Math.Round(SHL_Line2(md_Declarations.VOLH[id], id, "R"));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65095, "W", 10, 0, ref intA);
                    break;
                }

            case "VOLL thresh":
                {
                    intA = (int)Math.Round(SHL_Line2(md_Declarations.VOLL[id], id, "R"));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65094, "W", 10, 0, ref intA);
                    break;
                }

            // Low_Pow_Th "R" converts VOP1 and VOP2 back into codes for the 12-bit fields.
            case "VOP1 thresh":
                {
                    intA = (int)Math.Round(Low_Pow_Th(md_Declarations.VOP1[id], id, "R"));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65092, "W", 11, 0, ref intA);
                    break;
                }

            case "VOP2 thresh":
                {
                    intA = (int)Math.Round(Low_Pow_Th(md_Declarations.VOP2[id], id, "R"));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65093, "W", 11, 0, ref intA);
                    break;
                }
            // Writes the boolean as 1 or 0 into bit 1 of the shared register 65103.
            case "SyncE":
                {
                    intA = Conversions.ToInteger(Interaction.IIf(md_Declarations.SyncE[id], 1, 0));
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65103, "W", 1, 1, ref intA);
                    break;
                }

            case "SyncFreqDiv":
                {
                    intA = md_Declarations.SyncFreqDiv[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65054, "W", 1, 0, ref intA);
                    break;
                }

            // Multiplies by 1000/40, the inverse of Get_Val, so 10 becomes 250.
            case "SyncDel":
                {
                    intA = (int)Math.Round(md_Declarations.SyncDel[id] * 1000 / 40d);
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65100, "W", 11, 0, ref intA);
                    break;
                }

            case "Phase_Shed":
                {
                    intA = md_Declarations.Phase_Shed[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65103, "W", 4, 4, ref intA);
                    break;
                }

            // Sends the "S" command for register 18, with intA left at 0.
            case "Factory":
                {
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 18, "S", 7, 0, ref intA);
                    break;
                }

            case "AC Loss":
                {
                    intA = md_Declarations.AC_Loss[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65070, "W", 4, 3, ref intA);
                    break;
                }

            case "I Feed Foward":
                {
                    intA = md_Declarations.FF_E[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65103, "W", 6, 6, ref intA);
                    break;
                }

            case "OT FAULT":
                {
                    intA = md_Declarations.OT_FAULT[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65049, "W", 7, 0, ref intA);
                    break;
                }

            case "OT WARN":
                {
                    intA = md_Declarations.OT_WARN[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 65050, "W", 7, 0, ref intA);
                    break;
                }

            case "OT FAULT Response":
                {
                    intA = md_Declarations.OT_RES[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 80, "W", 7, 6, ref intA);
                    break;
                }

            case "OT FAULT Retry":
                {
                    intA = md_Declarations.OT_RETRY[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 80, "W", 5, 3, ref intA);
                    break;
                }

            case "OT FAULT Delay":
                {
                    intA = md_Declarations.OT_DELAY[id];
                    In_Range = md_Aardvark_RALDAREN.I2C(id, 80, "W", 2, 0, ref intA);
                    break;
                }
        }

        return In_Range;
    }

    /// <summary>
    /// Formats a register address for display. Above 255 only the low byte is used: "4G" gives low
    /// byte + 256, while "IC" and "hex" prefix the low byte's hex with "FE", padding one digit with
    /// a zero, and "IC" also appends " h". For 65036 the low byte is 12, giving 268, "FE0C h" or
    /// "FE0C". Addresses of 255 or less print as decimal, hex plus " h", or plain hex, and any
    /// other type prints decimal.
    /// </summary>
    public static string Ext_Add_Conv(int add, string type)
    {

        string Vloc;
        switch (type ?? "")
        {
            case "4G":
                {
                    if (add > 255)
                    {
                        Vloc = ((add & 255) + 256).ToString();
                    }
                    else
                    {
                        Vloc = add.ToString();
                    }

                    break;
                }

            case "IC":
                {
                    if (add > 255)
                    {
                        int idx = add & 255;
                        if (idx < 16)
                        {
                            Vloc = "FE0" + Conversion.Hex(idx) + " h";
                        }
                        else
                        {
                            Vloc = "FE" + Conversion.Hex(idx) + " h";
                        }
                    }
                    else
                    {
                        Vloc = Conversion.Hex(add) + " h";
                    }

                    break;
                }

            case "hex":
                {
                    if (add > 255)
                    {
                        int idx = add & 255;
                        if (idx < 16)
                        {
                            Vloc = "FE0" + Conversion.Hex(idx);
                        }
                        else
                        {
                            Vloc = "FE" + Conversion.Hex(idx);
                        }
                    }
                    else
                    {
                        Vloc = Conversion.Hex(add);
                    }

                    break;
                }

            default:
                {
                    Vloc = add.ToString();
                    break;
                }
        }

        return Vloc;
    }

    /// <summary>
    /// Scales a code by 1/16, so 8 gives 0.5.
    /// </summary>
    public static float Reg_2_DTThresh(int reg)
    {
        float Vloc = 0;
        Vloc = (float)(reg * .0625);
        return Vloc;
    }


    /// <summary>
    /// Maps a code to an index centred on 7. Codes 0 to 7 give 7 to 14, codes 9 to 15 give 6 down
    /// to 0, and code 8 gives 7, the same as code 0.
    /// </summary>
    public static int Reg_2_DTCmb(int reg)
    {
        int Vloc = 0;
        if (reg < 8)
        {
            Vloc = reg + 7;
        }
        else if (reg > 8)
        {
            Vloc = 8 - reg + 7;
        }
        else
        {
            Vloc = 7;
        }

        return Vloc;
    }

    /// <summary>
    /// Reverse mapping. Indices below 8 give 15 − index (6 → 9, 0 → 15), and 8 and above give index
    /// − 7 (8 → 1, 14 → 7), so index 7 becomes 0.
    /// </summary>
    public static int DTCmb_2_Reg(int DTCMB)
    {
        int Vloc = 0;
        if (DTCMB < 8)
        {
            Vloc = 8 - DTCMB + 7;
        }
        else
        {
            Vloc = DTCMB - 7;
        }

        return Vloc;
    }

    /// <summary>
    /// Codes below 8 are positive steps of 5, and codes from 8 up are negative steps of 5 counted
    /// from 8. So 3 gives 15, 8 gives 0 and 11 gives −15.
    /// </summary>
    public static int DTReg_2_Time(int DTCMB)
    {
        int Vloc = 0;
        if (DTCMB < 8)
        {
            Vloc = DTCMB * 5;
        }
        else
        {
            Vloc = ((DTCMB - 8) * -5);
        }

        return Vloc;
    }

    /// <summary>
    /// Converts a low-frequency gain code to decibels: 20 × log10(code × fsw / (204.8 × idx × 2π)).
    /// Here fsw is SwitchFreq_Val × 1000, and idx is 1, 2, 4 or 8 for fsw below 97 700, below 195
    /// 300, below 390 600, or higher. A zero code is treated as 1 so the logarithm stays finite.
    /// LFGain_2_Reg is the inverse, apart from its rounding and clamping.
    /// </summary>
    public static float Reg_2_LFGain(int reg, int id)
    {
        float Vloc = 0;
        if (reg == 0)
        {
            reg = 1;

        }
        int idx;
        if (md_Declarations.SwitchFreq_Val[id] * 1000 < 97700)
        {
            idx = 1;
        }

        else if (md_Declarations.SwitchFreq_Val[id] * 1000 < 195300)
        {
            idx = 2;
        }
        else if (md_Declarations.SwitchFreq_Val[id] * 1000 < 390600)
        {
            idx = 4;
        }
        else
        {
            idx = 8;
        }

        // 1024 / 5.0 is 204.8, the same factor LFGain_2_Reg multiplies by. With fsw 195 300 (idx
        // 4) and code 100, the gain is 20 × log10(19 530 000 / 5147.1) ≈ 71.6 dB.
        Vloc = (float)(20 * Math.Log10((reg * md_Declarations.SwitchFreq_Val[id] * 1000) / (1024 / 5.0 * idx * 2 * Math.PI)));
        return Vloc;
    }

    /// <summary>
    /// Converts a filter gain code to decibels. The reference frequency is chosen by type: the
    /// switching frequency for 0, 1, 4 and 5, 120 for 2, and 1500 for 3. The formula also uses the
    /// frequency code stored in Filter_Freq_Reg at the same type index. Either code is raised to 1
    /// when it is zero.
    /// </summary>
    public static float Reg_2_Gain(int reg, int id, int type)
    {
        float Vloc;
        float FSW = 0f;
        switch (type)
        {
            case 0:
                {
                    FSW = md_Declarations.SwitchFreq_Val[id] * 1000;
                    break;
                }

            case 1:
                {
                    FSW = md_Declarations.SwitchFreq_Val[id] * 1000;
                    break;
                }

            case 2:
                {
                    FSW = 120; //120Hz line frequency
                    break;
                }

            case 3:
                {
                    FSW = 2 * 750;
                    break;
                }

            case 4:
                {
                    FSW = md_Declarations.SwitchFreq_Val[id] * 1000;
                    break;
                }

            case 5:
                {
                    FSW = md_Declarations.SwitchFreq_Val[id] * 1000;
                    break;
                }
        }

        int a = md_Declarations.Filter_Freq_Reg[type, id];
        if (a == 0)
        {
            a = 1;
        }

        if (reg == 0)
        {
            reg = 1;
        }

        // gain = 20 × log10((8r + a × r / 32) × (512 − 2a) / (256 + a) × FSW / 2π). For type 2
        // with r = 1 and a = 1 this is 8.03 × 1.984 × 19.10 ≈ 304.4, about 49.7 dB.
        Vloc = (float)(20 * Math.Log10((8 * reg + (a * reg / 32.0)) * (((double)(512 - 2 * a) / (double)(256 + a)) * (FSW / (2 * Math.PI)))));
        return Vloc;
    }


    /// <summary>
    /// Turns a gain in decibels, passed in the parameter named reg, into a code: 32π × 10^(dB/20) /
    /// ((256 − a) × FSW). Here a is the stored frequency code for the same type index, raised to 1
    /// if zero, and the result is clamped to 0..255 but not rounded. It reads the same shared state
    /// as Reg_2_Gain, so Filter_Freq_Reg and SwitchFreq_Val must be current.
    /// </summary>
    public static float Gain_2_Reg(int reg, int id, int type)
    {
        float Vloc;
        float FSW = 0f;
        switch (type)
        {
            case 0:
                {
                    FSW = md_Declarations.SwitchFreq_Val[id] * 1000;
                    break;
                }

            case 1:
                {
                    FSW = md_Declarations.SwitchFreq_Val[id] * 1000;
                    break;
                }

            case 2:
                {
                    FSW = 120; //120Hz line frequency
                    break;
                }

            case 3:
                {
                    FSW = 2 * 750;
                    break;
                }

            case 4:
                {
                    FSW = md_Declarations.SwitchFreq_Val[id] * 1000;
                    break;
                }

            case 5:
                {
                    FSW = md_Declarations.SwitchFreq_Val[id] * 1000;
                    break;
                }
        }

        int a = md_Declarations.Filter_Freq_Reg[type, id];
        if (a == 0)
        {
            a = 1;
        }

        Vloc = (float)(32 * Math.PI * Math.Pow(10, reg / 20.0) / ((256 - a) * FSW));
        if (Vloc < 0) Vloc = 0;
        if (Vloc > 255) Vloc = 255;
        return Vloc;
    }

    /// <summary>
    /// Looks up codes 0 to 7 in a fixed table that rises from 12.5 to 50. Any other code returns 0.
    /// </summary>
    public static float Reg_2_ModH(int reg)
    {
        float Vloc = 0;
        switch (reg)
        {
            case 0:
                {
                    Vloc = 12.5f;
                    break;
                }

            case 1:
                {
                    Vloc = 25;
                    break;
                }

            case 2:
                {
                    Vloc = 31.25f;
                    break;
                }

            case 3:
                {
                    Vloc = 37.5f;
                    break;
                }

            case 4:
                {
                    Vloc = 43.75f;
                    break;
                }

            case 5:
                {
                    Vloc = 46.88f;
                    break;
                }

            case 6:
                {
                    Vloc = 48.44f;
                    break;
                }

            case 7:
                {
                    Vloc = 50;
                    break;
                }
        }

        return Vloc;
    }

    /// <summary>
    /// Codes 0 to 3 map to 50, 48.44, 46.88 and 43.75, the top of the Reg_2_ModH table in reverse.
    /// Other codes return 0.
    /// </summary>
    public static float Reg_2_ModL(int reg)
    {
        float Vloc = 0;
        switch (reg)
        {
            case 0:
                {
                    Vloc = 50;
                    break;
                }

            case 1:
                {
                    Vloc = 48.44f;
                    break;
                }

            case 2:
                {
                    Vloc = 46.88f;
                    break;
                }

            case 3:
                {
                    Vloc = 43.75f;
                    break;
                }
        }

        return Vloc;
    }

    /// <summary>
    /// Converts a high-frequency gain code to decibels. The zero and pole frequencies become ZD =
    /// exp(−2π × Z / fsw) and PD = exp(−2π × P / fsw). The gain is 20 × log10(code / 7.68 × N(PD) /
    /// N(ZD)), where N(x) = √(cos(0.6283 − x)² + 0.0001202). A code of 0 is treated as 1.
    /// </summary>
    public static float Reg_2_HFGain(int reg, int id, float ZeroFreq, float PoleFreq) // configured for HF 
    {
        float Vloc = 0;
        if (reg == 0)
        {
            reg = 1;

        }
        int idx;
        if (md_Declarations.SwitchFreq_Val[id] * 1000 < 97700)
        {
            idx = 1;
        }

        else if (md_Declarations.SwitchFreq_Val[id] * 1000 < 195300)
        {
            idx = 2;
        }
        else if (md_Declarations.SwitchFreq_Val[id] * 1000 < 390600)
        {
            idx = 4;
        }
        else
        {
            idx = 8;
        }

        float ZD = (float)Math.Exp(-2 * Math.PI * ZeroFreq / (md_Declarations.SwitchFreq_Val[id] * 1000));
        float PD = (float)Math.Exp(-2 * Math.PI * PoleFreq / (md_Declarations.SwitchFreq_Val[id] * 1000));
        Vloc = (float)(20 * Math.Log10(reg / 7.68 * Math.Pow(Math.Pow(Math.Cos(0.6283 - PD), 2) + 0.0001202, 0.5) / Math.Pow(Math.Pow(Math.Cos(0.6283 - ZD), 2) + 0.0001202, 0.5)));
        return Vloc;
    }


    /// <summary>
    /// Inverse of Reg_2_HFGain. The linear gain is multiplied by N(ZD) / N(PD) and by 256 × 0.03 =
    /// 7.68, the same factor Reg_2_HFGain divides by, then rounded and clamped to 0..255. The zero
    /// and pole frequencies must match the ones used when reading, or the round trip changes the
    /// code.
    /// </summary>
    public static int HFGain_2_Reg(float gain, int id, float ZeroFreq, float PoleFreq) // configured for HF 
    {
        int Vloc = 0;
        float KHF;

        float ZD = (float)Math.Exp(-2 * Math.PI * ZeroFreq / (md_Declarations.SwitchFreq_Val[id] * 1000));
        float PD = (float)Math.Exp(-2 * Math.PI * PoleFreq / (md_Declarations.SwitchFreq_Val[id] * 1000));
        float gn = (float)Math.Pow(10, gain / 20);
        KHF = (float)(gn * Math.Pow(Math.Pow(Math.Cos(0.6283 - ZD), 2) + 0.0001202, 0.5) / Math.Pow(Math.Pow(Math.Cos(0.6283 - PD), 2) + 0.0001202, 0.5));

        Vloc = (int)Math.Round(KHF * 256 * 0.03);
        if (Vloc < 0) Vloc = 0;
        if (Vloc > 255) Vloc = 255;
        return Vloc;
    }


    /// <summary>
    /// code = round(204.8 × idx × 2π × 10^(dB/20) / fsw), using the same band index as
    /// Reg_2_LFGain, clamped to 0..255. 71.6 dB at fsw 195 300 returns about 100.
    /// </summary>
    public static int LFGain_2_Reg(float gain, int id)
    {
        int Vloc = 0;
        int idx;
        if (md_Declarations.SwitchFreq_Val[id] * 1000 < 97700)
        {
            idx = 1;
        }

        else if (md_Declarations.SwitchFreq_Val[id] * 1000 < 195300)
        {
            idx = 2;
        }
        else if (md_Declarations.SwitchFreq_Val[id] * 1000 < 390600)
        {
            idx = 4;
        }
        else
        {
            idx = 8;
        }

        float gn = (float)(Math.Pow(10, gain / 20));
        float s = (float)(2 * Math.PI * gn / (md_Declarations.SwitchFreq_Val[id] * 1000));
        Vloc = (int)Math.Round(204.8 * s * idx);
        if (Vloc < 0) Vloc = 0;
        if (Vloc > 255) Vloc = 255;
        return Vloc;
    }

    /// <summary>
    /// Converts a filter frequency code to hertz as (512 − 2 × code) × FSW / ((256 + code) × 2π),
    /// with FSW chosen by type as in Reg_2_Gain. Larger codes give lower frequencies, and code 0 is
    /// treated as 1. Code 128 at type 2 gives about 12.73.
    /// </summary>
    public static float Reg_2_Freq(int reg, int id, int type)
    {
        float Vloc = 0;
        float FSW = 0f;
        switch (type)
        {
            case 0:
                {
                    FSW = md_Declarations.SwitchFreq_Val[id] * 1000;
                    break;
                }

            case 1:
                {
                    FSW = md_Declarations.SwitchFreq_Val[id] * 1000;
                    break;
                }

            case 2:
                {
                    FSW = 120; //120Hz line frequency
                    break;
                }

            case 3:
                {
                    FSW = 2 * 750;
                    break;
                }

            case 4:
                {
                    FSW = md_Declarations.SwitchFreq_Val[id] * 1000;
                    break;
                }

            case 5:
                {
                    FSW = md_Declarations.SwitchFreq_Val[id] * 1000;
                    break;
                }
        }

        if (reg == 0)
        {
            reg = 1;

        }

        Vloc = (float)(((512 - 2 * reg) * FSW) / ((256 + reg) * 2 * Math.PI));
        return Vloc;
    }

    /// <summary>
    /// Algebraic inverse of Reg_2_Freq: code = 256 × (FSW − f × π) / (FSW + f × π), rounded and
    /// clamped to 0..255. For type 2, 12.73 gives back 128. A frequency above FSW/π gives a
    /// negative result, which is clamped to 0.
    /// </summary>
    public static int Freq_2_Reg(float freq, int id, int type)
    {
        int Vloc = 0;
        float FSW = 0f;
        switch (type)
        {
            case 0:
                {
                    FSW = md_Declarations.SwitchFreq_Val[id] * 1000;
                    break;
                }

            case 1:
                {
                    FSW = md_Declarations.SwitchFreq_Val[id] * 1000;
                    break;
                }

            case 2:
                {
                    FSW = 120; //120Hz line frequency
                    break;
                }

            case 3:
                {
                    FSW = 2 * 750;
                    break;
                }

            case 4:
                {
                    FSW = md_Declarations.SwitchFreq_Val[id] * 1000;
                    break;
                }

            case 5:
                {
                    FSW = md_Declarations.SwitchFreq_Val[id] * 1000;
                    break;
                }
        }

        Vloc = (int)Math.Round((256 * (FSW - freq * Math.PI) / (FSW + freq * Math.PI)));
        if (Vloc < 0) Vloc = 0;
        if (Vloc > 255) Vloc = 255;
        return Vloc;
    }

    /// <summary>
    /// Converts the 6-bit switching-frequency code to a frequency by first building a period in
    /// seconds. The code is shifted up by 3, and the shifted value picks a band with its own step:
    /// 4 to 7 step by 64 × 40 ns, 8 to 15 by 32 × 40 ns, 16 to 31 by 8 × 40 ns, and 32 to 63 by 2 ×
    /// 40 ns. Values below 4, equal to 64, and above 64 get fixed periods.
    /// </summary>
    public static float SF_Conversion(int reg)
    {
        float Vloc = 0f;
        // Examples: code 5 → 8 → 512 × 40 ns = 20.48 µs → 48.83; code 13 → 16 → 10.24 µs → 97.66;
        // code 29 → 32 → 5.12 µs → 195.3; code 61 → 64 → 2.56 µs → 390.6.
        reg = reg + 3;
        if (reg < 4)
        {
            Vloc = (float)(33280 * Math.Pow(10, -9));
        }
        else if (reg < 8)
        {
            Vloc = (float)((1024 - reg * 64) * 40 * Math.Pow(10, -9));
        }
        else if (reg < 16)
        {
            Vloc = (float)((512 - (reg-8) * 32) * 40 * Math.Pow(10, -9));
        }
        else if (reg < 32)
        {
            Vloc = (float)((256 - (reg -16) * 8) * 40 * Math.Pow(10, -9));
        }
        else if (reg < 64)
        {
            Vloc = (float)((128 - (reg-32) *2) * 40 * Math.Pow(10, -9));
        }
        else if (reg == 64)
        {
            Vloc = (float)(2560 * Math.Pow(10, -9));
        }
        else
        {
            Vloc = (float)(2480 * Math.Pow(10, -9));
        }

        // The period is in seconds, so 1 / (period × 1000) is the frequency in thousands of hertz.
        // Reg_2_Freq and the gain helpers multiply SwitchFreq_Val by 1000 to get hertz back.
        Vloc = 1 / (Vloc * 1000);
        return Vloc;
    }



    /// <summary>
    /// Piecewise polynomial of the raw value: a cubic below 332 and a quartic from 332 up. A raw 0
    /// gives 147.81.
    /// </summary>
    public static float Temp_Conversion(int reg_val)
    {
        float Vloc = 0f;

        if (reg_val < 332)
        {
            Vloc = (float)((-9.0 * Math.Pow(10, -7)) * Math.Pow(reg_val, 3) + 0.001 * Math.Pow(reg_val, 2) - 0.4662 * reg_val + 147.81);
        }
        else
        {
            Vloc = (float)((6.0 * Math.Pow(10, -13)) * Math.Pow(reg_val, 4) - (7 * Math.Pow(10, -9)) * Math.Pow(reg_val, 3) + (3 * Math.Pow(10, -5)) * Math.Pow(reg_val, 2) - 0.0653 * reg_val + 88.947);
        }

        return Vloc;
    }

    /// <summary>
    /// Builds the label "&lt;ind × 3&gt;mV...&lt;temperature&gt;C". The temperature is
    /// Temp_Conversion of round(ind × 0.003 × 256 / 1.6), which is round(ind × 0.48), so ind 100
    /// converts raw 48. Conversion.Str puts a leading space before a non-negative number.
    /// </summary>
    public static string Temp_cmb_Conversion(int ind)
    {
        string Vloc = null;
        Vloc = Conversion.Str(ind * 3) + "mV" + "..." + Math.Round(Temp_Conversion((int)Math.Round(ind * .003 * 256 / 1.6)), 2) + "C";
        return Vloc;
    }


    /// <summary>
    /// Shows a code as a percentage (code × 0.625) and as a voltage (OPV_Nom[0] × code × 1.6 / 256,
    /// with the factor rounded to three places). Code 160 is handled separately but gives the same
    /// 100 % and 1 × OPV_Nom[0]. Code 128 gives 80 % and 0.8 × OPV_Nom[0].
    /// </summary>
    public static string OVS_Conversion(int reg_val, int id)
    {
        string Vloc = null;
        int a = 160;
        if (reg_val == a)
        {
            Vloc = Conversion.Str(Math.Round(new decimal(100), 1)) + "%" + ".." + Conversion.Str(Math.Round(md_Declarations.OPV_Nom[0, id], 2)) + " " + "V";
        }
        else
        {
            Vloc = Conversion.Str(Math.Round(reg_val * (0.625), 1)) + "%" + ".." + Conversion.Str(Math.Round((md_Declarations.OPV_Nom[0, id] * Conversions.ToDouble(Conversion.Str(Math.Round(reg_val * 1.6 / 256, 3)))), 2)) + " " + "V";
        }

        return Vloc;
    }

    /// <summary>
    /// Offsets the code by 89 before scaling by 1.6/128, so code 0 is about 111.25 % and each step
    /// adds 1.25 % of OPV_Nom[0].
    /// </summary>
    public static string VS3OVP_Conversion(int reg_val, int id)
    {
        string Vloc = null;
        Vloc = Conversion.Str(Math.Round((89 + reg_val) / 128.0 * 1.6 * 100, 1)) + "%" + ".." + Conversion.Str(Math.Round((89 + reg_val) / 128.0 * 1.6 * md_Declarations.OPV_Nom[0, id], 1)) + " " + "V";
        return Vloc;
    }

    /// <summary>
    /// No offset here: code × 1.6/128 gives the fraction, so code 64 is 80 % and 0.8 × OPV_Nom[0].
    /// </summary>
    public static string VS1UVP_Conversion(int reg_val, int id)
    {
        string Vloc = null;
        Vloc = Conversion.Str(Math.Round(reg_val / 128.0 * 1.6 * 100, 2)) + "%" + ".." + Conversion.Str(Math.Round(reg_val / 128.0 * 1.6 * md_Declarations.OPV_Nom[0, id], 2)) + " " + "V";
        return Vloc;
    }

    /// <summary>
    /// Current label IPI_Nom[0] × (1 + 8 × code) / 256 × 1.6, so Cal_Nom or Cal_Limits must have
    /// set IPI_Nom first. Code 0 gives IPI_Nom[0] × 0.00625.
    /// </summary>
    public static string CS1OCP_Conversion(int reg_val, int id)
    {
        string Vloc = null;
        Vloc = Conversion.Str(Math.Round(md_Declarations.IPI_Nom[0, id] * ((1 + 8 * reg_val) / 256.0) * 1.6, 2)) + " " + "A";
        return Vloc;
    }

    /// <summary>
    /// The multiplier n comes from CS2_Nom[1, id]: 0 → 4, 1 → 2, 2 and 3 → 1. The percentage is (1
    /// + code) / 256 × 0.25 × 1000 × 100 / (n × Board[3] × Board[4]). The current uses the same
    /// formula without the × 100 and Board[4] terms.
    /// </summary>
    public static string CS2OCP_Conversion(int reg_val, int id)
    {
        string Vloc = null;
        int n = 0;
        switch (md_Declarations.CS2_Nom[1, id])
        {
            case 0:
                {
                    n = 4;
                    break;
                }

            case 1:
                {
                    n = 2;
                    break;
                }

            case 2:
                {
                    n = 1;
                    break;
                }

            case 3:
                {
                    n = 1;
                    break;
                }
        }

        Vloc = Conversion.Str(Math.Round((1 + reg_val) / 256.0 * 0.25 * 1000 * 100 / (n * md_Declarations.Board[3, id] * md_Declarations.Board[4, id]), 2)) + "%" + "..." + Conversion.Str(Math.Round((1 + reg_val) / 256.0 * 0.25 * 1000 / (n * md_Declarations.Board[3, id]), 2)) + " " + "A";
        return Vloc;
    }

    /// <summary>
    /// Here n maps the other way: 0 → 1, 1 → 2, 2 → 4. Codes 1 to 7 pick a fixed step from 1.5 up
    /// to 11.5, multiply it by n and divide by Board[3] for the current, and also by Board[4] with
    /// × 100 for the percentage. Code 0 and codes above 7 show zero.
    /// </summary>
    public static string LLM_Conversion(int reg_val, int id)
    {
        string Vloc = null;
        int n = 0;
        switch (md_Declarations.CS2_Nom[1, id])
        {
            case 0:
                {
                    n = 1;
                    break;
                }

            case 1:
                {
                    n = 2;
                    break;
                }

            case 2:
                {
                    n = 4;
                    break;
                }
        }

        switch (reg_val)
        {
            case 0:
                {
                    Vloc = Conversion.Str(Math.Round(0 / md_Declarations.Board[3, id], 2)) + "A" + " ..." + Conversion.Str(Math.Round(0 / (md_Declarations.Board[3, id] * md_Declarations.Board[4, id]), 2)) + "%";
                    break;
                }

            case 1:
                {
                    Vloc = Conversion.Str(Math.Round(1.5 * n / md_Declarations.Board[3, id], 2)) + "A" + " ..." + Conversion.Str(Math.Round((1.5 * n * 100 / (md_Declarations.Board[3, id] * md_Declarations.Board[4, id])), 2)) + "%";
                    break;
                }

            case 2:
                {
                    Vloc = Conversion.Str(Math.Round(3.1 * n / md_Declarations.Board[3, id], 2)) + "A" + " ..." + Conversion.Str(Math.Round((3.1 * n * 100 / (md_Declarations.Board[3, id] * md_Declarations.Board[4, id])), 2)) + "%";
                    break;
                }

            case 3:
                {
                    Vloc = Conversion.Str(Math.Round(4.9 * n / md_Declarations.Board[3, id], 2)) + "A" + " ..." + Conversion.Str(Math.Round((4.9 * n * 100 / (md_Declarations.Board[3, id] * md_Declarations.Board[4, id])), 2)) + "%";
                    break;
                }

            case 4:
                {
                    Vloc = Conversion.Str(Math.Round(6.6 * n / md_Declarations.Board[3, id], 2)) + "A" + " ..." + Conversion.Str(Math.Round((6.6 * n * 100 / (md_Declarations.Board[3, id] * md_Declarations.Board[4, id])), 2)) + "%";
                    break;
                }

            case 5:
                {
                    Vloc = Conversion.Str(Math.Round(8.3 * n / md_Declarations.Board[3, id], 2)) + "A" + " ..." + Conversion.Str(Math.Round((8.3 * n * 100 / (md_Declarations.Board[3, id] * md_Declarations.Board[4, id])), 2)) + "%";
                    break;
                }

            case 6:
                {
                    Vloc = Conversion.Str(Math.Round(9.8 * n / md_Declarations.Board[3, id], 2)) + "A" + " ..." + Conversion.Str(Math.Round((9.8 * n * 100 / (md_Declarations.Board[3, id] * md_Declarations.Board[4, id])), 2)) + "%";
                    break;
                }

            case 7:
                {
                    Vloc = Conversion.Str(Math.Round(11.5 * n / md_Declarations.Board[3, id], 2)) + "A" + " ..." + Conversion.Str(Math.Round((11.5 * n * 100 / (md_Declarations.Board[3, id] * md_Declarations.Board[4, id])), 2)) + "%";
                    break;
                }

            default:
                {
                    Vloc = Conversion.Str(Math.Round(0 / md_Declarations.Board[3, id], 2)) + "A" + " ..." + Conversion.Str(Math.Round(0 / (md_Declarations.Board[3, id] * md_Declarations.Board[4, id]), 2)) + "%";
                    break;
                }
        }

        return Vloc;
    }

    /// <summary>
    /// Steps of 25 mV starting from −105, divided by Board[3] for amperes. Code 4 gives −5 mV and
    /// code 5 gives 20 mV.
    /// </summary>
    public static string FORFET_Conversion(int reg_val, int id)
    {
        string Vloc = null;
        Vloc = Conversion.Str(-105 + reg_val * 25) + " mV" + "....." + Conversion.Str(Math.Round(((-105 + reg_val * 25) / md_Declarations.Board[3, id]), 2)) + "A";
        return Vloc;
    }

    /// <summary>
    /// Steps of −5 mV per code, so code 3 gives −15 mV and −15 / Board[3] A.
    /// </summary>
    public static string AORFET_Conversion(int reg_val, int id)
    {
        string Vloc = null;
        Vloc = Conversion.Str(reg_val * -5) + " mV" + "....." + Conversion.Str(Math.Round((reg_val * -5 / md_Declarations.Board[3, id]), 2)) + "A";
        return Vloc;
    }

    /// <summary>
    /// Code 0 gives −0.5 × OPV_Nom[0] × 15.8, and any other code gives (code − 1) × OPV_Nom[0] ×
    /// 15.8, so code 1 is 0. With OPV_Nom[0] = 10, code 0 gives −79 and code 3 gives 316.
    /// </summary>
    public static string EORFET_Conversion(int reg_val, int id)
    {
        string Vloc = null;
        int selectCase = reg_val;
        switch (selectCase)
        {
            case 0:
                {
                    Vloc = Conversion.Str(-md_Declarations.OPV_Nom[0, id]*.5* 15.8) + "mV";
                    break;
                }

            default:
                {
                    Vloc = Conversion.Str(md_Declarations.OPV_Nom[0, id] * (reg_val - 1) * 15.8) + "mV";
                    break;
                }
        }

        return Vloc;
    }

    /// <summary>
    /// Converts between a two's-complement field and a signed value. "G" decodes: a value strictly
    /// greater than 2^(bits−1) has 2^bits subtracted, so with 3 bits 7 → −1 and 5 → −3, while 0 to
    /// 3 stay as they are. Any other type encodes: a negative value has 2^bits added, so −3 → 5
    /// with 3 bits and −11 → 245 with 8 bits. Zero returns 0 in both directions.
    /// </summary>
    public static float Compliment(string type, float num, int bits)
    {
        float Vloc = 0;
        switch (type ?? "")
        {
            case "G":
                {
                    if (num > Math.Pow(2, bits - 1))
                    {
                        Vloc = (float)(num - Math.Pow(2, bits));
                    }
                    else
                    {
                        Vloc = num;
                    }

                    break;
                }

            default:
                {
                    if (num < 0)
                    {
                        Vloc = (float)(num + Math.Pow(2, bits));
                    }
                    else
                    {
                        Vloc = num;
                    }

                    break;
                }
        }

        if (num == 0) Vloc = 0;
        return Vloc;
    }

    /// <summary>
    /// (code × 8 + 6) × 42 ms, so code 0 gives 252 ms and each step adds 336 ms.
    /// </summary>
    public static string PMBUS_F_Delay(int reg)
    {
        string Vloc = null;
        Vloc = Conversion.Str((reg * 8 + 6) * 42) + "ms";
        return Vloc;
    }

    /// <summary>
    /// Probes whether register 65079 accepts writes. It reads the byte, writes a value one away
    /// from it (one lower when the byte is 255, so it stays within eight bits) and reads it back.
    /// Unlock[id] is set to whether the readback matches, and finally the original byte is written
    /// back, so the restore must stay last.
    /// </summary>
    public static void Unlock_Test(int id)
    {
        int newValue;
        int intA = 0;
        int unlock1 = 0;
        md_Aardvark_RALDAREN.I2C(id, 65079, "R", 7, 0, ref intA);
        newValue = (int)Conversion.Val(Interaction.IIf(intA < 255, intA + 1, intA - 1));
        md_Aardvark_RALDAREN.I2C(id, 65079, "W", 7, 0, ref newValue);
        md_Aardvark_RALDAREN.I2C(id, 65079, "R", 7, 0, ref unlock1);
        md_Declarations.Unlock[id] = (bool)Interaction.IIf(newValue == unlock1, true, false);
        md_Aardvark_RALDAREN.I2C(id, 65079, "W", 7, 0, ref intA);
    }

    /// <summary>
    /// Translates between the combined index FOCP_F[1] and its two fields, FOCP_F2[0] (0 to 3) and
    /// FOCP_F2[1] (0 to 3). With "G", a field0 of 0 gives 0 and 1, 2 and 3 add bases 1, 5 and 9 to
    /// field1, covering 0 to 12. Any other type splits the index back: 0 → (0, 0), 1 to 4 → 1, 5 to
    /// 8 → 2, 9 and up → 3, with field1 being the index minus that base, so 6 → (2, 1).
    /// </summary>
    public static void Fast_OCP(ref int id, ref string type)
    {
        if (type == "G")
        {
            switch (md_Declarations.FOCP_F2[0, id])
            {
                case 0:
                    {
                        md_Declarations.FOCP_F[1, id] = 0;
                        break;
                    }

                case 1:
                    {
                        md_Declarations.FOCP_F[1, id] = md_Declarations.FOCP_F2[1, id] + 1;
                        break;
                    }

                case 2:
                    {
                        md_Declarations.FOCP_F[1, id] = md_Declarations.FOCP_F2[1, id] + 5;
                        break;
                    }

                case 3:
                    {
                        md_Declarations.FOCP_F[1, id] = md_Declarations.FOCP_F2[1, id] + 9;
                        break;
                    }
            }
        }
        else if (md_Declarations.FOCP_F[1, id] == 0)
        {
            md_Declarations.FOCP_F2[0, id] = 0;
            md_Declarations.FOCP_F2[1, id] = 0;
        }
        else if (md_Declarations.FOCP_F[1, id] < 5)
        {
            md_Declarations.FOCP_F2[0, id] = 1;
            md_Declarations.FOCP_F2[1, id] = md_Declarations.FOCP_F[1, id] - 1;
        }
        else if (md_Declarations.FOCP_F[1, id] < 9)
        {
            md_Declarations.FOCP_F2[0, id] = 2;
            md_Declarations.FOCP_F2[1, id] = md_Declarations.FOCP_F[1, id] - 5;
        }
        else
        {
            md_Declarations.FOCP_F2[0, id] = 3;
            md_Declarations.FOCP_F2[1, id] = md_Declarations.FOCP_F[1, id] - 9;
        }
    }

    /// <summary>
    /// "ME" splits a positive Value into an 8-bit two's-complement exponent and a 16-bit mantissa
    /// held as two bytes. The exponent is round(log2(Value / 32768)), so the mantissa lands near
    /// 32768. "V" rebuilds Value from the bytes and the exponent. For 12: log2(12 / 32768) ≈ −11.4
    /// → −11, mantissa 24576, exponent code 245, MantL 0 and MantH 96, and "V" turns those back
    /// into 12.
    /// </summary>
    public static void Mant_Exp(string type, ref double Value, ref int MantL, ref int MantH, ref int Exp)
    {
        int Msum;
        switch (type ?? "")
        {
            case "ME":
                {
                    // Zero is handled separately, because the logarithm of zero is not finite, and
                    // all three outputs are set to 0. Since the exponent is rounded, a positive
                    // Value gets a mantissa between about 23 170 and 46 341, which fits the two
                    // bytes.
                    if (Value != 0d)
                    {
                        Exp = (int)Math.Round(Math.Log(Value / 32768d) / Math.Log(2d));
                        Msum = (int)Math.Round(Value * Math.Pow(2, -Exp));
                        Exp = (int)Math.Round(Compliment("R", Exp, 8));
                        MantL = Msum & 255;
                        MantH = (int)Math.Round((Msum & 65280) / 256d);
                    }
                    else
                    {
                        Exp = 0;
                        MantL = 0;
                        MantH = 0;
                    }

                    break;
                }

            case "V":
                {
                    Msum = MantH * 256 + MantL;
                    Exp = (int)Math.Round(Compliment("G", Exp, 8));
                    Value = Msum * Math.Pow(2, Exp);
                    break;
                }
        }
    }

    /// <summary>
    /// "Val" multiplies by a power of ten chosen by num: 10^3 for 1 to 5, 10^−3 for 6, 9, 11, 12
    /// and 19, and 10^−6 for 8, 10 and 18. Any other num is returned unchanged. Any other type
    /// divides by the same factor, so the two directions undo each other; num 6 turns 5 into 0.005
    /// and back.
    /// </summary>
    public static float Board_Conversion(string type, int num, float val)
    {
        float Vloc = 0;
        if (type == "Val")
        {
            switch (num)
            {
                case 1:
                    {
                        Vloc = (float)(val * Math.Pow(10, 3));
                        break;
                    }

                case 2:
                    {
                        Vloc = (float)(val * Math.Pow(10, 3));
                        break;
                    }

                case 3:
                    {
                        Vloc = (float)(val * Math.Pow(10, 3));
                        break;
                    }

                case 4:
                    {
                        Vloc = (float)(val * Math.Pow(10, 3));
                        break;
                    }

                case 5:
                    {
                        Vloc = (float)(val * Math.Pow(10, 3));
                        break;
                    }

                case 6:
                    {
                        Vloc = (float)(val * Math.Pow(10, -3));
                        break;
                    }

                case 8:
                    {
                        Vloc = (float)(val * Math.Pow(10, -6));
                        break;
                    }

                case 9:
                    {
                        Vloc = (float)(val * Math.Pow(10, -3));
                        break;
                    }

                case 10:
                    {
                        Vloc = (float)(val * Math.Pow(10, -6));
                        break;
                    }

                case 11:
                    {
                        Vloc = (float)(val * Math.Pow(10, -3));
                        break;
                    }

                case 12:
                    {
                        Vloc = (float)(val * Math.Pow(10, -3));
                        break;
                    }

                case 18:
                    {
                        Vloc = (float)(val * Math.Pow(10, -6));
                        break;
                    }

                case 19:
                    {
                        Vloc = (float)(val * Math.Pow(10, -3));
                        break;
                    }

                default:
                    {
                        Vloc = val;
                        break;
                    }
            }
        }
        else
        {
            switch (num)
            {
                case 1:
                    {
                        Vloc = (float)(val / Math.Pow(10, 3));
                        break;
                    }

                case 2:
                    {
                        Vloc = (float)(val / Math.Pow(10, 3));
                        break;
                    }

                case 3:
                    {
                        Vloc = (float)(val / Math.Pow(10, 3));
                        break;
                    }

                case 4:
                    {
                        Vloc = (float)(val / Math.Pow(10, 3));
                        break;
                    }

                case 5:
                    {
                        Vloc = (float)(val / Math.Pow(10, 3));
                        break;
                    }

                case 6:
                    {
                        Vloc = (float)(val / Math.Pow(10, -3));
                        break;
                    }

                case 8:
                    {
                        Vloc = (float)(val / Math.Pow(10, -6));
                        break;
                    }

                case 9:
                    {
                        Vloc = (float)(val / Math.Pow(10, -3));
                        break;
                    }

                case 10:
                    {
                        Vloc = (float)(val / Math.Pow(10, -6));
                        break;
                    }

                case 11:
                    {
                        Vloc = (float)(val / Math.Pow(10, -3));
                        break;
                    }

                case 12:
                    {
                        Vloc = (float)(val / Math.Pow(10, -3));
                        break;
                    }

                case 18:
                    {
                        Vloc = (float)(val / Math.Pow(10, -6));
                        break;
                    }

                case 19:
                    {
                        Vloc = (float)(val / Math.Pow(10, -3));
                        break;
                    }

                default:
                    {
                        Vloc = val;
                        break;
                    }
            }
        }

        return Vloc;
    }

    /// <summary>
    /// code × 4 × 0.04096, rounded to two places, so code 10 gives 1.64.
    /// </summary>
    public static float Period_Set(int reg)
    {
        float Vloc = 0;
        Vloc = (float)Math.Round(reg * 4 * 0.04096, 2);
        return Vloc;
    }

    /// <summary>
    /// Returns round(0.5 / (Board[6] / div)) for code 0 and round(0.75 / (Board[6] / div))
    /// otherwise, as a whole number. div is Board[15] when Dev_Type is "ADP1047" and Board[14] is
    /// 1, or when another device has Topo 1; otherwise it is 1. FOCP and Low_Pow_Th choose div the
    /// same way. With Board[6] = 0.01 and div = 1 the result is 50 or 75.
    /// </summary>
    public static float CS_Range(int reg, int id)
    {
        float Vloc = 0f;
        float div = 1;

        if (md_Declarations.Dev_Type == "ADP1047")
        {
            if (md_Declarations.Board[14, id] == 1)
            {
                div = md_Declarations.Board[15, id];
            }
        }
        else
        {
            // The question being asked is Flyback or Forward

            if (md_Declarations.Topo[id] == 1)  //Flyback
            {
                div = md_Declarations.Board[15, id];
            }
        }

        if (reg == 0)
        {
            Vloc = (float)Math.Round(0.5 / (md_Declarations.Board[6, id] / div), 0);
        }
        else
        {
            Vloc = (float)Math.Round(0.75 / (md_Declarations.Board[6, id] / div), 0);
        }

        return Vloc;
    }

    /// <summary>
    /// Finds the smallest exponent x from −16 to 15 for which Max_range × 2^x exceeds Max_value,
    /// returning 16 when none does. For Max_value 100 and Max_range 1023, x = −4 gives 63.9 and x =
    /// −3 gives 127.9, so −3 is returned.
    /// </summary>
    public static int EXP_Select(float Max_value, int Max_range)
    {
        int Vloc = 0;
        int x = -16;

        while (x <= 15)
        {
            if (Max_value < Max_range * Math.Pow(2, x))
            {
                break;
            }

            x = x + 1;
        }

        Vloc = x;
        return Vloc;
    }

    /// <summary>
    /// Maps a range to an exponent in doubling bands: up to 2 → −10, up to 4 → −9, up to 8 → −8, up
    /// to 16 → −7, up to 32 → −6, and above that −5. A range of 10 gives −7, and zero or a negative
    /// range gives −10.
    /// </summary>
    public static int IIN_Settings(float range)
    {
        int Vloc = 0;
        float R;
        float n = range;
        if ((n <= 2))
        {
            R = -10;
        }
        else if ((n <= 4))
        {
            R = -9;
        }
        else if ((n <= 8))
        {
            R = -8;
        }
        else if ((n <= 16))
        {
            R = -7;
        }
        else if ((n <= 32))
        {
            R = -6;
        }
        else
        {
            R = -5;
        }

        Vloc = (int)Math.Round(R);
        return Vloc;
    }

    /// <summary>
    /// Converts the 2-bit fast-OCP code to a current. With ILIM_Sense 1 the result is (1.5 − (20 ×
    /// code + 20) × 10^−6 × Board[5]) / Board[12]. Otherwise it is (−0.5 + (20 × code + 60) × 10^−6
    /// × Board[5]) / (Board[6] / div), with div chosen as in CS_Range. For Board[5] = 10 000, code
    /// 0 and ILIM_Sense 0 the numerator is 0.1, so Board[6] = 0.01 gives 10.
    /// </summary>
    public static float FOCP(int reg, int id)
    {
        float Vloc = 0f;
        float div = 1;

        if (md_Declarations.Dev_Type == "ADP1047")
        {
            if (md_Declarations.Board[14, id] == 1)
            {
                div = md_Declarations.Board[15, id];
            }
        }
        else
        {
            // The question being asked is Flyback or Forward

            if (md_Declarations.Topo[id] == 1)  //Flyback
            {
                div = md_Declarations.Board[15, id];
            }
        }

        // ILIM_Sense holds the inverted register bit, as Get_Val stores it, so the first formula
        // applies when bit 7 of 65086 is 0.
        if (md_Declarations.ILIM_Sense[id] == 1)
        {
            Vloc = (float)((1.5 - (reg * 20 + 20) * Math.Pow(10, -6) * md_Declarations.Board[5, id]) / md_Declarations.Board[12, id]);
        }
        else
        {
            Vloc = (float)((-0.5 + (reg * 20 + 60) * Math.Pow(10, -6) * md_Declarations.Board[5, id]) / (md_Declarations.Board[6, id] / div));

        }

        return Vloc;
    }

    /// <summary>
    /// Converts in either direction through one ratio: value = code × 1.6 × L × (Board[1] +
    /// Board[2]) / (Board[2] × (Board[6] / div) × 4096). L is 0.75 when CS_Range_Reg is 1 and 0.5
    /// otherwise. "G" applies the ratio and any other type divides by it, without rounding; Set_Val
    /// rounds the code and, for the byte fields, clamps it.
    /// </summary>
    public static float Low_Pow_Th(float val, int id, string type)
    {
        float Vloc = 0f;
        float LPTVal;
        float div = 1;

        if (md_Declarations.Dev_Type == "ADP1047")
        {
            if (md_Declarations.Board[14, id] == 1)
            {
                div = md_Declarations.Board[15, id];
            }
        }
        else
        {
            // The question being asked is Flyback or Forward

            if (md_Declarations.Topo[id] == 1)  //Flyback
            {
                div = md_Declarations.Board[15, id];
            }
        }

        // L follows the CS range: CS_Range_Reg 1 gives 0.75, matching the 0.75 branch in CS_Range.
        LPTVal = Conversions.ToSingle(Interaction.IIf(md_Declarations.CS_Range_Reg[id] == 1f, .75, .5));
        if (type == "G")
        {
            Vloc = (float)(val * 1.6 * (LPTVal * (md_Declarations.Board[1, id] + md_Declarations.Board[2, id])) / (md_Declarations.Board[2, id] * (md_Declarations.Board[6, id] / div) * (Math.Pow(2, 12))));
        }
        else
        {
            Vloc = (float)((val * Math.Pow(2, 12) * md_Declarations.Board[2, id] * (md_Declarations.Board[6, id] / div)) / (1.6 * (LPTVal * (md_Declarations.Board[1, id] + md_Declarations.Board[2, id]))));
        }

        return Vloc;
    }

    /// <summary>
    /// "G" turns an 8-bit code into a value, code × 1.6 × (Board[2] + Board[1]) / (256 × Board[2]),
    /// rounded to two places. "R" applies the inverse without rounding. With Board[1] = 99 and
    /// Board[2] = 1, code 100 gives 62.5, and 62.5 gives back 100. Any other GR returns 0.
    /// </summary>
    public static float HL_Line(int reg, int id, string GR)
    {
        float Vloc = 0f;
        switch (GR ?? "")
        {
            case "G":
                {
                    Vloc = (float)(reg * 1.6 * (md_Declarations.Board[2, id] + md_Declarations.Board[1, id]) / (256 * md_Declarations.Board[2, id]));
                    Vloc = (float)Math.Round(Vloc, 2);
                    break;
                }

            case "R":
                {
                    Vloc = (float)(reg * md_Declarations.Board[2, id] * 256 / (1.6 * (md_Declarations.Board[2, id] + md_Declarations.Board[1, id])));
                    break;
                }
        }

        return Vloc;
    }

    /// <summary>
    /// Same as HL_Line but with 4096 steps, for the 12-bit thresholds. Code 2048 with a ratio of
    /// 100 gives 80.
    /// </summary>
    public static float SHL_Line(int reg, int id, string GR)
    {
        float Vloc = 0f;
        switch (GR ?? "")
        {
            case "G":
                {
                    Vloc = (float)(reg * 1.6 * (md_Declarations.Board[2, id] + md_Declarations.Board[1, id]) / (4096 * md_Declarations.Board[2, id]));
                    Vloc = (float)Math.Round(Vloc, 2);
                    break;
                }

            case "R":
                {
                    Vloc = (float)(reg * md_Declarations.Board[2, id] * 4096 / (1.6 * (md_Declarations.Board[2, id] + md_Declarations.Board[1, id])));
                    break;
                }
        }

        return Vloc;
    }


    /// <summary>
    /// Same again with 2048 steps, for the 11-bit VO thresholds. Code 1024 with a ratio of 100
    /// gives 80.
    /// </summary>
    public static float SHL_Line2(int reg, int id, string GR)
    {
        float Vloc = 0f;
        switch (GR ?? "")
        {
            case "G":
                {
                    Vloc = (float)(reg * 1.6 * (md_Declarations.Board[2, id] + md_Declarations.Board[1, id]) / (2048 * md_Declarations.Board[2, id]));
                    Vloc = (float)Math.Round(Vloc, 2);
                    break;
                }

            case "R":
                {
                    Vloc = (float)(reg * md_Declarations.Board[2, id] * 2048 / (1.6 * (md_Declarations.Board[2, id] + md_Declarations.Board[1, id])));
                    break;
                }
        }

        return Vloc;
    }

    /// <summary>
    /// Maps fault codes 1 to 11 to their names, and every other code, including 0, to "No Fault".
    /// </summary>
    public static string First_Flag_Conv(int val, int id)
    {
        string idx;
        switch (val)
        {
            case 1:
                {
                    idx = "VOUT_OV_FAULT";
                    break;
                }

            case 2:
                {
                    idx = "VOUT_UV_FAULT";
                    break;
                }

            case 3:
                {
                    idx = "OT_FAULT";
                    break;
                }

            case 4:
                {
                    idx = "VIN_OV_FAULT";
                    break;
                }

            case 5:
                {
                    idx = "VIN_UV_FAULT";
                    break;
                }

            case 6:
                {
                    idx = "IIN_OC_FAULT";
                    break;
                }

            case 7:
                {
                    idx = "OLP_FAULT";
                    break;
                }

            case 8:
                {
                    idx = "FAST_OVP_FAULT";
                    break;
                }

            case 9:
                {
                    idx = "FAST_OCP_FAULT";
                    break;
                }

            case 10:
                {
                    idx = "VDD_33V_OV_FAULT";
                    break;
                }

            case 11:
                {
                    idx = "VCORE_25V_OV_FAULT";
                    break;
                }

            default:
                {
                    idx = "No Fault";
                    break;
                }
        }

        return idx;
    }
}
