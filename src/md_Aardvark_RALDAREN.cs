using System;
using System.Windows;
using Microsoft.VisualBasic;
using TotalPhase;

namespace ADP1047_Project
{
    /// <summary>
    /// All state is shared through md_Declarations, and nothing here locks it.
    /// </summary>
    class md_Aardvark_RALDAREN
    {
        /// <summary>
        /// Opens every free adapter, then probes addresses 1 to 127 on each one for a controller.
        /// Results go to Device_Address_Temp, one row per opened adapter: column 0 the handle,
        /// column 1 the unique ID, and from column 2 the addresses found.
        /// </summary>
        static public void Find_Devices()
        {
            int port_num, i, n, ret, UniqueID;
            byte[] reg_pointer = new byte[16];
            byte[] data_RW = new byte[16];

            md_Declarations.Scan = true;
            md_Declarations.Ardvk_Handle_Ary[0, 0] = 1;
            md_Declarations.Ardvk_Handle_Ary[0, 1] = 2;

            Array.Clear(md_Declarations.Aardvark_Ary, 0, 8);
            Array.Clear(md_Declarations.Ardvk_Handle_Ary, 0, 16);
            Array.Clear(md_Declarations.Device_Address_Temp, 0, 88);

            // Handles from the previous scan are closed first so those adapters can be opened
            // again.
            if (md_Declarations.Num_Dev > 0)
            {
                for (i = 0; i <= md_Declarations.Num_Dev - 1; i++)
                    AardvarkApi.aa_close(md_Declarations.Device_Address[i, 0]);
            }

            port_num = AardvarkApi.aa_find_devices(16, md_Declarations.Aardvark_Ary);
            n = 0;

            if (port_num > 0)
            {

                for (i = 0; i <= port_num - 1; i++)
                {
                    // Negative entries are skipped and not opened.
                    if (!(md_Declarations.Aardvark_Ary[i] < 0))
                    {
                        ret = AardvarkApi.aa_open(md_Declarations.Aardvark_Ary[i]);
                        // Only a positive return is kept as a handle. n counts opened adapters, so
                        // rows stay packed when an open fails.
                        if (ret > 0)
                        {
                            md_Declarations.Ardvk_Handle_Ary[n, 0] = ret;
                            AardvarkApi.aa_configure(md_Declarations.Ardvk_Handle_Ary[n, 0], AardvarkConfig.AA_CONFIG_SPI_I2C);
                            AardvarkApi.aa_i2c_pullup(md_Declarations.Ardvk_Handle_Ary[n, 0], (byte)3);
                            UniqueID = (int)AardvarkApi.aa_unique_id(md_Declarations.Ardvk_Handle_Ary[n, 0]);
                            md_Declarations.Ardvk_Handle_Ary[n, 1] = UniqueID;

                            AardvarkApi.aa_target_power(md_Declarations.Ardvk_Handle_Ary[n, 0], (byte)3);

                            n += 1;
                        }
                    }
                }

                // n becomes the last row index, or -1 when nothing opened, in which case the probe
                // loop is skipped.
                n = n - 1;
                int k = 0;

                reg_pointer[0] = 0x9A;

                for (int x = 0; x <= n; x++)
                {
                    k = 0;
                    for (i = 1; i <= 127; i++)
                    {
                        // Cleared for each address so a reply from the previous address is not
                        // matched again when nothing new is stored.
                        data_RW[0] = 0x00;
                        ret = AardvarkApi.aa_i2c_write(md_Declarations.Ardvk_Handle_Ary[x, 0], (ushort)i, AardvarkI2cFlags.AA_I2C_NO_STOP, 0x0001, reg_pointer);
                        ret = AardvarkApi.aa_i2c_read(md_Declarations.Ardvk_Handle_Ary[x, 0], (ushort)i, AardvarkI2cFlags.AA_I2C_NO_FLAGS, 0x0001, data_RW);

                        // A reply of 0x47 records the address as ADP1047, and k is the next free
                        // address column.
                        if (data_RW[0] == 0x47)
                        {
                            md_Declarations.Dev_Type = "ADP1047";
                            md_Declarations.Device_Address_Temp[x, k + 2] = i;
                            md_Declarations.Device_Address_Temp[x, 0] = md_Declarations.Ardvk_Handle_Ary[x, 0];
                            md_Declarations.Device_Address_Temp[x, 1] = md_Declarations.Ardvk_Handle_Ary[x, 1];
                            Console.WriteLine(md_Declarations.Ardvk_Handle_Ary[x, 1]);
                            k += 1;
                        }
                    }

                    // The ADP1048 pass runs only when no ADP1047 answered on this adapter.
                    // Dev_Type keeps the type from the last adapter that matched.
                    if (k == 0)
                    {
                        for (i = 1; i <= 127; i++)
                        {
                            data_RW[0] = 0x00;
                            ret = AardvarkApi.aa_i2c_write(md_Declarations.Ardvk_Handle_Ary[x, 0], (ushort)i, AardvarkI2cFlags.AA_I2C_NO_STOP, 0x0001, reg_pointer);
                            ret = AardvarkApi.aa_i2c_read(md_Declarations.Ardvk_Handle_Ary[x, 0], (ushort)i, AardvarkI2cFlags.AA_I2C_NO_FLAGS, 0x0001, data_RW);

                            if (data_RW[0] == 0x48)
                            {
                                md_Declarations.Dev_Type = "ADP1048";
                                md_Declarations.Device_Address_Temp[x, k + 2] = i;
                                md_Declarations.Device_Address_Temp[x, 0] = md_Declarations.Ardvk_Handle_Ary[x, 0];
                                md_Declarations.Device_Address_Temp[x, 1] = md_Declarations.Ardvk_Handle_Ary[x, 1];
                                k += 1;
                            }
                        }
                    }

                    // This is overwritten for each adapter, so after the loop it holds the count
                    // for the last one.
                    md_Declarations.Num_Dev_SUP = k;

                    if (k == 0)  //Close Aardvark if no ADP1047 or ADP1048 is found
                    {
                        // The adapter's Device_Address_Temp row stays zero, so Add_Devices skips
                        // it.
                        AardvarkApi.aa_close(md_Declarations.Ardvk_Handle_Ary[x, 0]);
                    }
                }
            }
        }
        
