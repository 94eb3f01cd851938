using System;
using System.Windows;
using System.Windows.Controls;

namespace ADP1047_Project
{
    /// <summary>
    /// Interaction logic for vfbTrimWindow.xaml
    /// </summary>
    public partial class vfbTrimWindow : Window
    {
        public string selectedValue { get; set; }

        /// <summary>
        /// Every access parses this with Convert.ToInt16 as the device index.
        /// </summary>
        public string Name = "0";
        public vfbTrimWindow()
        {
            InitializeComponent();
            this.DataContext = this;

            this.Loaded += frm_vfb_Loaded;

            for (int i = -128; i <= 127; i++)
            {
                vfbComboBOx.Items.Add(i);
            }
        }
        private void frm_vfb_Loaded(object sender, RoutedEventArgs e)
        {
            Form_Setup();
        }
        void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;

            
            apply_chamges();
        }

        public void Form_Setup()
        {
            if (md_Conversion.Get_Val("VFB G Trim", Convert.ToInt16(Name)))
            {
                // Items run from -128 to 127 in order, so index = trim + 128. A stored trim of -5
                // selects index 123.
                vfbComboBOx.SelectedIndex = md_Declarations.VFBG_Trim[Convert.ToInt16(Name)] + 128;
                VFBVal.Text = (Math.Round(md_Declarations.OPV_Val[Convert.ToInt16(Name)],2)).ToString() + " V";

            }
        }

        private void vfbComboBOx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox.SelectedItem != null)
            {
                selectedValue = comboBox.SelectedItem.ToString();
            }
        }

        private void apply_chamges()
        {
            if (md_Declarations.Unlock[Convert.ToInt16(Name)])
            {
                // This undoes the +128 offset: index 255 gives trim 127.
                if (vfbComboBOx.SelectedIndex >= 0)
                {
                    md_Declarations.VFBG_Trim[Convert.ToInt16(Name)] = (Convert.ToInt16(vfbComboBOx.SelectedIndex - 128));
                    md_Conversion.Set_Val("VFB G Trim", Convert.ToInt16(Name));
                }
            }
            else
            {
                // The device is locked, so nothing is written and the selection reverts to the
                // stored trim.
                vfbComboBOx.SelectedIndex = md_Declarations.VFBG_Trim[Convert.ToInt16(Name)] + 128;
            }
        }
    }
}
