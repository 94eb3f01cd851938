// Stand-in for the Aardvark I2C host adapter API (namespace TotalPhase) and for the one
// ADP1047/ADP1048 on its bus. It is not the vendor's binding and drives no hardware: it holds
// only the members md_Aardvark_RALDAREN calls, written from those calls, so the program's own
// scan, register and EEPROM code runs without the device.
// The chip is a plain register memory; which chip is attached comes from the environment
// variable ADP1047_STANDIN (unset or "ADP1047", "ADP1048", or "none" for no adapter at all).
using System;
using System.Collections.Generic;

namespace TotalPhase
{
    public enum AardvarkConfig
    {
        AA_CONFIG_SPI_I2C = 0x03
    }

    public enum AardvarkI2cFlags
    {
        AA_I2C_NO_FLAGS = 0x00,
        AA_I2C_NO_STOP = 0x04
    }

    public static class AardvarkApi
    {
        /// <summary>"ADP1047", "ADP1048" or "none"; read from ADP1047_STANDIN at first use.</summary>
        public static string Chip = Environment.GetEnvironmentVariable("ADP1047_STANDIN") ?? "ADP1047";

        /// <summary>The 7-bit bus address of the one chip.</summary>
        public const ushort ChipAddress = 0x58;

        const int Port = 0;
        const int Handle = 1;
        const uint UniqueId = 2037001234;
        const int ModelCommand = 0x9A;

        static readonly Dictionary<int, byte[]> registers = new Dictionary<int, byte[]>();
        static readonly byte[,] eeprom = new byte[16, 512];
        static int selected = -1;
        static int eepromOffset;
        static int eepromCount;

        static bool Present => !string.Equals(Chip, "none", StringComparison.OrdinalIgnoreCase);

        public static int aa_find_devices(int num_devices, ushort[] devices)
        {
            if (!Present)
                return 0;
            if (devices != null && devices.Length > 0 && num_devices > 0)
                devices[0] = Port;
            return 1;
        }

        public static int aa_open(int port_number)
        {
            return Present && port_number == Port ? Handle : -1;
        }

        public static int aa_close(int aardvark)
        {
            return aardvark == Handle ? 1 : 0;
        }

        public static int aa_configure(int aardvark, AardvarkConfig config)
        {
            return aardvark == Handle ? (int)config : -1;
        }

        public static int aa_i2c_pullup(int aardvark, byte pullup_mask)
        {
            return aardvark == Handle ? pullup_mask : -1;
        }

        public static int aa_target_power(int aardvark, byte power_mask)
        {
            return aardvark == Handle ? power_mask : -1;
        }

        public static uint aa_unique_id(int aardvark)
        {
            return aardvark == Handle ? UniqueId : 0;
        }

        public static int aa_i2c_write(int aardvark, ushort slave_addr, AardvarkI2cFlags flags, ushort num_bytes, byte[] data_out)
        {
            if (aardvark != Handle || slave_addr != ChipAddress || !Present || num_bytes == 0)
                return 0;

            int command = data_out[0];
            int first = 1;
            if (command == 0xFE && num_bytes > 1)
            {
                command = 0xFE00 | data_out[1];
                first = 2;
            }
            selected = command;
            if (num_bytes <= first)
                return num_bytes;

            if (command >= 0xB0 && command <= 0xBF)
            {
                // Page write: the count byte, then that many data bytes stored from the offset.
                int count = Math.Min(data_out[first], num_bytes - first - 1);
                for (int i = 0; i < count && eepromOffset + i < 512; i++)
                    eeprom[command & 0xF, eepromOffset + i] = data_out[first + 1 + i];
                return num_bytes;
            }

            byte[] value = new byte[num_bytes - first];
            Array.Copy(data_out, first, value, 0, value.Length);
            if (command == 0xD3)
                eepromOffset = value[0] + (value.Length > 1 ? value[1] * 256 : 0);
            else if (command == 0xD2)
                eepromCount = value[0];
            registers[command] = value;
            return num_bytes;
        }

        public static int aa_i2c_read(int aardvark, ushort slave_addr, AardvarkI2cFlags flags, ushort num_bytes, byte[] data_in)
        {
            if (aardvark != Handle || slave_addr != ChipAddress || !Present || selected < 0)
                return 0;

            if (selected >= 0xB0 && selected <= 0xBF)
            {
                // Page read: the count byte, then that many bytes from the offset.
                data_in[0] = (byte)eepromCount;
                for (int i = 0; i < eepromCount && i + 1 < num_bytes; i++)
                    data_in[i + 1] = eeprom[selected & 0xF, (eepromOffset + i) % 512];
                return num_bytes;
            }

            byte[] stored;
            if (selected == ModelCommand)
                stored = new byte[] { (byte)(string.Equals(Chip, "ADP1048", StringComparison.OrdinalIgnoreCase) ? 0x48 : 0x47) };
            else if (!registers.TryGetValue(selected, out stored))
                stored = new byte[0];
            for (int i = 0; i < num_bytes; i++)
                data_in[i] = i < stored.Length ? stored[i] : (byte)0;
            return num_bytes;
        }
    }
}
