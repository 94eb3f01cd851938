using ADP1047_Project;
using Xunit;

namespace ADP1047_Project.Tests;

/// <summary>The main window's file and EEPROM buttons, through md_Load_Save as the window calls it.</summary>
public class FileTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own folder, and Dispose
    /// removes it.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory("adp1047").FullName;

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    [Fact]
    public void Save_Board_then_Load_Board_restores_board_and_register_values()
    {
        Chip.StartSimulation("ADP1047");
        Chip.Write(0x21, 11, 0, 0x2F0);
        Chip.Write(0xFE1B, 5, 0, 0x11);
        md_Declarations.Board[7, 0] = 480f;
        string file = Path.Combine(folder, "board.47d");

        md_Load_Save.Save_Board(file, 0);
        Chip.Write(0x21, 11, 0, 0x100);
        Chip.Write(0xFE1B, 5, 0, 0);
        md_Declarations.Board[7, 0] = 1f;
        // Board[1] was 1990e3 when saved, so getting that back shows it came from the file.
        md_Declarations.Board[1, 0] = 1f;
        md_Load_Save.Load_Board(file, 0);

        Assert.Equal(480f, md_Declarations.Board[7, 0]);
        Assert.Equal(1990e3f, md_Declarations.Board[1, 0]);
        Assert.Equal(0x2F0, Chip.Read(0x21, 11));
        Assert.Equal(0x11, Chip.Read(0xFE1B, 5));
        // Element 21 is the 22nd line, the marker between the board values and the registers.
        Assert.Equal("---Registers---", File.ReadLines(file).ElementAt(21));
    }

    [Fact]
    public void Save_Reg_then_Load_Reg_restores_the_registers_on_the_chip()
    {
        Chip.StartStandIn("ADP1047");
        Chip.Write(0x21, 15, 0, 0x2F0);
        Chip.Write(0xFE43, 7, 7, 1);
        string file = Path.Combine(folder, "registers.47r");

        md_Load_Save.Save_Reg(file, 0);
        Chip.Write(0x21, 11, 0, 0x100);
        Chip.Write(0xFE43, 7, 7, 0);
        md_Load_Save.Load_Reg(file, 0);

        Assert.Equal(0x2F0, Chip.Read(0x21, 11));
        Assert.Equal(1, Chip.Read(0xFE43, 7, 7));
        Assert.Contains("Reg(21 h) = 2F0h - VOUT_COMMAND", File.ReadAllLines(file));
    }

    [Fact]
    public void Save_Hex_writes_Intel_HEX_records_with_correct_checksums()
    {
        Chip.StartSimulation("ADP1047");
        Chip.Write(0x21, 11, 0, 0x302);
        Chip.Write(0xFE1B, 5, 0, 0x0D);
        string file = Path.Combine(folder, "registers.hex");

        md_Load_Save.Save_Hex(file, 0);

        string[] records = File.ReadAllLines(file);
        foreach (string record in records)
        {
            Assert.StartsWith(":", record);
            byte[] bytes = Convert.FromHexString(record.Substring(1));
            // Intel HEX records are the count, two address bytes, the type, the data and a
            // checksum, which is five bytes beyond the data.
            Assert.Equal(bytes[0] + 5, bytes.Length);
            Assert.Equal(0, bytes.Sum(b => b) & 0xFF);
        }
        // 302h is stored high byte first as 03 02. The sum is 02+00+21+00+03+02 = 28h, so the
        // checksum is 100h - 28h = D8h.
        Assert.Contains(":020021000302D8", records);
        // 01+FE+1B+00+0D = 127h. Its low byte 27h gives the checksum D9h.
        Assert.Contains(":01FE1B000DD9", records);
        // The end-of-file record must come last.
        Assert.Equal(":00000001FF", records.Last());
    }

    [Fact]
    public void The_EEPROM_page_Apply_succeeds_in_simulation_mode()
    {
        Chip.StartSimulation("ADP1047");

        // The page's Apply: unlock, force the read-back, write the page, read it, lock.
        Assert.True(md_Conversion.Set_Val("Unlock EEPROM", 0));
        Assert.True(md_Aardvark_RALDAREN.EEPROM(0, 180, "Re", 511, 0));
        Assert.True(md_Aardvark_RALDAREN.EEPROM(0, 180, "W", 511, 0));
        Assert.True(md_Aardvark_RALDAREN.EEPROM(0, 180, "R", 511, 0));
        Assert.True(md_Conversion.Set_Val("Lock EEPROM", 0));
    }

    [Fact]
    public void Board_values_stored_in_the_EEPROM_come_back_at_the_next_start()
    {
        Chip.StartStandIn("ADP1047");
        md_Declarations.Board[6, 0] = 0.015f;
        md_Declarations.Board[7, 0] = 333f;
        md_Declarations.Board[14, 0] = 0f;
        float[] saved = Enumerable.Range(0, 21).Select(i => md_Declarations.Board[i, 0]).ToArray();

        md_Load_Save.Save_Board_EEPROM(0);
        Array.Clear(md_Declarations.EEPROM_GUI_Val);
        for (int i = 0; i <= 20; i++)
            md_Declarations.Board[i, 0] = 0f;
        Chip.StartStandIn("ADP1047");

        for (int i = 0; i <= 20; i++)
            Assert.Equal(saved[i], md_Declarations.Board[i, 0], Math.Abs(saved[i]) * 1e-4f);
        Assert.Equal(333f, md_Declarations.Board[7, 0], 0.05f);
    }
}
