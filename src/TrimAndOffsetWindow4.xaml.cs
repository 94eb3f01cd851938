using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualBasic.CompilerServices;

namespace ADP1047_Project;

public partial class TrimAndOffsetWindow4 : Window
{
    public string SelectedOption7 { get; private set; }
    public string SelectedOption8 { get; private set; }
    public string HighLow { get; set; }

    //  Passes the information selected on the combo boxes, and passes some variables on the constructor
    public string value3 { get; set; }
    public int index3 { get; set; }
    public string value4 { get; set; }
    public int index4 { get; set; }

    public string Name = "0";
    public int ID_Val = 0;

    /// <summary>
    /// ID 1 loads and applies the PIN trim pair and ID 2 the PIN2 pair.
    /// </summary>
    public TrimAndOffsetWindow4(int ID)
    {
        this.InitializeComponent();
        ID_Val = ID;
        DataContext = this;
        Loaded += frm_Load_Trim4;
        for (int i = -128; i <= 127; i++)
        {
            // Unlike the other trim window, both gain and offset are signed here, so both boxes
            // use index = value + 128.
            Trim4Combo1.Items.Add(i);
            Trim4Combo2.Items.Add(i);
        }
    }

    private void Trim2Combo1_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        ComboBox comboBox = sender as ComboBox;
        if (comboBox.SelectedItem != null)
        {
            // Stores the item text. A null selection keeps the previous text.
            SelectedOption7 = comboBox.SelectedItem.ToString();
        }
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
        // Setting DialogResult requires the window to have been opened with ShowDialog. The
        // changes are applied after it is set.
        DialogResult = true;
        apply_changes();
    }

    private void frm_Load_Trim4(object sender, RoutedEventArgs e)
    {
        Form_Setup();
    }
    private void Form_Setup()
    {
        if (ID_Val == 1)
        {
            // A failed read returns before the power label is set, so the label keeps its previous
            // text.
            if (!md_Conversion.Get_Val("PIN G Trim", Conversions.ToInteger(Name)))
            {
                return;
            }

            // For example, a stored gain of -3 selects index 125.
            Trim4Combo1.SelectedIndex = md_Declarations.PING_Trim[Conversions.ToInteger(Name)] + 128;

            if (!md_Conversion.Get_Val("PIN O Trim", Conversions.ToInteger(Name)))
            {
                return;
            }

            Trim4Combo2.SelectedIndex = md_Declarations.PINO_Trim[Conversions.ToInteger(Name)] + 128;
        }
        else if (ID_Val == 2)
        {
            if (!md_Conversion.Get_Val("PIN2 G Trim", Conversions.ToInteger(Name)))
            {
                return;
            }

            Trim4Combo1.SelectedIndex = md_Declarations.PIN2G_Trim[Conversions.ToInteger(Name)] + 128;

            if (!md_Conversion.Get_Val("PIN2 O Trim", Conversions.ToInteger(Name)))
            {
                return;
            }

            Trim4Combo2.SelectedIndex = md_Declarations.PIN2O_Trim[Conversions.ToInteger(Name)] + 128;
        }
        // Reached only after both reads succeed, or with no read at all when ID is neither 1 nor
        // 2. Rounded to two decimals, e.g. 12.346 shows as "12.35 W".
        PINVal.Text = Math.Round(md_Declarations.IPP_Val[Conversions.ToInteger(Name)], 2).ToString() + " W";
    }

    private void apply_changes()
    {
        bool value = false;
        if (ID_Val == 1)
        {
            // 0.25 Gain
            if (md_Declarations.Unlock[Conversions.ToInteger(Name)] && Trim4Combo1.SelectedIndex >= 0)
            {
                // Subtracting 128 undoes the index shift, e.g. index 125 stores -3.
                md_Declarations.PING_Trim[Conversions.ToInteger(Name)] = Trim4Combo1.SelectedIndex - 128;
                value = md_Conversion.Set_Val("PIN G Trim", Conversions.ToInteger(Name));
            }
            else
            {
                Trim4Combo1.SelectedIndex = md_Declarations.PING_Trim[Conversions.ToInteger(Name)] + 128;
            }

            // 0.25 Offset
            if (md_Declarations.Unlock[Conversions.ToInteger(Name)] && Trim4Combo2.SelectedIndex >= 0)
            {
                md_Declarations.PINO_Trim[Conversions.ToInteger(Name)] = Trim4Combo2.SelectedIndex - 128;
                value = md_Conversion.Set_Val("PIN O Trim", Conversions.ToInteger(Name));
            }
            else
            {
                Trim4Combo2.SelectedIndex = md_Declarations.PINO_Trim[Conversions.ToInteger(Name)] + 128;
            }
        }
        else if (ID_Val == 2)
        {
            // 2 Gain
            if (md_Declarations.Unlock[Conversions.ToInteger(Name)] && Trim4Combo1.SelectedIndex >= 0)
            {
                md_Declarations.PIN2G_Trim[Conversions.ToInteger(Name)] = Trim4Combo1.SelectedIndex - 128;
                value = md_Conversion.Set_Val("PIN2 G Trim", Conversions.ToInteger(Name));
            }
            else
            {
                Trim4Combo1.SelectedIndex = md_Declarations.PIN2G_Trim[Conversions.ToInteger(Name)] + 128;
            }

            // 2 Offset
            if (md_Declarations.Unlock[Conversions.ToInteger(Name)] && Trim4Combo2.SelectedIndex >= 0)
            {
                md_Declarations.PIN2O_Trim[Conversions.ToInteger(Name)] = Trim4Combo2.SelectedIndex - 128;
                value = md_Conversion.Set_Val("PIN2 O Trim", Conversions.ToInteger(Name));
            }
            else
            {
                Trim4Combo2.SelectedIndex = md_Declarations.PIN2O_Trim[Conversions.ToInteger(Name)] + 128;
            }
        }
    }

    private void Trim2Combo2_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        ComboBox comboBox = sender as ComboBox;
        if (comboBox.SelectedItem != null)
        {
            SelectedOption8 = comboBox.SelectedItem.ToString();
        }
    }
}
