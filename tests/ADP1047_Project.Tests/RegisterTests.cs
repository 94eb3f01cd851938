using ADP1047_Project;
using Xunit;

namespace ADP1047_Project.Tests;

/// <summary>md_Aardvark_RALDAREN.I2C on the stand-in chip after the register map is loaded.</summary>
public class RegisterTests
{
    public RegisterTests()
    {
        Chip.Scan("ADP1047");
        md_Load_Save.Load_Reg_Map();
        md_Aardvark_RALDAREN.Add_Devices();
    }

    [Fact]
    public void A_whole_register_written_reads_back_from_the_chip()
    {
        Chip.Write(0x21, 15, 0, 0xABCD);
        // The cached value is cleared so that the last check shows the read refreshed it.
        md_Declarations.Reg_Value[0x21, 0] = 0;

        Assert.Equal(0xABCD, Chip.Read(0x21, 15));
        Assert.Equal(0xBCD, Chip.Read(0x21, 11));
        Assert.Equal(0xABCD, md_Declarations.Reg_Value[0x21, 0]);
    }

    [Fact]
    public void A_bit_field_write_keeps_the_other_bits_of_a_two_byte_extended_register()
    {
        Chip.Write(0xFE39, 15, 0, 0xFFFF);
        Chip.Write(0xFE39, 10, 6, 0b00101);

        Assert.Equal(0b00101, Chip.Read(0xFE39, 10, 6));
        // 0xFFFF with bits 10..6 cleared is 0xF83F. Adding 00101 shifted by 6 (0x140) gives
        // 0xF97F.
        Assert.Equal(0xF83F | (0b00101 << 6), Chip.Read(0xFE39, 15));
    }

    [Fact]
    public void A_send_byte_command_succeeds()
    {
        int data = 0;
        Assert.True(md_Aardvark_RALDAREN.I2C(0, 0x03, "W", 7, 0, ref data));
        Assert.True(md_Conversion.Set_Val("Clear Faults", 0));
    }
}
