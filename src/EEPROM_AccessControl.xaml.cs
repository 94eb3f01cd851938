using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualBasic.CompilerServices;

namespace ADP1047_Project
{
    //
    // Summary:
    //     Interaction logic for EEPROM_AccessControl.xaml
    public partial class EEPROM_AccessControl : UserControl
    {
        private int PreviousLen=0;
        private bool displaying = false;
        public EEPROM_AccessControl()
        {
            InitializeComponent();
            ComboBox1.ItemsSource = LoadComboBoxData();
            Loaded += frm_EEPROM_Load;
        }
        /// <summary>
        /// This must hold an integer string. Every handler passes it through Conversions.ToInteger,
        /// which throws on non-numeric text, and uses the result as the device index.
        /// </summary>
        public string Name = "0";
        /// <summary>
        /// Index 0 is "Page 4" and index 11 is "Page 15". Example: "Page 4" maps to buffer slot
        /// 0+2=2 and to EEPROM argument 0+180=180.
        /// </summary>
        private string[] LoadComboBoxData()
        {
            string[] combodata = new string[12];
            for (int i = 4; i <= 15; i++)
            {
                combodata[i - 4] = "Page " + i.ToString();
            }

            return combodata;
        }
        private void frm_EEPROM_Activated(object sender, EventArgs e)
        {
            md_Declarations.Selected_ID = Conversions.ToInteger(Name);
        }
        /// <summary>
        /// Moving the selection from none to 0 raises SelectionChanged, which reads page 4 from the
        /// device and shows it.
        /// </summary>
        private void frm_EEPROM_Load(object sender, RoutedEventArgs e)
        {
            ComboBox1.SelectedIndex = 0;
        }
     
        /// <summary>
        /// Adds 512 zero rows numbered from 1, without clearing existing rows or touching
        /// EEPROM_GUI_Val.
        /// </summary>
        public void CreateTable()
        {
            for (int j = 1; j <= 512; j++)
            {
                RowInfo combodata = new RowInfo();
                combodata.location = j.ToString();
                combodata.value = "0";
                datgrid.Items.Add(combodata);
            }
        }

        /// <summary>
        /// Zeros only the buffer for the selected page and device. Nothing reaches the chip until
        /// Apply.
        /// </summary>
        private void ClearTable()
        {
            datgrid.Items.Clear();
            Textbox.Text = "";
            CharCount_textbox.Text = "512 Characters left";
            for (int j = 1; j <= 512; j++)
            {
                md_Declarations.EEPROM_GUI_Val[j - 1, ComboBox1.SelectedIndex + 2, Conversions.ToInteger(Name)] = 0;
                RowInfo combodata = new RowInfo();
                combodata.location = (j - 1).ToString();
                combodata.value = 0.ToString();
                datgrid.Items.Add(combodata);
            }
        }


        public class RowInfo
        {
            public string loc;
            public string location
            {
                get
                {
                    return loc;
                }
                set
                {
                    loc = value;
                }
            }
            public string val;
            public string value
            {
                get
                {
                    return val;
                }
                set
                {
                    val = value;
                }
            }
        }
        private void datgrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void ComboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Get_Data();
            Display_Data();
        }
        /// <summary>
        /// Zero bytes are skipped rather than ending the text, so characters after a zero still
        /// appear. A value outside 0..65535 makes Convert.ToChar throw.
        /// </summary>
        private void Display_Data()
        {
            datgrid.Items.Clear();
            string str = "";
            for (int j = 1; j <= 512; j++)
            { 
                int val_Read = md_Declarations.EEPROM_GUI_Val[j - 1, ComboBox1.SelectedIndex + 2, Conversions.ToInteger(Name)];
                char ch = Convert.ToChar(val_Read);
                if (val_Read != 0)
                {
                    str += ch;
                }
                RowInfo combodata = new RowInfo();
                combodata.location = (j - 1).ToString();
                combodata.value = val_Read.ToString();
                datgrid.Items.Add(combodata);
            }
            displaying = true;
            Textbox.Text = str;
            displaying = false;
        }
        /// <summary>
        /// Empty text leaves the buffer unchanged. Only the first 512 characters are stored, each
        /// as its UTF-16 code, e.g. 'A' becomes 65. Longer text drives the counter negative.
        /// </summary>
        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(Textbox.Text))
            {
                CharCount_textbox.Text = (512 - Textbox.Text.Length).ToString() + " Characters left";
                if (displaying) return;
                string str = Textbox.Text.ToString();
                datgrid.Items.Clear();
                for (int j = 1; j <= 512; j++)
                {
                    int asciiValue;
                    if (j > Textbox.Text.Length)
                    {
                        asciiValue = 0;
                    }
                    else
                    {
                        int ch1 = str[j - 1];
                        asciiValue = ch1;
                    }
                    md_Declarations.EEPROM_GUI_Val[j - 1, ComboBox1.SelectedIndex + 2, Conversions.ToInteger(Name)] = asciiValue;
                    RowInfo combodata = new RowInfo();
                    combodata.location = (j - 1).ToString();
                    combodata.value = asciiValue.ToString();
                    datgrid.Items.Add(combodata);           
                }
            }
        }
        private void ClearTable_Click(object sender, RoutedEventArgs e) { 
        
        ClearTable();
        }
        private void Get_Data()
        {
            md_Aardvark_RALDAREN.EEPROM(Conversions.ToInteger(Name), ComboBox1.SelectedIndex + 180, "R", 511, 0);
        }
        /// <summary>
        /// The device calls sit between unlock and lock, and the read-back runs before locking.
        /// </summary>
        private void Click_ApplyBtn(object sender, RoutedEventArgs e)
        {
            md_Conversion.Set_Val("Unlock EEPROM", Conversions.ToInteger(Name));
            md_Aardvark_RALDAREN.EEPROM(Conversions.ToInteger(Name), ComboBox1.SelectedIndex + 180, "Re", 511, 0);
            md_Aardvark_RALDAREN.EEPROM(Conversions.ToInteger(Name), ComboBox1.SelectedIndex + 180, "W", 511, 0);
            Get_Data();
            Display_Data();
            md_Conversion.Set_Val("Lock EEPROM", Conversions.ToInteger(Name));

        }
        private void Reload_Click(object sender, RoutedEventArgs e)
        {
            Get_Data();
            Display_Data();
        }
        /// <summary>
        /// Hiding keeps the buffer and selection for the next open. The main window must be a
        /// MainWindow, or the cast yields null and the call throws.
        /// </summary>
        private void CloseButtonClick(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;
            var mw = Application.Current.MainWindow;
            (mw as MainWindow).FooterButtonRemove((sender as Button).Name.ToString());
        }
    }
}
