#pragma warning disable CS8618
using System;
using System.Windows;

namespace ADP1047_Project;
/// <summary>
/// Interaction logic for InductorInputWindow.xaml
/// </summary>
public partial class InductorInputWindow : Window
{
    /// <summary>
    /// Both hold one-decimal text or the "Invalid input" marker.
    /// </summary>
    public string L1UserInput { get; private set; }
    public string ESRUserInput { get; private set; }
    public string L1Value { get; set; }
    public string ESRValue { get; set; }

    public InductorInputWindow()
    {
        InitializeComponent();
        DataContext = this;
        Loaded += (s, e) => { L1InputTextBox.Text = L1Value; ESRInputTextBox.Text = ESRValue; };
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        // This re-parses both boxes so an untouched box still sets its result; an empty box
        // yields "Invalid input".
        textChanged(sender, e);
        textChanged1(sender, e);
        // Text that is not a number closes as a cancel, so callers store nothing.
        DialogResult = L1UserInput != "Invalid input" && ESRUserInput != "Invalid input";
        Close();
    }

    private void textChanged(object sender, RoutedEventArgs e)
    {
        var input_str = L1InputTextBox.Text;
        if (double.TryParse(input_str, out double ILIM_value))
        {
            // For example, 0.47 becomes "0.5", and anything under 0.05 becomes "0.0".
            double selectedValue = Math.Round(ILIM_value, 1);
            L1UserInput = selectedValue.ToString("F1");
        }
        else
        {
            L1UserInput = "Invalid input";
        }
    }

    private void textChanged1(object sender, RoutedEventArgs e)
    {
        var input_str = ESRInputTextBox.Text;
        if (double.TryParse(input_str, out double ILIM_value))
        {
            double selectedValue = Math.Round(ILIM_value, 1);
            ESRUserInput = selectedValue.ToString("F1");
        }
        else
        {
            ESRUserInput = "Invalid input";
        }
    }
}
