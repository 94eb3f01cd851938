using System.Runtime.CompilerServices;
using ADP1047_Project;
using TotalPhase;
using Xunit;

// The program keeps its state in static fields: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ADP1047_Project.Tests;

/// <summary>
/// Starts the program's own code the way the device picker does, on the stand-in adapter or in
/// simulation mode, with the shipped data files where the code looks for them.
/// </summary>
static class Chip
{
    public static readonly string Source = FindSource();

    static string FindSource([CallerFilePath] string self = "")
    {
        return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(self), "..", "..", "src"));
    }

    /// <summary>
    /// The code joins Windows paths with backslashes, which on Linux stay part of one file name:
    /// each shipped file is copied to exactly the names the code builds, under BaseDirectory
    /// ("Restricted\Registers\x.rin") and under StartupPath ("\Restricted\Registers\x.bin").
    /// </summary>
    static Chip()
    {
        string startup = System.Windows.Forms.Application.StartupPath;
        foreach (string folder in new[] { "Restricted", "Register and Board Settings", "Documents" })
        {
            foreach (string file in Directory.GetFiles(Path.Combine(Source, folder), "*", SearchOption.AllDirectories))
            {
                string name = Path.GetRelativePath(Source, file).Replace('/', '\\');
                File.Copy(file, AppDomain.CurrentDomain.BaseDirectory + name, true);
                File.Copy(file, startup + "\\" + name, true);
            }
        }
    }

    public static string StartupFile(string name)
    {
        return System.Windows.Forms.Application.StartupPath + name;
    }

    /// <summary>The stand-in adapter with the given chip (or "none"); scans as the picker does.</summary>
    public static void Scan(string chip)
    {
        AardvarkApi.Chip = chip;
        md_Declarations.Dev_Type = null;
        md_Aardvark_RALDAREN.Find_Devices();
        // The picker ticks the check box of each adapter that holds a chip.
        for (int row = 0; row <= 7; row++)
        {
            if (md_Declarations.Device_Address_Temp[row, 0] != 0)
                md_Declarations.Device_Address_Temp[row, 10] = -1;
        }
    }

    /// <summary>Finish in the picker: register map, devices, then the board values of device 0.</summary>
    public static void Finish()
    {
        md_Load_Save.Load_Reg_Map();
        md_Aardvark_RALDAREN.Add_Devices();
        md_Declarations.Topo[0] = Read(0xFE14, 4, 4);
        md_Declarations.Load_Board_47[0] = false;
        md_Load_Save.Load_Board_EEPROM(0);
    }

    public static void StartStandIn(string chip)
    {
        Scan(chip);
        Finish();
    }

    /// <summary>No adapter: the chip is chosen by the picker's radio buttons.</summary>
    public static void StartSimulation(string chip)
    {
        Scan("none");
        md_Declarations.Dev_Type = chip;
        Finish();
    }

    public static int Row(int address)
    {
        return Convert.ToInt32(md_Conversion.Ext_Add_Conv(address, "4G"));
    }

    public static int Read(int address, int high_bit, int low_bit = 0)
    {
        int data = 0;
        Assert.True(md_Aardvark_RALDAREN.I2C(0, address, "R", high_bit, low_bit, ref data));
        return data;
    }

    public static void Write(int address, int high_bit, int low_bit, int value)
    {
        Assert.True(md_Aardvark_RALDAREN.I2C(0, address, "W", high_bit, low_bit, ref value));
    }
}