        /// <summary>
        /// Rebuilds Device_Address with one row per controller: handle, unique ID, I2C address, and
        /// the ID digits after position 7. Cached register values of controllers seen before are
        /// carried over, and new ones start at zero.
        /// </summary>
        static public void Add_Devices()
        {
            int k, i, x;
            string sn;
            long port;
            int y;
            int j;
            bool Old_Dev;

            int[,] Temp_Device_Address = new int[64, 4];
            int[,] Temp_Reg_Value = new int[512, 64];
            long[,] Temp_Board = new long[21, 64];
            int[] Old_Id = new int[64];

            //move current device array to temp arrary
            for (i = 0; i <= 63; i++)
            {
                for (k = 0; k <= 3; k++)
                    Temp_Device_Address[i, k] = md_Declarations.Device_Address[i, k];

                for (k = 0; k <= 511; k++)
                    Temp_Reg_Value[k, i] = md_Declarations.Reg_Value[k, i];

                for (k = 0; k <= 20; k++)
                    Temp_Board[k, i] = (long)Math.Round(md_Declarations.Board[k, i]);
            }

            // ====  Rebuild device arrays  ==========
            k = 0;
            // The tables are cleared only after the snapshot above. 256 and 32768 are their full
            // sizes, 64x4 and 512x64.
            Array.Clear(md_Declarations.Device_Address, 0, 256);
            Array.Clear(md_Declarations.Reg_Value, 0, 32768);
            md_Declarations.Num_Dev = 0;
            for (i = 0; i <= 7; i++)
            {
                if (md_Declarations.Device_Address_Temp[i, 0] != 0)
                {
                    // Only adapters whose column 10 holds -1 are kept, and any other adapter is
                    // closed here. Find_Devices never sets column 10 itself.
                    if (md_Declarations.Device_Address_Temp[i, 10] == -1)
                    {
                        // Columns 2 to 9 hold at most eight addresses per adapter, and zero marks
                        // an empty slot.
                        for (x = 2; x <= 9; x++)
                        {
                            if (md_Declarations.Device_Address_Temp[i, x] != 0)
                            {
                                md_Declarations.Device_Address[md_Declarations.Num_Dev, 0] = md_Declarations.Device_Address_Temp[i, 0];
                                md_Declarations.Device_Address[md_Declarations.Num_Dev, 1] = md_Declarations.Device_Address_Temp[i, 1];
                                md_Declarations.Device_Address[md_Declarations.Num_Dev, 2] = md_Declarations.Device_Address_Temp[i, x];

                                sn = md_Declarations.Device_Address_Temp[i, 1].ToString();
                                // Keeps the decimal unique ID from its eighth digit on, so
                                // 1234567890 gives 890. The ID needs at least eight digits, or
                                // Substring or Convert.ToInt32 throws.
                                sn = sn.Substring(7);
                                md_Declarations.Device_Address[md_Declarations.Num_Dev, 3] = Convert.ToInt32(sn);

                                Old_Dev = false;

                                for (y = 0; y <= 63; y++)
                                {
                                    // A controller is matched to its old row by unique ID and I2C
                                    // address, so its cached registers survive a rescan even when
                                    // its row moves.
                                    if (md_Declarations.Device_Address[md_Declarations.Num_Dev, 1] == Temp_Device_Address[y, 1] && md_Declarations.Device_Address[md_Declarations.Num_Dev, 2] == Temp_Device_Address[y, 2])
                                    {
                                        Old_Id[md_Declarations.Num_Dev] = y;
                                        for (j = 0; j <= 511; j++)
                                            md_Declarations.Reg_Value[j, md_Declarations.Num_Dev] = Temp_Reg_Value[j, y];
                                        Old_Dev = true;
                                    }
                                }

                                md_Declarations.Num_Dev += 1;
                            }
                        }
                        k = k + 1;  //k is Aardvark count
                    }
                    else
                    {
                        AardvarkApi.aa_close(md_Declarations.Device_Address_Temp[i, 0]);
                    }
                }
            }

            md_Declarations.No_of_Aardvark = k;  //No_of_Aardvark is Aardvark count

            // With no controllers found, the tool switches to simulation and Sim_Reg loads
            // register values.
            md_Declarations.Simulation_Mode = (bool)Interaction.IIf(md_Declarations.Num_Dev == 0, true, false);
            // Clearing Scan lets I2C use the bus again.
            md_Declarations.Scan = false;

            if ((md_Declarations.Simulation_Mode))  //rebuild Device_orientation index number.
            {
                md_Load_Save.Sim_Reg();
            }
        }

