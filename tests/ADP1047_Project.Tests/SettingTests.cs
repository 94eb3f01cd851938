/*
 * Checks that settings written with Set_Val reach the simulated chip and come back through
 * Get_Val. Each test starts a simulation, sets the static arrays or registers, and asserts on the
 * values read back.
 */
using ADP1047_Project;
using Xunit;

namespace ADP1047_Project.Tests;

/// <summary>Settings that the pages write with Set_Val and read back with Get_Val.</summary>
public class SettingTests
{
    [Fact]
    public void The_modulation_choices_reach_the_chip_and_read_back()
    {
        Chip.StartSimulation("ADP1047");
        // Each of the four entries gets a different edge/sync pair, so a swapped index would show.
        bool[] edge = { true, false, false, true };
        bool[] sync = { false, true, true, false };
        for (int n = 0; n <= 3; n++)
        {
            md_Declarations.ModE[n, 0] = edge[n];
            md_Declarations.ModS[n, 0] = sync[n];
        }

        Assert.True(md_Conversion.Set_Val("ModE", 0));
        Assert.True(md_Conversion.Set_Val("ModS", 0));
        for (int n = 0; n <= 3; n++)
        {
            // Inverting the arrays first means the values after Get_Val must come from the chip.
            md_Declarations.ModE[n, 0] = !edge[n];
            md_Declarations.ModS[n, 0] = !sync[n];
        }
        md_Conversion.Get_Val("ModE", 0);
        md_Conversion.Get_Val("ModS", 0);

        for (int n = 0; n <= 3; n++)
        {
            Assert.Equal(edge[n], md_Declarations.ModE[n, 0]);
            Assert.Equal(sync[n], md_Declarations.ModS[n, 0]);
            // Each entry's register is two addresses apart; edge sets bit 1 and sync bit 0, e.g.
            // entry 0 (edge, no sync) reads 2.
            Assert.Equal((edge[n] ? 2 : 0) | (sync[n] ? 1 : 0), Chip.Read(0xFE0D + n * 2, 1, 0));
        }
    }

    [Theory]
    [InlineData("Current", 0xFE2A, 0xFE29, "Current LL", 0xFE91, 0xFE90, 4)]
    [InlineData("Current Hi", 0xFE2C, 0xFE2B, "Current Hi LL", 0xFE93, 0xFE92, 5)]
    public void A_low_line_current_filter_gain_is_read_with_its_own_filter_frequency(string main, int mainFreq, int mainGain, string lowLine, int lowFreq, int lowGain, int index)
    {
        Chip.StartSimulation("ADP1048");
        md_Declarations.SwitchFreq_Val[0] = 100;
        Chip.Write(mainFreq, 7, 0, 40);
        Chip.Write(lowFreq, 7, 0, 90);
        Chip.Write(lowGain, 7, 0, 30);
        md_Conversion.Get_Val("Filter Freq " + main, 0);
        md_Conversion.Get_Val("Filter Freq " + lowLine, 0);
        md_Conversion.Get_Val("Filter Gain " + lowLine, 0);
        // Kept before the main filter's registers are rewritten with the same codes.
        float lowLineGain = md_Declarations.Filter_Gain[index, 0];

        // The same codes on the main filter give the same gain.
        Chip.Write(mainFreq, 7, 0, 90);
        Chip.Write(mainGain, 7, 0, 30);
        md_Conversion.Get_Val("Filter Freq " + main, 0);
        md_Conversion.Get_Val("Filter Gain " + main, 0);

        // The main filter's gain sits four slots below the low-line one, e.g. index 4 compares
        // with 0.
        Assert.Equal(md_Declarations.Filter_Gain[index - 4, 0], lowLineGain);
    }
}
