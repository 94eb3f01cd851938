using System;
using System.Windows;
using System.Windows.Controls;

namespace ADP1047_Project
{
	public partial class ResistorInputWindow : Window
	{
		public string UserInput { get; private set; }
		public string Value { get; set; }
		public string CSTrim_frm { get; set; }


		public ResistorInputWindow()
		{
			InitializeComponent();
			this.DataContext = this;
			Loaded += (s, e) => inputTextBox.Text = Value;
		}
		/// <summary>
		/// The box is parsed again on OK, so UserInput is set even if TextChanged never fired. An
		/// empty box yields "Invalid input".
		/// </summary>
		private void CloseButton_Click(object sender, RoutedEventArgs e)
		{
			// Save the user input and close the window
			textChanged(sender, e);
			// Text that is not a number closes as a cancel, so callers store nothing.
			DialogResult = UserInput != "Invalid input";
			this.Close();
		}

		private void textChanged(object sender, RoutedEventArgs e)
		{
			string input = inputTextBox.Text;

			// Parse the input as a double, round it to one decimal place, and convert it to a string
			if (double.TryParse(input, out double result))
			{
				// Math.Round defaults to round-half-to-even. For example, 12.34 becomes 12.3 and
				// 12.36 becomes 12.4.
				double roundedValue = Math.Round(result, 1);
				UserInput = roundedValue.ToString("F1");  // "F1" formats it with one decimal place
			}
			else
			{
				// CloseButton_Click closes as a cancel on this text, so callers never get it.
				UserInput = "Invalid input";
			}
		}


	}
}
