using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace ADP1047_Project;

public partial class TrimAndOffsetValueWindow : Window
{
    public string SelectedOption1 { get; private set; }
    public string SelectedOption2 { get; private set; }
    public string Unit { get; set; }

    //  Passes the information selected on the combo boxes, and passes some variables on the constructor
    public string name { get; set; }
    public string value1 { get; set; }
    public int index1 { get; set; }
    public string value2 { get; set; }
    public int index2 { get; set; }

    //  Global variables //
    //  Chose 0 arbitrarily, only number allowed. Depends on the Trim_Channel_Map window interaction
    public string Name = "0";

    //  Checks the selected option button in algorithm to enable/disable vac trim/offset window
    public int ID_val = 0;

    /// <summary>
    /// ID picks the register pair: 2 loads and applies the VAC trim, 1 the CS trim. Any other value
    /// leaves both boxes unselected, and Apply writes nothing.
    /// </summary>
    public TrimAndOffsetValueWindow(int ID)
    {
        this.InitializeComponent();
        ID_val = ID;
        DataContext = this;
        Loaded += frm_Load_Trimwin;
        //  Window initialization
        for (int i = -128; i <= 127; i++)
        {
            // Gain items run from -128 to 127, so item index = gain + 128. Index 0 is -128 and
            // index 128 is 0.
            inputComboBox.Items.Add(i);
        }

        for (int i = 0; i <= 255; i++)
        {
            // Offset items run from 0 to 255, so the index equals the offset with no shift.
            inputComboBox2.Items.Add(i);
        }
    }

    private void frm_Load_Trimwin(object sender, RoutedEventArgs e)
    {
        Form_Setup();
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
        // WPF allows setting DialogResult only when the window was opened with ShowDialog and
        // throws otherwise. Apply_Changes still runs after the result is set.
        DialogResult = true;
        Apply_Changes();
    }

    private void Form_Setup()
    {
        if (ID_val == 2)
        {
            // VAC Trim
            if (!md_Conversion.Get_Val("VAC G Trim", Conversions.ToInteger(Name)))
            {
                return;
            }

            // Maps the signed gain to its item index, e.g. a stored -5 selects index 123.
            inputComboBox.SelectedIndex = md_Declarations.VACG_Trim[Conversions.ToInteger(Name)] + 128;

            if (!md_Conversion.Get_Val("VAC O Trim", Conversions.ToInteger(Name)))
            {
                return;
            }

            inputComboBox2.SelectedIndex = md_Declarations.VACO_Trim[Conversions.ToInteger(Name)];
        }
        else if (ID_val == 1)
        {
            //  CS Trim
            if (!md_Conversion.Get_Val("CS Range", Conversions.ToInteger(Name)) || !md_Conversion.Get_Val("CS G Trim", Conversions.ToInteger(Name)))
            {
                return;
            }

            // A range of 0 selects CSG_Trim and any other value selects CSG2_Trim. IIf evaluates
            // both branches, so both arrays are indexed either way. It returns an object, hence
            // Convert.ToInt32.
            inputComboBox.SelectedIndex = Convert.ToInt32(Interaction.IIf(md_Declarations.CS_Range_Reg[Conversions.ToInteger(Name)] == 0f, md_Declarations.CSG_Trim[Conversions.ToInteger(Name)] + 128, md_Declarations.CSG2_Trim[Conversions.ToInteger(Name)] + 128));

            if (!md_Conversion.Get_Val("CS O Trim", Conversions.ToInteger(Name)))
            {
                return;
            }

            inputComboBox2.SelectedIndex = Convert.ToInt32(Interaction.IIf(md_Declarations.CS_Range_Reg[Conversions.ToInteger(Name)] == 0f, md_Declarations.CSO_Trim[Conversions.ToInteger(Name)], md_Declarations.CSO2_Trim[Conversions.ToInteger(Name)]));
        }
    }

