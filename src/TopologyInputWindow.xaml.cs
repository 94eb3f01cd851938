using System;
using System.Windows;
using System.Windows.Controls;

namespace ADP1047_Project
{
    public partial class TopologyInputWindow : Window
    {
        public string Name = "0";
        public string SelectedOption { get; private set; }

        public TopologyInputWindow()
        {
            InitializeComponent();

            ComboBoxItem comboBoxitem = new ComboBoxItem();

            Form_Setup();
            // Setting SelectedIndex raises SelectionChanged when the selection changes, so opening
            // the dialog already calls Set_Val for Topo.
            comboBox.SelectedIndex = md_Declarations.Topo[Convert.ToInt32(Name)];
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            ComboBoxItem selectedItem = comboBox.SelectedItem as ComboBoxItem;
            SelectedOption = selectedItem.Content.ToString();



            md_Conversion.Set_Val("Topo", Convert.ToInt32(Name));
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }
        public void Form_Setup()
        {
        }



        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog, which then returns true.
            this.DialogResult = true;
        }
    }
}
