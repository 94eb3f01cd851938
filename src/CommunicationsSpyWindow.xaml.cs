using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;

namespace ADP1047_Project
{
    public class SpyData
    {
        public string Aadwark { get; set; }
        public string Device_Address { get; set; }
        public string Register { get; set; }
        public string R_W { get; set; }
        public string Data { get; set; }
        public string Bits { get; set; }
        public string Bits_Data { get; set; }
    }


    /// <summary>
    /// Lógica de interacción para CommunicationsSpyWindow.xaml
    /// </summary>
    public partial class CommunicationsSpyWindow : System.Windows.Window
    {
        private static CommunicationsSpyWindow _instance;

        private DispatcherTimer timer;

        public ObservableCollection<SpyData> SpyDataList;

        public CommunicationsSpyWindow()
        {
            InitializeComponent();

            md_Declarations.Spy_Pause = false; // true if reads and writes are to be paused for analysis
            md_Declarations.IsSpyOpen = true;
            pause_btn.Content = "Pause";
            pause_btn.Visibility = Visibility.Collapsed;
            SpyDataList = new ObservableCollection<SpyData>();
            // The grid starts on the local list that AddSpyData fills; checking Read or Write
            // rebinds it to md_Declarations.Spy_Win.
            Spy_grid.ItemsSource = SpyDataList;
        }

        public static void ShowWindow()
        {
            // A closed window cannot be shown again, so a new instance replaces one that is no
            // longer visible.
            if (_instance == null || !_instance.IsVisible)
            {
                _instance = new CommunicationsSpyWindow();
                _instance.Show();
            }
            else
            {
                _instance.Activate();
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Flips the pause flag and swaps the button label along with it.
            md_Declarations.Spy_Pause = Conversions.ToBoolean(Interaction.IIf(md_Declarations.Spy_Pause, false, true));

            pause_btn.Content = Conversions.ToString(Interaction.IIf(pause_btn.Content == "Pause", "Start", "Pause"));
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            pause_btn.Visibility = Visibility.Visible;
            // Checking Read always resumes logging and resets the label, so a pause never carries
            // over.
            md_Declarations.Spy_Pause = false; // true if reads and writes are to be paused for analysis
            pause_btn.Content = "Pause";
            md_Declarations.Read_checkbox_Spy = true;
            Spy_grid.ItemsSource = md_Declarations.Spy_Win;
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking Read resumes logging, since the pause button is hidden with it.
            md_Declarations.Spy_Pause = false;
            pause_btn.Content = "Pause";
            md_Declarations.Read_checkbox_Spy = false;
            pause_btn.Visibility = Visibility.Collapsed;


        }

        private void CheckBoxWrite_Checked(object sender, RoutedEventArgs e)
        {
            Spy_grid.ItemsSource = md_Declarations.Spy_Win;
            md_Declarations.Write_checkbox_Spy = true;
        }

        private void CheckBoxWrite_Unchecked(object sender, RoutedEventArgs e)
        {
            md_Declarations.Write_checkbox_Spy = false;


        }
        private void Button1_Click(object sender, RoutedEventArgs e)
        {
            // The open and filter flags are reset only by this button.
            md_Declarations.IsSpyOpen = false; //use this to allow first time opening using other code
            md_Declarations.Write_checkbox_Spy = false;
            md_Declarations.Read_checkbox_Spy = false;
            this.Close();
        }
        private void Button2_Click(object sender, RoutedEventArgs e)
        {
            md_Declarations.Spy_Win.Clear();
            // ItemsSource must be null before Items.Clear, which WPF rejects while a source is
            // set. While Read or Write is checked the grid is bound to Spy_Win again; otherwise it
            // stays empty with no columns until one of them is checked.
            Spy_grid.ItemsSource = null;
            Spy_grid.Items.Clear();
            Spy_grid.Items.Refresh();
            Spy_grid.DataContext = null;
            Spy_grid.Columns.Clear();
            if (md_Declarations.Read_checkbox_Spy || md_Declarations.Write_checkbox_Spy)
            {
                Spy_grid.ItemsSource = md_Declarations.Spy_Win;
            }
        }

        // Function to add new data to the collection
        public void AddSpyData(string aadwark, string deviceAddress, string register, string r_w, string data, string bits, string bitsData)
        {
            SpyDataList.Add(new SpyData
            {
                Aadwark = aadwark,
                Device_Address = deviceAddress,
                Register = register,
                R_W = r_w,
                Data = data,
                Bits = bits,
                Bits_Data = bitsData
            });
        }
        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                this.DragMove();
            }
        }
    }
}