        public static bool I2C(int id, int reg_pointer, string rw, int high_bit, int low_bit, ref int data)
        {
            bool I2C_true = false;
            byte[] reg_data = new byte[16];
            byte[] data_RW = new byte[16];
            byte[] data_W = new byte[16];
            int ret = 0;
            int x1;
            int ADP1048_addr;
            int num_bytes;
            int i;
            int num_bits;
            int bits_mask;
            int store_data;
            int bits_high;
            int dev_byte_reg;
            int old_data;            

            if (md_Declarations.Scan != true)
            {
                // dev_byte_reg is the row in Reg, where column 1 holds the access string and
                // column 2 the register width in bytes.
                dev_byte_reg = Convert.ToInt32(md_Conversion.Ext_Add_Conv(reg_pointer, "4G"));              
                string rw_check = Convert.ToString(md_Declarations.Reg[(int)dev_byte_reg, 1]);
                // A read of a read-write register takes the read-only path, which reads and
                // changes nothing.
                if (rw_check == "RW" & rw == "R")
                    rw_check = "RO";                
                // A write covering every bit of the register, for example [15:0] on a two-byte
                // register, needs no read-modify-write, so it takes the write-only path.
                if (rw_check == "RW" & low_bit == 0 & high_bit == Convert.ToInt32(md_Declarations.Reg[(int)dev_byte_reg, 2]) * 8 - 1)
                    rw_check = "WO";
                //-------------------------------------------------------------------------------------                
                x1 = md_Declarations.Device_Address[id, 0];
                ADP1048_addr = md_Declarations.Device_Address[id, 2];
                num_bytes = Convert.ToInt32(md_Declarations.Reg[dev_byte_reg, 2]);
                //-------------------------------------------------------------------------------------
                if (reg_pointer > 255)
                {
                    // Pointers above 255 are sent as two bytes, 0xFE and then the low byte, so
                    // 0x1A5 goes out as FE A5. num_bits holds this pointer length, 1 or 2.
                    reg_data[1] = (byte)(reg_pointer & 0xFF);
                    reg_data[0] = 0xFE;
                    num_bits = 2;
                    reg_pointer = reg_data[1] + 256;
                }
                else
                {
                    reg_data[0] = (byte)reg_pointer;
                    num_bits = 1;
                }
                //------------------------------------------
                bits_mask = 0;
                for (i = low_bit; i <= high_bit; i++)
                    bits_mask = (int)Math.Round(bits_mask + Math.Pow(2, i));  //binary mask calculation for low bits of register
                //--------------------------------------
                bits_high = 0;
                for (i = 0; i <= num_bytes * 8 - 1; i++)
                    bits_high = (int)Math.Round(bits_high + Math.Pow(2, i));  //Calculation of binary data mask for the high bits of register
                bits_high = bits_high - bits_mask;
                //------------------------------------------
                store_data = data;
                // An access string not handled below leaves ret at 0, so the call counts as a
                // failure.
                switch (rw_check ?? "")
                {
                    case "RO":  //======  ReadOnly - all read_only bytes  ================
                        if (md_Declarations.Simulation_Mode)
                        {
                            // Simulation returns the cached full value, and the field is cut out
                            // below as for a bus read.
                            data = md_Declarations.Reg_Value[dev_byte_reg, id];
                            ret = 1;
                        }
                        else
                        {
                            // NO_STOP keeps the pointer write and the following read in one
                            // transaction with a repeated start.
                            ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_STOP, (ushort)num_bits, reg_data);  //register pointer
                            ret = AardvarkApi.aa_i2c_read(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, (ushort)num_bytes, data_RW);  //read back
                            data = 0;

                            for (i = 0; i <= num_bytes - 1; i++)  //convert bytes to int for register data
                                data = (int)Math.Round(data + data_RW[i] * Math.Pow(256, i));

                            md_Declarations.Reg_Value[dev_byte_reg, id] = data;
                        }
                        // Example: a register value of 0xB6 with field [4:2] gives (0xB6 & 0x1C) /
                        // 4 = 0x14 / 4 = 5.
                        data = (int)Math.Round((data & bits_mask) / Math.Pow(2, low_bit));  //subset of the register data
                        break;

                    case "RW":  //======  ReadWrite - all other bytes  ================
                        //-----------------------------------------
                        bits_mask = 0;
                        for (i = low_bit; i <= high_bit; i++)
                            bits_mask = (int)Math.Round(bits_mask + Math.Pow(2, i));

                        bits_high = 0;
                        for (i = 0; i <= num_bytes * 8 - 1; i++)
                            bits_high = (int)Math.Round(bits_high + Math.Pow(2, i));
                        bits_high = bits_high - bits_mask;

                        if (!(md_Declarations.Simulation_Mode))
                        {
                            ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_STOP, (ushort)num_bits, reg_data);  //register pointer
                            ret = AardvarkApi.aa_i2c_read(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, (ushort)num_bytes, data_RW);  //read back
                            if (ret < 1)
                                break;
                            old_data = 0;

                            for (i = 0; i <= num_bytes - 1; i++)  //convert bytes to int for register data
                                old_data = (int)Math.Round(old_data + data_RW[i] * Math.Pow(256, i));
                        }
                        else
                        {
                            old_data = md_Declarations.Reg_Value[dev_byte_reg, id];
                            ret = 1;
                        }

                        // bits_high holds the register bits outside [high_bit:low_bit]. For a
                        // one-byte register with field [4:2], bits_mask is 0x1C and bits_high is
                        // 0xE3.
                        old_data = old_data & bits_high;  //keep the bits outside of the field
                        // data is shifted but not masked, so it must fit in high_bit - low_bit + 1
                        // bits. After a write the ref argument holds the whole register value, not
                        // the field.
                        data = (int)Math.Round(data * Math.Pow(2, low_bit));  // put data in bits low position
                        data = data | old_data;

                        // The frame is the pointer, then the low data byte, then the high byte.
                        // Register 0x21 with value 0x1234 is sent as 21 34 12, three bytes.
                        if (num_bits == 1)
                        {
                            data_W[0] = (byte)reg_pointer;
                            data_W[1] = (byte)(data & 0xFF);

                            if (num_bytes > 1)
                                data_W[2] = (byte)Math.Round((data - data_W[1]) / 256.0);
                            else
                                data_W[2] = 0;

                            num_bytes = num_bytes + 1;
                        }
                        else
                        {
                            data_W[0] = reg_data[0];
                            data_W[1] = reg_data[1];
                            data_W[2] = (byte)(data & 0xFF);

                            if (num_bytes > 1)
                                data_W[3] = (byte)Math.Round((data - data_W[2]) / 256.0);
                            else
                                data_W[3] = 0;
                            num_bytes = num_bytes + 2;
                        }

                        // The cache is updated before the bus write, so it holds the new value
                        // even when the write fails. In simulation it is the only store.
                        md_Declarations.Reg_Value[(int)dev_byte_reg, id] = data;

                        if (!(md_Declarations.Simulation_Mode))
                            ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, (ushort)num_bytes, data_W);
                        else
                            ret = 1;

