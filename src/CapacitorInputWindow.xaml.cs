using System;
using System.Windows;
using System.Windows.Controls;

namespace ADP1047_Project
{
    /// <summary>
    /// Lógica de interacción para CapacitorInputWindow.xaml
    /// </summary>
    public partial class CapacitorInputWindow : Window
    {
        /// <summary>
        /// Set only by the two parsers below; holds "Invalid input" when the text is not a number.
        /// </summary>
        public string CUserInput { get; private set; }
        public string ESRUserInput { get; private set; }
        public string CValue { get; set; }
        public string ESRValue { get; set; }

        public CapacitorInputWindow()
        {
            InitializeComponent();


            this.DataContext = this;
            Loaded += (s, e) => { CInputTextBox.Text = CValue; ESRInputTextBox.Text = ESRValue; };
        }


        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Validate the C input TextBox

            textChanged(sender, e);
            // Both parsers run on the current text so the results are set even if a box was never
            // edited; empty or unparsable text closes as a cancel, so callers store nothing.
            textChanged1(sender, e);
            this.DialogResult = CUserInput != "Invalid input" && ESRUserInput != "Invalid input";

            // Close the window
            this.Close();
        }

        private void textChanged(object sender, RoutedEventArgs e)
        {
            string input_c = CInputTextBox.Text;
            double number_c;
            if (double.TryParse(input_c, out number_c))
            {
                // Parsing uses the current culture, and rounding goes to even at the midpoint:
                // "4.76" gives "4.8", "2.25" gives "2.2".
                double roundedNumber = Math.Round(number_c, 1); // Round to one decimal digit
                CUserInput = roundedNumber.ToString("F1"); // Format with one decimal digit
            }
            else
            {
                CUserInput = "Invalid input"; // Handle the case when the input is not a valid number
            }
        }

        private void textChanged1(object sender, RoutedEventArgs e)
        {
            string input_esr = ESRInputTextBox.Text;
            double number_esr;
            if (double.TryParse(input_esr, out number_esr))
            {
                double roundedNumber = Math.Round(number_esr, 1); // Round to one decimal digit
                ESRUserInput = roundedNumber.ToString("F1"); // Format with one decimal digit
            }
            else
            {
                ESRUserInput = "Invalid input"; // Handle the case when the input is not a valid number
            }
        }
    }
}
