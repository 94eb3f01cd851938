using Microsoft.VisualBasic;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ADP1047_Project
{
	public partial class ScopeChannelInputWindow : Window
	{
		public int NameIndex;
		public ChannelInfo[] ChannelData = new ChannelInfo[5];
		Dictionary<string, ScaleOffsetData> scaleOffset_mapping = new Dictionary<string, ScaleOffsetData>();
		public string strOffset = string.Empty;
		public string strInputParamterValue = string.Empty;
		public string strMeasurnment = string.Empty;
		public string strScale = string.Empty;
		/// <summary>
		/// InitializeComponent must run first, because AssignMeasurnmentVal writes to the combo
		/// boxes and the offset box.
		/// </summary>
		public ScopeChannelInputWindow(int ind)
		{
			NameIndex = ind;
	
			InitializeComponent();
			AssignMeasurnmentVal(ind);
			Get_Value();
		}

		private void Get_Value()
		{
			string Val = Convert.ToString("0");
			md_Conversion.Get_Val("IPI", Convert.ToInt32(Val));
			md_Conversion.Get_Val("IPV", Convert.ToInt32(Val));
			md_Conversion.Get_Val("OPV", Convert.ToInt32(Val));
			md_Conversion.Get_Val("IPP", Convert.ToInt32(Val));
			md_Conversion.Get_Val("IPFreq", Convert.ToInt32(Val));
			md_Conversion.Get_Val("SwitchFreq", Convert.ToInt32(Val));

		}

		public void AssignMeasurnmentVal(int ind)
		{
			string[] measurnmentype = { "OFF", "I/P Voltage", "I/P Current", "I/P Power", "I/P Frequency", "O/P Voltage", "Flags" };
			foreach (string data in measurnmentype)
			{
				Measurnment_comboBox.Items.Add(data);
			}

			// Setting the measurement raises SelectionChanged, which fills Scale_comboBox and
			// applies a default scale. Only after that can the saved index below select a real
			// item. The offset is then set again from Declaration.
			Measurnment_comboBox.SelectedItem = Declaration.measurnment_curr;
			Scale_comboBox.SelectedIndex = Declaration.Scale_ComboBox;
			flagOption_comboBox.SelectedIndex = Declaration.flag_Combobox_Declaration;
			offset.Text = Declaration.offset_curr;

		}

		public void FormComboBox(string meaurnmentName)
		{
			string currentDirectory = Directory.GetCurrentDirectory();
			// If this combined string is a rooted path, Path.Combine returns it unchanged and the
			// current directory is ignored.
			string subDoc = $"{md_Declarations.DebugPath}\\Documents\\" + "REgisterAccess-code.xlsx";
			string filePath = Path.Combine(currentDirectory, subDoc);

			FileInfo fi = new FileInfo(filePath);

			using (ExcelPackage package = new ExcelPackage(fi))
			{
				ExcelWorksheet worksheet = package.Workbook.Worksheets[0];

				// Find the number of rows in the worksheet
				int rowCount = worksheet.Dimension.Rows;

				// The list is cleared so items from the previously chosen measurement don't
				// accumulate.
				Scale_comboBox.Items.Clear();
				// Retrieve cell values from columns 7 and 8
				for (int row = 1; row <= rowCount; row++)
				{
					// Column 7 holds the measurement name, which must match exactly and
					// case-sensitively. Column 8 holds the scale label. Rows missing either value
					// are skipped.
					object cellAValue = worksheet.Cells[row, 7].Value;
					object cellBValue = worksheet.Cells[row, 8].Value;

					if (cellAValue != null && cellBValue != null)
					{
						if (cellAValue.ToString() == meaurnmentName)
						{
							Scale_comboBox.Items.Add(cellBValue.ToString());
						}
					}
				}
				if (meaurnmentName == "Flags")
				{
					// This adds the eight options "div 0" through "div 7".
					for (int rows = 0; rows <= 7; rows++)
					{
						flagOption_comboBox.Items.Add("div " + rows.ToString());
					}
				}
			}
			Scale_comboBox.UpdateLayout();

		}

		private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
		{
			// Only digits and a dot get through, so a minus sign cannot be typed.
			Regex regex = new Regex("[^0-9.]");

			if (e.Text == "." && ((TextBox)sender).Text.Contains("."))
			{
				e.Handled = true;  // Prevent entering more than one dot
			}
			else
			{
				e.Handled = regex.IsMatch(e.Text);
			}

		}
		private void Measurnment_comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (Measurnment_comboBox.SelectedItem != null)
			{
				string offsetVal = Declaration.offset_curr;
				string comboBox_SelectedValue = Measurnment_comboBox.SelectedItem.ToString();
				offset.IsEnabled = true;
				Scale_comboBox.IsEnabled = true;
				offset.Visibility = Visibility.Visible;
				// Visibility and enabled state are reset on every change. Each case then hides or
				// disables only what it needs.
				flagOption_comboBox.Visibility = Visibility.Hidden;

				switch (comboBox_SelectedValue)
				{
					case "OFF":
						Scale_comboBox.Items.Clear();
						Scale_comboBox.IsEnabled = false;
						offset.IsEnabled = false;
						offset.Visibility = Visibility.Visible;
						offset.Text = "";
						Declaration.units = "0";
						ScaleName.Content = "Scale: ";
						OffsetName.Content = "Offset: ";
						break;
					case "I/P Voltage":
						ScaleName.Content = "Scale(V/div): ";
						OffsetName.Content = "Offset(V): ";
						FormComboBox("I/P Voltage");
						// The default is selected only if the spreadsheet supplied exactly this
						// string. Otherwise nothing is selected.
						Scale_comboBox.SelectedItem = "5";
						offset.Text = offsetVal;
						Declaration.units = "V";
						break;
					case "I/P Current":
						ScaleName.Content = "Scale(A/div): ";
						OffsetName.Content = "Offset(A): ";
						FormComboBox("I/P Current");
						Scale_comboBox.SelectedItem = "100m";
						offset.Text = offsetVal;
						Declaration.units = "A";
						break;
					case "I/P Power":
						ScaleName.Content = "Scale(W/div): ";
						OffsetName.Content = "Offset(W): ";
						FormComboBox("I/P Power");
						Scale_comboBox.SelectedItem = "1";
						offset.Text = offsetVal;
						Declaration.units = "W";
						break;
					case "I/P Frequency":
						ScaleName.Content = "Scale(Hz/div): ";
						OffsetName.Content = "Offset(Hz): ";
						FormComboBox("I/P Frequency");
						Scale_comboBox.SelectedItem = "1";
						offset.Text = offsetVal;
						Declaration.units = "Hz";
						break;
					case "O/P Voltage":
						ScaleName.Content = "Scale(V/div): ";
						OffsetName.Content = "Offset(V): ";
						FormComboBox("O/P Voltage");
						Scale_comboBox.SelectedItem = "5";
						offset.Text = offsetVal;
						Declaration.units = "V";
						break;
					case "Flags":
						offset.Visibility = Visibility.Hidden;
						flagOption_comboBox.Visibility = Visibility.Visible;
						ScaleName.Content = "Flag";

						FormComboBox("Flags");
						Scale_comboBox.SelectedItem = "AC OK";
						flagOption_comboBox.SelectedItem = "div 0";
						break;
					default:
						break;

				}
			}
		}

		/// <summary>
		/// Close does not leave this method. The later checks and the index saving still run after
		/// any branch closes the window.
		/// </summary>
		private void ClickToSubbmit(object sender, RoutedEventArgs e)
		{
			if (!string.IsNullOrEmpty(Measurnment_comboBox.Text) && Measurnment_comboBox.Text == "OFF")
			{
				strMeasurnment = "OFF";
				this.Close();
			}
			if (!string.IsNullOrEmpty(Measurnment_comboBox.Text) && Measurnment_comboBox.Text == "Flags")
			{
				strMeasurnment = Measurnment_comboBox.Text;
				// For Flags, strOffset is set to the flag option text, such as "div 3". The check
				// below still runs: with a value in the hidden offset box it puts that number back
				// in strOffset and the scale in strScale, which the caller parses before it takes
				// the flag option from flagOption_comboBox itself.
				strOffset = flagOption_comboBox.Text;
				this.Close();
			}
			if (!string.IsNullOrEmpty(Measurnment_comboBox.Text)
				&& !string.IsNullOrEmpty(Scale_comboBox.Text)
				&& (!string.IsNullOrEmpty(offset.Text) || !string.IsNullOrEmpty(flagOption_comboBox.Text)))
			{
				if (!string.IsNullOrEmpty(offset.Text))
				{
					strOffset = offset.Text;
				}
				else
				{
					strMeasurnment = flagOption_comboBox.Text;
				}
				//assigning values to be retrieved
				strMeasurnment = Measurnment_comboBox.Text;
				strScale = Scale_comboBox.Text;
				this.Close();
			}
			// These indices are saved on every click, even when validation fails, and are restored
			// when the window reopens. An empty selection is stored as -1.
			Declaration.Scale_ComboBox = Scale_comboBox.SelectedIndex;
			Declaration.flag_Combobox_Declaration = flagOption_comboBox.SelectedIndex;

		}

	}

	internal class ScaleOffsetData
	{
		public string scale;
		public string offset;

		public string Scale
		{
			get { return scale; }
			set { scale = value; }
		}

		public string Offset
		{
			get { return offset; }
			set { offset = value; }
		}

	}

}