                        break;

                    case "WO":  //======  Write Only  ================
                        // Nothing is read first, so bits outside the field are sent as zero.
                        data = (int)Math.Round(data * Math.Pow(2, low_bit));  // put data in bits low position

                        if (num_bits == 1)
                        {
                            data_W[0] = (byte)reg_pointer;
                            data_W[1] = (byte)(data & 0xFF);

                            if (num_bytes > 1)
                                data_W[2] = (byte)Math.Round((data - data_W[1]) / 256.0);
                            else
                                data_W[2] = 0;

                            num_bytes = num_bytes + 1;
                        }
                        else
                        {
                            data_W[0] = reg_data[0];
                            data_W[1] = reg_data[1];
                            data_W[2] = (byte)(data & 0xFF);

                            if (num_bytes > 1)
                                data_W[3] = (byte)Math.Round((data - data_W[2]) / 256.0);
                            else
                                data_W[3] = 0;
                            num_bytes = num_bytes + 2;
                        }

                        md_Declarations.Reg_Value[(int)dev_byte_reg, id] = data;

                        if (!(md_Declarations.Simulation_Mode))
                            ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, (ushort)num_bytes, data_W);
                        else
                            ret = 1;

                        break;

                    case "S":  //--------------------------------------
                        // Only the pointer byte reg_data[0] is sent.
                        if (!(md_Declarations.Simulation_Mode))
                            ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, (ushort)1, reg_data);
                        else
                            ret = 1;
                        break;

                }

                if (md_Declarations.IsSpyOpen && (((md_Declarations.Read_checkbox_Spy == true) && rw == "R") || ((md_Declarations.Write_checkbox_Spy == true) && rw == "W")) && md_Declarations.Spy_Pause == false && md_Declarations.DBR == false)  //put read/write transactino data into Spy work window.
                {
                    SpyData spyData = new SpyData();

                    spyData.Aadwark = "..." + Conversion.Str(md_Declarations.Device_Address[id, 3]);
                    spyData.Device_Address = Conversion.Hex(md_Declarations.Device_Address[id, 2]) + "h";
                    spyData.Register = md_Conversion.Ext_Add_Conv(reg_pointer, "IC");
                    spyData.R_W = rw_check;
                    // Data logs the cached whole register value, while Bits_Data logs the value
                    // the caller passed, before shifting.
                    spyData.Data = Conversion.Hex(md_Declarations.Reg_Value[dev_byte_reg, id]) + "h";
                    spyData.Bits = "[" + Convert.ToString(high_bit) + ":" + Convert.ToString(low_bit) + "]";
                    spyData.Bits_Data = Conversion.Hex(store_data) + "h";
                    md_Declarations.Spy_Win.Add(spyData);
                }

                // Only the return of the last bus call in the chosen case is tested, and a value
                // below 1 counts as failure.
                if (ret < 1 & !md_Declarations.Scan)
                {
                    md_Declarations.Temp_id = id;
                    md_Declarations.Temp_reg_pointer = reg_pointer;
                    md_Declarations.Temp_rw = rw;
                    md_Declarations.Temp_high_bit = high_bit;
                    md_Declarations.Temp_low_bit = low_bit;
                    md_Declarations.Temp_data = store_data;
                    Communication_Filter(ret, id);
                    I2C_true = false;
                }
                else
                {
                    I2C_true = true;
                    md_Declarations.Attempts = 0;
                }
            }
            return I2C_true;
        }

        /// <summary>
        /// "R" reads a byte range of one EEPROM page into EEPROM_GUI_Val[byte, page slot, id], and
        /// "Re" sends a read-back request for the page. "W" writes the whole 512-byte page and
        /// ignores start_byte and end_byte.
        /// </summary>
        public static bool EEPROM(int id, int page_pointer, string rw, int end_byte, int start_byte)
        {
            bool EEPROM_true = false;
            byte[] reg_data = new byte[16];
            byte[] data_RW = new byte[512 + 1];
            byte[] data_W = new byte[512 + 1];
            int ret = 0, i, j, m;
            int x1;
            int ADP1048_addr;
            byte[] Read_Buffer = new byte[512 + 1];
            byte[] Write_Buffer = new byte[512 + 1];
            int wc, wc1;
            int num_rw;
            int reg_int = 0;

            x1 = md_Declarations.Device_Address[id, 0];
            ADP1048_addr = md_Declarations.Device_Address[id, 2];

            reg_data[0] = (byte)page_pointer;  //0xB2 (board values) or 0xB4..0xBF (pages 4..15): slots 0..13

            switch (rw ?? "")
            {
                case "R":  // =============  Read EEPROM  ==========================
                    {
                        // The byte count travels in one byte, so a range is read in chunks of at
                        // most 255. Example: start 0, end 511 gives three chunks of 255, 255 and
                        // 511 - 509 = 2 bytes.
                        if (end_byte - start_byte < (255))
                            num_rw = 1;
                        else if (end_byte - start_byte < (255 + 255))
                            num_rw = 2;
                        else
                            num_rw = 3;

                        if (num_rw == 1)
                            wc = end_byte - start_byte + 1;
                        else
                            wc = 255;

                        // Each chunk sends 0xD2 with the count, then 0xD3 with the start offset
                        // LSB first, then the page pointer, and reads count + 1 bytes.
                        Write_Buffer[0] = 0xD2;  //byte0
                        Write_Buffer[1] = (byte)wc;  //byte1

                        if (!(md_Declarations.Simulation_Mode))
                            ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, 2, Write_Buffer);
                        else
                            ret = 1;

                        Write_Buffer[1] = (byte)(start_byte & 0xFF);  //byte5 LSB
                        Write_Buffer[2] = (byte)Math.Round((start_byte & 0xFF00) / 256.0);  //byte6 MSB
                        Write_Buffer[0] = 0xD3;  //byte4

                        if (!(md_Declarations.Simulation_Mode))
                        {
                            ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, 3, Write_Buffer);
                            ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_STOP, 1, reg_data);  //page pointer
                            ret = AardvarkApi.aa_i2c_read(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, (ushort)(wc + 1), Read_Buffer);  //read back data
                        }
                        else
                            ret = 1;

                        // The page slot is the low four bits of page_pointer minus 2, so
                        // page_pointer 6 gives slot 4. A low nibble below 2 gives a negative
                        // index.
                        wc1 = (page_pointer & 0xF) - 2;

                        // Read_Buffer[0] is not stored, and chunk data starts at index 1.
                        j = 1;

                        // In simulation nothing is read, so Read_Buffer stays zero and this range
                        // of EEPROM_GUI_Val is overwritten with zeros.
                        for (i = start_byte; i <= start_byte + wc - 1; i++)
                        {
                            md_Declarations.EEPROM_GUI_Val[i, wc1, id] = Read_Buffer[j];
                            j = j + 1;
                        }

                        if (num_rw > 1)
                        {
                            if (num_rw == 2)
                                wc = end_byte - start_byte + 1 - 255;
                            else
                                wc = 255;

                            Write_Buffer[0] = 0xD2;
                            Write_Buffer[1] = (byte)wc;

                            if (!(md_Declarations.Simulation_Mode))
                                ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, 2, Write_Buffer);
                            else
                                ret = 1;

                            // The second chunk starts 255 bytes later. With start_byte 45 the
                            // offset is 300, sent as 0x2C then 0x01.
                            Write_Buffer[1] = (byte)((start_byte + 255) & 0xFF);
                            Write_Buffer[2] = (byte)Math.Round((((start_byte + 255) & 0xFF00) / 256.0));
                            Write_Buffer[0] = 0xD3;

                            if (!(md_Declarations.Simulation_Mode))
                            {
                                ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, 3, Write_Buffer);
                                ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_STOP, 1, reg_data);
                                ret = AardvarkApi.aa_i2c_read(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, (ushort)(wc + 1), Read_Buffer);
                            }
                            else
                                ret = 1;

                            j = 1;

                            for (i = start_byte + 255; i <= start_byte + 255 + wc - 1; i++)
                            {
                                md_Declarations.EEPROM_GUI_Val[i, wc1, id] = Read_Buffer[j];
                                j = j + 1;
                            }

                            if (num_rw == 3)
                            {
                                wc = end_byte - start_byte - 509;
                                Write_Buffer[0] = 0xD2;
                                Write_Buffer[1] = (byte)wc;

                                if (!(md_Declarations.Simulation_Mode))
                                    ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, 2, Write_Buffer);
                                else
                                    ret = 1;

                                Write_Buffer[1] = (byte)((start_byte + 510) & 0xFF);
                                Write_Buffer[2] = (byte)Math.Round((((start_byte + 510) & 0xFF00) / 256.0));
                                Write_Buffer[0] = 0xD3;

                                if (!(md_Declarations.Simulation_Mode))
                                {
                                    ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, 3, Write_Buffer);
                                    ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_STOP, 1, reg_data);
                                    ret = AardvarkApi.aa_i2c_read(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, (ushort)(wc + 1), Read_Buffer);
                                }
                                else
                                    ret = 1;

                                j = 1;

                                for (i = start_byte + 510; i <= start_byte + 510 + wc - 1; i++)
                                {
                                    md_Declarations.EEPROM_GUI_Val[i, wc1, id] = Read_Buffer[j];

                                    j = j + 1;
                                }
                            }
                        }
                        break;
                    }
                case "Re":  // force read back ===================
                    {
                        wc1 = (page_pointer & 0xF) - 2;

                        if (!(md_Declarations.Simulation_Mode))
                        {
                            Write_Buffer[1] = (byte)(wc1 + 2);
                            // 0xD4 is sent with the page's low nibble, and the call then blocks
                            // for 50 ms before returning.
                            Write_Buffer[0] = 0xD4;
                            ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, 2, Write_Buffer);
                            Delay(50);
                        }
                        else
                            ret = 1;
                        break;

                    }
                case "W":  // =============  Write EEPROM  ==========================
                    wc1 = (page_pointer & 0xF) - 2;

                    if (!(md_Declarations.Simulation_Mode))
                    {
                        Write_Buffer[1] = 0x00;  //device start address = 0
                        Write_Buffer[2] = 0x00;
                        Write_Buffer[0] = 0xD3;

                        // The start offset is set again before each block.
                        ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, 3, Write_Buffer);  //set device write start address

                        Write_Buffer[1] = 0xFF;  //byte count = 255
                        Write_Buffer[0] = (byte)page_pointer;

                        // Three blocks of 255, 255 and 2 bytes cover offsets 0 to 511. Each frame
                        // is page pointer, count, then data, so the first is 255 + 2 = 257 bytes
                        // long.
                        for (i = 0; i <= 254; i++)  //write first 255 bytes to device
                            Write_Buffer[i + 2] = (byte)(md_Declarations.EEPROM_GUI_Val[i, wc1, id]);

                        ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, (ushort)(254 + 2 + 1), Write_Buffer);

                        Write_Buffer[1] = 0xFF;  //device start address = 255
                        Write_Buffer[2] = 0x00;
                        Write_Buffer[0] = 0xD3;

                        ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, 3, Write_Buffer);  //set device write start address

                        Write_Buffer[1] = 0xFF;  //byte count = 255
                        Write_Buffer[0] = (byte)page_pointer;

                        for (i = 0; i <= 254; i++)  //write next 255 bytes to device
                            Write_Buffer[i + 2] = (byte)md_Declarations.EEPROM_GUI_Val[i + 255, wc1, id];

                        ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, 255 + 2, Write_Buffer);

                        Write_Buffer[1] = 0xFE;  //device start address = 510
                        Write_Buffer[2] = 0x01;
                        Write_Buffer[0] = 0xD3;

                        ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, 3, Write_Buffer);  //set device write start address

                        Write_Buffer[1] = 0x02;  //byte count = 2
                        Write_Buffer[0] = (byte)page_pointer;

                        for (i = 0; i <= 1; i++)  //write last 2 bytes to device
                            Write_Buffer[i + 2] = (byte)md_Declarations.EEPROM_GUI_Val[i + 255 + 255, wc1, id];

                        ret = AardvarkApi.aa_i2c_write(x1, (ushort)ADP1048_addr, AardvarkI2cFlags.AA_I2C_NO_FLAGS, 4, Write_Buffer);
                    }
                    else
                        ret = 1;
                    break;
            }

            // ret comes from the last bus call only, and failures go to Communication_Filter as
            // they do for I2C.
            if (ret < 1)
            {
                Communication_Filter(ret, id);
                EEPROM_true = false;
            }
            else
            {
                EEPROM_true = true;
                md_Declarations.Attempts = 0;
            }

            return EEPROM_true;
        }

        /// <summary>
        /// Zeroes the cached registers and board values of one device, and its address row stays.
        /// </summary>
        public static void Clear_Dev_Arrays(int id)
        {
            int i;

            for (i = 0; i <= 511; i++) md_Declarations.Reg_Value[i, id] = 0;
            for (i = 0; i <= 20; i++) md_Declarations.Board[i, id] = 0;
        }
        public static void Communication_Filter(int error_code, int id)
        {
            // Attempts starts at 0, so a failing access is retried five times, and the sixth
            // failure in a row resets the counter and reports the loss. Any success in I2C or
            // EEPROM sets Attempts back to 0.
            if (md_Declarations.Attempts > 4)
            {
                md_Declarations.Attempts = 0;
                Communication_Lost(error_code, id);
            }
            else
            {
                md_Declarations.Attempts += 1;
                // The retry repeats the access that I2C stored in the Temp_ fields before it
                // called here. This retry also runs when EEPROM fails.
                I2C(md_Declarations.Temp_id, md_Declarations.Temp_reg_pointer, md_Declarations.Temp_rw, md_Declarations.Temp_high_bit, md_Declarations.Temp_low_bit, ref md_Declarations.Temp_data);
            }
        }

        /// <summary>
        /// With error_code 0 the prompt covers only this device. Any other code covers every device
        /// with the same adapter unique ID. Yes keeps the cached values, and No clears Reg_Value
        /// and Board for that device.
        /// </summary>
        public static void Communication_Lost(int error_code, int id)
        {
            string Dev_Id = "";
            int i;
            int nn = 0;
            // Eight slots match the eight address columns per adapter.
            int[] Dev_Array = new int[8];

            // While Scan is set, every I2C call returns false without touching the bus, until
            // Add_Devices clears it.
            md_Declarations.Scan = true;

            if (error_code == 0)
            {
                switch (MessageBox.Show($"Communication lost with device 0x{md_Declarations.Device_Address[id, 2]:X}h, connected to Aaardvark - {md_Declarations.Device_Address[id, 1]}, Would you like to save the register settings?", "Warning", MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.Yes))
                {
                    case MessageBoxResult.Yes:
                        break;
                    case MessageBoxResult.No:
                        Clear_Dev_Arrays(id);
                        break;
                }
            }
            else
            {
                for (i = 0; i <= md_Declarations.Num_Dev - 1; i++)
                {
                    if (md_Declarations.Device_Address[i, 1] == md_Declarations.Device_Address[id, 1])
                    {
                        Dev_Id = Dev_Id + Conversion.Hex(md_Declarations.Device_Address[i, 2]) + "h, ";
                        Dev_Array[nn] = i;
                        nn++;
                    }
                }

                MessageBox.Show($"Communication lost with devices {Dev_Id} connected to Aaardvark - {md_Declarations.Device_Address[id, 1]}.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);

                i = 0;

                while (i < nn)
                {
                    switch (MessageBox.Show($"Would you like to save the register settings for device 0x{md_Declarations.Device_Address[Dev_Array[i], 2]:X}h, connected to Aaardvark - {md_Declarations.Device_Address[Dev_Array[i], 1]}?", "Warning", MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.Yes))
                    {
                        case MessageBoxResult.Yes:
                            break;
                        case MessageBoxResult.No:
                            Clear_Dev_Arrays(Dev_Array[i]);
                            break;
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Closes the first No_of_Aardvark entries of Ardvk_Handle_Ary.
        /// </summary>
        public static void Close_Aardvark()
        {
            long id;

            for (id = 0L; id <= md_Declarations.No_of_Aardvark - 1L; id++)
                AardvarkApi.aa_close(md_Declarations.Ardvk_Handle_Ary[(int)id, 0]);
        }

        /// <summary>
        /// Busy-waits on DateTime.Now, which keeps the calling thread, and any UI on it, busy for
        /// the whole wait. Precision follows the system clock tick.
        /// </summary>
        public static void Delay(int MiliSeconds)
        {
            // Declare
            DateTime Time1 = System.DateTime.Now;
            DateTime Time2 = System.DateTime.Now;
            TimeSpan Diff = Time2.Subtract(Time1);
            // Delay start
            while (Diff.TotalMilliseconds < MiliSeconds)
            {
                Time2 = System.DateTime.Now;
                Diff = Time2.Subtract(Time1);
            }
        }
    }
}
