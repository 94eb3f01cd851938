/*
 * Checks that the shipped data files load through the program's own loaders and agree with one
 * another. The register map and board names load per chip, and a simulation start or a redirecting
 * .nr file picks the board file. Every Get_Val and Set_Val key found in the sources must resolve,
 * and the register-access spreadsheet must match the map. Loaders fill static arrays in
 * md_Declarations, so each test sets the chip type or starts a simulation before it reads them.
 */
using System.Text.RegularExpressions;
using ADP1047_Project;
using OfficeOpenXml;
using Xunit;

namespace ADP1047_Project.Tests;

/// <summary>The shipped register maps, board files and spreadsheet, read by the program's code.</summary>
public class DataFileTests
{
    [Theory]
    [InlineData("ADP1047")]
    [InlineData("ADP1048")]
    public void The_register_map_and_board_names_load_for_each_chip(string chip)
    {
        // The arrays are static and shared across tests, so clearing them ensures every value
        // asserted below came from this load.
        Array.Clear(md_Declarations.Reg);
        Array.Clear(md_Declarations.Board_Name);
        md_Declarations.Dev_Type = chip;

        md_Load_Save.Load_Reg_Map();

        Assert.Equal("RO", md_Declarations.Reg[0, 1]);
        // Columns as checked here: 0 holds the name, 1 the access kind, 2 the width in bytes and 4
        // the address text of an extended register.
        Assert.Equal("VOUT_COMMAND", md_Declarations.Reg[0x21, 0]);
        Assert.Equal("RW", md_Declarations.Reg[0x21, 1]);
        Assert.Equal(2, md_Declarations.Reg[0x21, 2]);
        Assert.Equal("S", md_Declarations.Reg[0x03, 1]);
        Assert.Equal(1, md_Declarations.Reg[0xD5, 3]);
        Assert.Equal("FE39", md_Declarations.Reg[Chip.Row(0xFE39), 4]);
        Assert.Equal(2, md_Declarations.Reg[Chip.Row(0xFE39), 2]);
        // The first 20 board-name rows must each hold a bare name, with any "=" from the file
        // stripped.
        for (int i = 0; i < 20; i++)
        {
            Assert.False(string.IsNullOrEmpty(md_Declarations.Board_Name[i, 0]));
            Assert.DoesNotContain("=", md_Declarations.Board_Name[i, 0]);
        }
        Assert.Equal("mOhm", md_Declarations.Board_Name[6, 1]);
    }

    [Theory]
    [InlineData("ADP1047", 494f, 0.020f)]
    [InlineData("ADP1048", 247f, 0.010f)]
    public void A_simulation_start_loads_the_default_board_named_by_the_nr_file(string chip, float load, float sense)
    {
        Chip.StartSimulation(chip);

        Assert.True(md_Declarations.Load_Board_47[0]);
        Assert.Equal(1990e3f, md_Declarations.Board[1, 0]);
        Assert.Equal(10e3f, md_Declarations.Board[2, 0]);
        Assert.Equal(sense, md_Declarations.Board[6, 0], 6);
        Assert.Equal(load, md_Declarations.Board[7, 0]);
        Assert.Equal(0f, md_Declarations.Board[14, 0]);
        // Cal_Nom ran on the loaded values: VFB divider (2470 + 10) / 10.
        Assert.Equal(248f, md_Declarations.OPV_Nom[1, 0] / 1.55f, 3);
    }