    private void Apply_Changes()
    {
        bool value = false;
        if (ID_val == 2)
        {
            // VAC Gain
            if (md_Declarations.Unlock[Conversions.ToInteger(Name)] && inputComboBox.SelectedIndex >= 0)
            {
                // Subtracting 128 undoes the index shift, e.g. index 123 stores -5.
                md_Declarations.VACG_Trim[Conversions.ToInteger(Name)] = inputComboBox.SelectedIndex - 128;
                value = md_Conversion.Set_Val("VAC G Trim", Conversions.ToInteger(Name));
            }
            else
            {
                inputComboBox.SelectedIndex = md_Declarations.VACG_Trim[Conversions.ToInteger(Name)] + 128;
            }

            // VAC Offset
            if (md_Declarations.Unlock[Conversions.ToInteger(Name)] && inputComboBox2.SelectedIndex >= 0)
            {
                md_Declarations.VACO_Trim[Conversions.ToInteger(Name)] = inputComboBox2.SelectedIndex;
                value = md_Conversion.Set_Val("VAC O Trim", Conversions.ToInteger(Name));
            }
            else
            {
                inputComboBox2.SelectedIndex = md_Declarations.VACO_Trim[Conversions.ToInteger(Name)];
            }
        }

        if (ID_val == 1)
        {
            //  CS Gain
            if (md_Declarations.Unlock[Conversions.ToInteger(Name)] && inputComboBox.SelectedIndex >= 0)
            {
                // The range cached in CS_Range_Reg picks the target array. It is not read again
                // here, so the write goes to the set Form_Setup displayed unless the cache changed
                // since.
                if (md_Declarations.CS_Range_Reg[Conversions.ToInteger(Name)] == 0f)
                {
                    md_Declarations.CSG_Trim[Conversions.ToInteger(Name)] = inputComboBox.SelectedIndex - 128;
                }
                else
                {
                    md_Declarations.CSG2_Trim[Conversions.ToInteger(Name)] = inputComboBox.SelectedIndex - 128;
                }

                // The same register name is written for either range.
                value = md_Conversion.Set_Val("CS G Trim", Conversions.ToInteger(Name));
            }
            else
            {
                inputComboBox.SelectedIndex = Convert.ToInt32(Interaction.IIf(md_Declarations.CS_Range_Reg[Conversions.ToInteger(Name)] == 0f, md_Declarations.CSG_Trim[Conversions.ToInteger(Name)] + 128, md_Declarations.CSG2_Trim[Conversions.ToInteger(Name)] + 128));
            }

            // CS Offset
            if (md_Declarations.Unlock[Conversions.ToInteger(Name)] && inputComboBox2.SelectedIndex >= 0)
            {
                if (md_Declarations.CS_Range_Reg[Conversions.ToInteger(Name)] == 0f)
                {
                    md_Declarations.CSO_Trim[Conversions.ToInteger(Name)] = inputComboBox2.SelectedIndex;
                }
                else
                {
                    md_Declarations.CSO2_Trim[Conversions.ToInteger(Name)] = inputComboBox2.SelectedIndex;
                }

                value = md_Conversion.Set_Val("CS O Trim", Conversions.ToInteger(Name));
            }
            else
            {
                inputComboBox2.SelectedIndex = Convert.ToInt32(Interaction.IIf(md_Declarations.CS_Range_Reg[Conversions.ToInteger(Name)] == 0f, md_Declarations.CSO_Trim[Conversions.ToInteger(Name)], md_Declarations.CSO2_Trim[Conversions.ToInteger(Name)]));
            }
        }
    }

    private void inputComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        ComboBox comboBox = sender as ComboBox;
        if (comboBox.SelectedItem != null)
        {
            // Stores the item text, e.g. "-5". A null selection keeps the previous text.
            SelectedOption1 = comboBox.SelectedItem.ToString();
        }
    }

    private void inputComboBox2_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        ComboBox comboBox = sender as ComboBox;
        if (comboBox.SelectedItem != null)
        {
            SelectedOption2 = comboBox.SelectedItem.ToString();
        }
    }
}
