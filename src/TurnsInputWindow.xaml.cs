using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ADP1047_Project
{
    /// <summary>
    /// Interaction logic for TurnsInputWindow.xaml
    /// </summary>
    public partial class TurnsInputWindow : Window
    {
        public TurnsInputWindow()
        {
            InitializeComponent();

            DataContext = this;
            Loaded += (s, e) => inputTextBox.Text = Value;
        }
        public string UserInput { get; private set; }
        public string Value { get; set; }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Re-parse here so an untouched box still sets UserInput; an empty box yields
            // "Invalid input".
            textChanged(sender, e);

            // Only valid when opened with ShowDialog; otherwise this throws. Text that is not a
            // number closes as a cancel, so callers store nothing.
            DialogResult = UserInput != "Invalid input";

            Close();


        }
        private void textChanged(object sender, RoutedEventArgs e)
        {
            string input = inputTextBox.Text;
            if (double.TryParse(input, out double parsedInput))
            {
                // Format the input to one decimal point
                double roundedValue = Math.Round(parsedInput, 1);
                // Rounds half to even, so 2.46 gives "2.5" but 2.25 gives "2.2".
                UserInput = roundedValue.ToString("F1");
            }
            else
            {
                UserInput = "Invalid input";
            }
            
        }
    }
}