    [Theory]
    [InlineData("ADP1047", 0, "ADP1047PFC300.47b", 0f, "\\Documents\\Board Settings\\MyBoard.47b")]
    [InlineData("ADP1048", 0, "ADP1048PFC600.48b", 0f, "\\Documents\\Board Settings\\MyBoard.47b")]
    [InlineData("ADP1048", 1, "ADP1048bridgelessPFC.48b", 1f, "\\Documents\\Board Settings\\MyBoard.47b")]
    // A file saved at the top of the program's folder is stored without any "s\".
    [InlineData("ADP1047", 0, "ADP1047PFC300.47b", 0f, "\\MyBoard.47b")]
    public void An_nr_file_naming_another_file_loads_the_board_file_of_the_chip_and_topology(string chip, int topology, string expected, float board14, string stored)
    {
        Chip.StartSimulation(chip);
        string nr = Chip.StartupFile(chip == "ADP1047" ? "\\Restricted\\Board\\1047.nr" : "\\Restricted\\Board\\1048.nr");
        string shipped = File.ReadAllText(nr);
        Chip.Write(0xFE14, 4, 4, topology);
        // Zeroed so the assert after loading can only pass if the load replaced it.
        md_Declarations.Board[7, 0] = 0;
        // The chip's .nr file is overwritten to name another file, then restored in finally so a
        // failed load cannot leave the shipped file changed for later tests.
        try
        {
            File.WriteAllText(nr, stored + "\n");
            int id = 0;
            md_Load_Save.Load_Default_Board(ref id);
        }
        finally
        {
            File.WriteAllText(nr, shipped);
        }

        string[] lines = File.ReadAllLines(Path.Combine(Chip.Source, "Documents", "Board Settings", expected));
        Assert.EndsWith(" = " + md_Declarations.Board[7, 0] + " Ohm", lines[7]);
        // Board[14, 0] follows the topology chosen above: 0 for the plain boards, 1 for the
        // bridgeless one.
        Assert.Equal(board14, md_Declarations.Board[14, 0]);
    }

    public static TheoryData<string> Chips => new TheoryData<string> { "ADP1047", "ADP1048" };

    [Theory]
    [MemberData(nameof(Chips))]
    public void Every_setting_key_the_pages_use_reaches_its_registers(string chip)
    {
        Chip.StartSimulation(chip);
        var keys = new SortedSet<string>();
        var sets = new SortedSet<string>();
        // Keys are gathered from every string literal passed to Get_Val or Set_Val in the
        // program's .cs files.
        foreach (string file in Directory.GetFiles(Chip.Source, "*.cs"))
        {
            string text = File.ReadAllText(file);
            foreach (Match m in Regex.Matches(text, "Get_Val\\(\"([^\"]+)\""))
                keys.Add(m.Groups[1].Value);
            foreach (Match m in Regex.Matches(text, "Set_Val\\(\"([^\"]+)\""))
                sets.Add(m.Groups[1].Value);
        }
        // Guards against a wrong folder or pattern finding nothing and letting the check pass
        // empty.
        Assert.True(keys.Count > 100 && sets.Count > 100);

        // Collects every failing key so one run reports them all.
        var failed = keys.Where(k => !md_Conversion.Get_Val(k, 0)).Select(k => "Get_Val " + k)
            .Concat(sets.Where(k => !md_Conversion.Set_Val(k, 0)).Select(k => "Set_Val " + k)).ToList();

        Assert.Empty(failed);
    }

    [Fact]
    public void The_register_access_spreadsheet_lists_registers_of_the_map_with_their_widths()
    {
        md_Declarations.Dev_Type = "ADP1047";
        md_Load_Save.Load_Reg_Map();
        using var package = new ExcelPackage(new FileInfo(Path.Combine(Chip.Source, "Documents", "REgisterAccess-code.xlsx")));
        ExcelWorksheet sheet = package.Workbook.Worksheets.First();

        var measurements = new HashSet<string>();
        for (int row = 1; row <= sheet.Dimension.Rows; row++)
        {
            if (sheet.Cells[row, 1].Value != null)
            {
                // Column 1 holds the register address in hex; rows without it may still carry a
                // measurement name in column 7.
                int address = Convert.ToInt32(sheet.Cells[row, 1].Value.ToString(), 16);
                int width = Convert.ToInt32(md_Declarations.Reg[Chip.Row(address), 2]);
                Assert.Equal(sheet.Cells[row, 2].Value, md_Declarations.Reg[Chip.Row(address), 0]);
                // Column 5 gives the width in bits, e.g. a 2-byte register must read "16".
                Assert.Equal((width * 8).ToString(), sheet.Cells[row, 5].Value.ToString());
                Assert.True(int.TryParse(sheet.Cells[row, 6].Value.ToString(), out _));
                Assert.True(File.Exists(Path.Combine(Chip.Source, "Images", "RegisterAccessImages", sheet.Cells[row, 1].Value + ".png")));
            }
            if (sheet.Cells[row, 7].Value != null)
                measurements.Add(sheet.Cells[row, 7].Value.ToString());
        }
        // Ordinal ordering keeps the comparison independent of culture.
        Assert.Equal(new[] { "Flags", "I/P Current", "I/P Frequency", "I/P Power", "I/P Voltage", "O/P Voltage" }, measurements.OrderBy(m => m, StringComparer.Ordinal));
    }
}
