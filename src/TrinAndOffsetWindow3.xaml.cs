using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
namespace ADP1047_Project
{
    /// <summary>
    /// Interaction logic for TrinAndOffsetWindow3.xaml
    /// </summary>
    public partial class TrinAndOffsetWindow3 : System.Windows.Window
    {
        public string SelectedOption5 { get; private set; }
        public string SelectedOption6 { get; private set; }

        public string value5 { get; set; }
        public int index5 { get; set; }
        
        public string value6 { get; set; }
        public int index6 { get; set; }

        public string Name = "0";
        public TrinAndOffsetWindow3()
        {
            InitializeComponent();
            this.DataContext = this;
            // Combo index equals the trim plus 128; for example, a gain trim of −5 gives index
            // 123.
            this.value5 = (md_Declarations.RTDG_Trim[Conversions.ToInteger(Name)] + 128).ToString();
            this.index5 = Convert.ToInt32(this.value5);
            // Offset trims are shifted by 512 to form the combo index.
            this.value6 = (md_Declarations.RTDO_Trim[Conversions.ToInteger(Name)] + 512).ToString();
            this.index6 = Convert.ToInt32(this.value6);
            Loaded += frm_RTD_Loaded;
            // The gain list holds −128 to 127 (256 items) and the offset list −512 to 511 (1024
            // items), so the index minus the shift returns the signed value.
            for (int i = -128; i <= 127; i++)
            {
                this.Trim3Combo1.Items.Add(i);
            }
            for(int k = -512; k <= 511; k++)
            {
                this.Trim3Combo2.Items.Add(k);
            }
        }
        private void frm_RTD_Loaded(object sender, RoutedEventArgs e)
        {
            Form_Setup();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.apply_chamges();
        }
        /// <summary>
        /// A failed gain read returns before the offset and the reading are shown, which leaves
        /// both offset and reading blank.
        /// </summary>
        public void Form_Setup()
        {
            if (!md_Conversion.Get_Val("RTD G Trim", Conversions.ToInteger(Name)))
            {
                return;
            }
            this.Trim3Combo1.SelectedIndex = md_Declarations.RTDG_Trim[Conversions.ToInteger(Name)] + 128;
            if (!md_Conversion.Get_Val("RTD O Trim", Conversions.ToInteger(Name)))
            {
                return;
            }
            this.Trim3Combo2.SelectedIndex = md_Declarations.RTDO_Trim[Conversions.ToInteger(Name)] + 512;
            this.RTBTextBox.Text = Math.Round(4 * md_Declarations.Temp_Val[Conversions.ToInteger(Name)], 2).ToString() + " mV";
        }

        private void Trim2Combo1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as System.Windows.Controls.ComboBox;

            // Get the selected option
            if (comboBox.SelectedItem != null)
            {
                SelectedOption5 = comboBox.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// A value is written to the device only when this slot is unlocked and its combo has a
        /// selection. Otherwise the combo is reset to the stored trim so the dialog matches the device.
        /// </summary>
        private void apply_chamges()
        {
            bool flag = false;
            if (md_Declarations.Unlock[Conversions.ToInteger(Name)] && this.Trim3Combo1.SelectedIndex >= 0)
            {
                // Index back to a signed value, e.g. 123 − 128 = −5.
                md_Declarations.RTDG_Trim[Conversions.ToInteger(Name)] = this.Trim3Combo1.SelectedIndex - 128;
                flag = md_Conversion.Set_Val("RTD G Trim", Conversions.ToInteger(Name));
            }
            else
                this.Trim3Combo1.SelectedIndex = md_Declarations.RTDG_Trim[Conversions.ToInteger(Name)] + 128;
            if (md_Declarations.Unlock[Conversions.ToInteger(Name)] && this.Trim3Combo2.SelectedIndex >= 0)
            {
                 md_Declarations.RTDO_Trim[Conversions.ToInteger(Name)] = this.Trim3Combo2.SelectedIndex - 512;
                 flag = md_Conversion.Set_Val("RTD O Trim", Conversions.ToInteger(Name));
            }
            else
                this.Trim3Combo2.SelectedIndex = md_Declarations.RTDO_Trim[Conversions.ToInteger(Name)] + 512;
        }

        private void Trim2Combo2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as System.Windows.Controls.ComboBox;

            // Get the selected option
            if (comboBox.SelectedItem != null)
            {
                SelectedOption6 = comboBox.SelectedItem.ToString();
            }
        }
    }
}
