using ADP1047_Project;
using TotalPhase;
using Xunit;

namespace ADP1047_Project.Tests;

public class ScanTests
{
    [Fact]
    public void The_scan_finds_the_chip_on_the_adapter_and_adds_it()
    {
        Chip.Scan("ADP1047");
        md_Load_Save.Load_Reg_Map();
        md_Aardvark_RALDAREN.Add_Devices();

        Assert.Equal(1, md_Declarations.Num_Dev);
        Assert.Equal(AardvarkApi.ChipAddress, md_Declarations.Device_Address[0, 2]);
        Assert.Equal(2037001234, md_Declarations.Device_Address[0, 1]);
        Assert.Equal(234, md_Declarations.Device_Address[0, 3]);
        Assert.Equal("ADP1047", md_Declarations.Dev_Type);
        Assert.False(md_Declarations.Simulation_Mode);
    }

    [Fact]
    public void The_scan_tells_an_ADP1048_by_its_model_byte()
    {
        Chip.Scan("ADP1048");

        Assert.Equal("ADP1048", md_Declarations.Dev_Type);
        Assert.Equal(AardvarkApi.ChipAddress, md_Declarations.Device_Address_Temp[0, 2]);
    }

    [Fact]
    public void Without_an_adapter_Finish_enters_simulation_mode_on_the_shipped_registers()
    {
        Chip.Scan("none");
        // With no adapter, row 0 stays empty, so Chip.Scan ticks nothing.
        Assert.Equal(0, md_Declarations.Device_Address_Temp[0, 0]);

        md_Declarations.Dev_Type = "ADP1047";
        md_Load_Save.Load_Reg_Map();
        md_Aardvark_RALDAREN.Add_Devices();

        Assert.Equal(0, md_Declarations.Num_Dev);
        Assert.True(md_Declarations.Simulation_Mode);
        // Sim-Mode.47r: VOUT_COMMAND 302h with VOUT_MODE exponent -1 is 385 V.
        Assert.Equal(0x302, md_Declarations.Reg_Value[0x21, 0]);
        // 302h is 770, and 770 × 2^-1 gives the 385.
        md_Conversion.Get_Val("VOUT_Set", 0);
        Assert.Equal(385f, md_Declarations.VOUT_Set[0]);
    }
}
