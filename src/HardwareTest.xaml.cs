#pragma warning disable CS8618
#pragma warning disable CS0414
using System;
using System.Windows;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
namespace ADP1047_Project;
//*****************************************************************************
//**************** Hardware Window ******************************
//*****************************************************************************
public partial class HardwareTest : Window
{
    public HardwareTest()
    {
        InitializeComponent();

        AddDevices();
    }

    private void AddDevices()
    {
        // Rows 0 to 7 of Device_Address_Temp are read right after this call. Column 1 is the shown
        // value, columns 2 to 9 are listed in hex, and column 10 is the selection flag.
        md_Aardvark_RALDAREN.Find_Devices();
        var j = 0;
        for (int i = 0; i <= 7; i++)
        {
            if (md_Declarations.Device_Address_Temp[i, 1] != 0)
            {
                // ckbx_Changed reads the slot number back from the text after "_a", so this prefix
                // must stay two characters long.
                System.Windows.Controls.CheckBox CB = new()
                {
                    Name = "_a" + i.ToString(),
                    Content = "       " + md_Declarations.Device_Address_Temp[i, 1].ToString(),
                    Height = 20,
                    Width = 100
                };
                for (int ii = 0; ii <= md_Declarations.No_of_Aardvark - 1; ii++)
                {
                    if (md_Declarations.Device_Address_Temp[i, 1] == md_Declarations.Device_Address[ii, 1])
                    {
                        CB.IsChecked = true;
                        // -1 is what ckbx_Changed stores for a checked box, because VB converts
                        // True to -1.
                        md_Declarations.Device_Address_Temp[i, 10] = -1;
                    }
                }
                // With Num_Dev_SUP equal to 1, every found device starts selected, whether or not
                // it matches.
                if (md_Declarations.Num_Dev_SUP == 1)
                {
                    CB.IsChecked = true;
                    md_Declarations.Device_Address_Temp[i, 10] = -1;
                }
                // Handlers are attached only after IsChecked is set, so pre-checking does not fire
                // them. That is why column 10 is written directly above.
                CB.Checked += ckbx_Changed;
                CB.Unchecked += ckbx_Changed;
                HWgrid.Children.Add(CB);

                System.Windows.Controls.Label lblA = new()
                {
                    Name = "lbl_Device" + j.ToString(),
                    Content = "       ",
                    Height = 30,
                    Width = 100
                };
                for (int k = 2; k <= 9; k++)
                {
                    if (md_Declarations.Device_Address_Temp[i, k] != 0)
                    {
                        lblA.Content += " - " + Conversion.Hex(md_Declarations.Device_Address_Temp[i, k]) + "h";
                    }
                }
                HWgrid.Children.Add(lblA);
                // j counts only the shown devices, so label names run 0, 1, 2 while checkbox names
                // keep the slot index i.
                j++;
            }
        }
    }

    private void ckbx_Changed(object sender, EventArgs e)
    {
        if (sender is System.Windows.Controls.CheckBox sdr)
        {
            // "_a3" gives Val("3") = 3.0, which is rounded to the row index 3.
            md_Declarations.Device_Address_Temp[(int)Math.Round(Conversion.Val(sdr.Name.Substring(2))), 10] = Conversions.ToInteger(sdr.IsChecked);
        }
    }

    private void btn_Finish_Click(object sender, RoutedEventArgs e)
    {
        md_Load_Save.Load_Reg_Map();
        md_Aardvark_RALDAREN.Add_Devices();
        Close();
    }
}
