using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualBasic.CompilerServices;
namespace ADP1047_Project;

/// <summary>
/// Interaction logic for ILIM_InputWindow.xaml
/// </summary>
public partial class ILIM_InputWindow : Window
{
    public string SelectedOption { get; private set; }
    public string UserInput { get; private set; }
    public string Value { get; set; }
    public string Sense { get; set; }
    public string Source { get; set; }
    public string CSTrim_frm { get; set; }
    /// <summary>
    /// Form_Setup runs when the window loads, so that lookup uses the index the caller set after
    /// construction.
    /// </summary>
    public string Name = "0";  //This is setup later to track what value it is
    public ILIM_InputWindow()
    {
        InitializeComponent();
        DataContext = this;
        Loaded += (s, e) => Form_Setup();
        Loaded += (s, e) => inputTextBox.Text = Value;
    }
    //change combo box to reflect what register needs to be written too
    private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var SelectedOption_No = (ComboBoxItem)comboBox.SelectedItem;
        SelectedOption = SelectedOption_No.Content.ToString();
    }

    public void Form_Setup()  //This is to setup the form valued based on view selected
    {
        // Setting SelectedIndex raises SelectionChanged, which fills SelectedOption.
        md_Conversion.Get_Val("ILIM Sense", Conversions.ToInteger(Name));
        comboBox.SelectedIndex = md_Declarations.ILIM_Sense[Conversions.ToInteger(Name)];  //  This is to set the Combo box drop down
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        md_Conversion.Set_Val("ILIM Sense", Conversions.ToInteger(Name));
        // This runs again so UserInput is set even if the text never changed. An empty box gives
        // "Invalid input".
        textChanged(sender, e);
        // Text that is not a number closes as a cancel, so callers store nothing.
        DialogResult = UserInput != "Invalid input";
        Close();
    }

    private void textChanged(object sender, RoutedEventArgs e)
    {
        var input_str = inputTextBox.Text;
        if (double.TryParse(input_str, out double ILIM_value))
        {
            // For example, "2.46" rounds to 2.5 and is stored as "2.5".
            double selectedValue = Math.Round(ILIM_value, 1);
            UserInput = selectedValue.ToString("F1");
        }
        else
        {
            UserInput = "Invalid input";
        }
    }
}
