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
        // The two patterns differ at every position, so each register gets a value unlike its
        // neighbour's.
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
            // The values are inverted so that Get_Val has to overwrite every entry from the chip.
            md_Declarations.ModE[n, 0] = !edge[n];
            md_Declarations.ModS[n, 0] = !sync[n];
        }
        md_Conversion.Get_Val("ModE", 0);
        md_Conversion.Get_Val("ModS", 0);

        for (int n = 0; n <= 3; n++)
        {
            Assert.Equal(edge[n], md_Declarations.ModE[n, 0]);
            Assert.Equal(sync[n], md_Declarations.ModS[n, 0]);
            // n selects FE0D, FE0F, FE11 or FE13. Edge is bit 1 and sync is bit 0, so edge true
            // with sync false gives 2.
            Assert.Equal((edge[n] ? 2 : 0) | (sync[n] ? 1 : 0), Chip.Read(0xFE0D + n * 2, 1, 0));
        }
    }
}
