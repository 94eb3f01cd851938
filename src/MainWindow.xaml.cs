using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;

namespace ADP1047_Project
{
    /// <summary>
    /// Hosts the device picker, then the setup page of the chosen chip and the pages opened from it.
    /// Each open page sits in a TabItem of MainTab and has a footer button, keyed by the name of the
    /// button that opened it; the last tab is the page in front.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Holds the current setup page, on top; setup pages Pop and Push it when they swap topology.
        /// </summary>
        public Stack<UserControl> previousUserControls = new Stack<UserControl>();

        private readonly Dictionary<string, TabItem> openPages = new Dictionary<string, TabItem>();

        public MainWindow()
        {
            InitializeComponent();
            // Setup pages set the title and tooltips through this field in their constructors.
            md_Declarations.mainWindow = this;
            ShowDevicePicker();
        }

        /// <summary>
        /// The picker scans the adapters in its constructor; its Finish calls
        /// PopUpControl_OKButtonClick.
        /// </summary>
        private void ShowDevicePicker()
        {
            ClearPages();
            DeviceButtons.IsEnabled = false;
            BringToFront(new TabItem { Content = new PopUpControl { Background = Brushes.DarkSlateGray } });
        }

        /// <summary>
        /// updateValue: 0 hardware, 1 simulated ADP1047, 2 simulated ADP1048. The picker has already
        /// loaded the register map, added the devices and read the topology.
        /// </summary>
        public void PopUpControl_OKButtonClick(int updateValue)
        {
            if (updateValue == 1)
                md_Declarations.Dev_Type = "ADP1047";
            else if (updateValue == 2)
                md_Declarations.Dev_Type = "ADP1048";
            // Simulation mode with no chip chosen yet: the picker stays until one is.
            if (md_Declarations.Dev_Type == null)
                return;

            ShowSetupPage();
            DeviceButtons.IsEnabled = true;
        }

        /// <summary>
        /// Builds the chip's setup page. Its constructor may already have swapped itself for the
        /// bridgeless twin through BridgelessSetup; then the twin is the page shown.
        /// </summary>
        private void ShowSetupPage()
        {
            ClearPages();
            previousUserControls.Clear();
            UserControl page = md_Declarations.Dev_Type == "ADP1048" ? new SetupControl48() : new SetupControl();
            if (previousUserControls.Count == 0)
                BridgelessSetup(page);
        }

        /// <summary>
        /// Makes the page the current setup page, shown and selected. Pages that a swap cleared from
        /// MainTab lose their footer entries.
        /// </summary>
        public void BridgelessSetup(UserControl page)
        {
            if (previousUserControls.Count > 0)
                previousUserControls.Pop();
            previousUserControls.Push(page);

            foreach (string name in openPages.Keys.ToList())
            {
                if (!MainTab.Items.Contains(openPages[name]))
                    RemovePage(name);
            }

            page.Visibility = Visibility.Visible;
            openPages["Setup"] = TabOf(page);
            AddFooterButton("Setup");
            BringToFront(openPages["Setup"]);
        }

        /// <summary>
        /// Opens a fresh page for the navigation button that sent the click, in front of the others.
        /// </summary>
        public void CommonCode(object sender, RoutedEventArgs e)
        {
            string name = ((FrameworkElement)sender).Name;
            UserControl page;

            switch (name)
            {
                case "Setup":
                    if (previousUserControls.Count == 0)
                        return;
                    page = previousUserControls.Peek();
                    page.Visibility = Visibility.Visible;
                    break;
                case "FilterSettings":
                    new FilterSetting { Owner = this }.Show();
                    return;
                case "SoftStartSettings": page = new SoftStartSettingsControl(); break;
                case "VACSettings": page = new VACSettingsControl(); break;
                case "CurrentSettings": page = new CurrentSettingsControl(); break;
                case "PowerSettings": page = new PowerSettingsControl(); break;
                case "PWMSettings":
                    page = md_Declarations.Dev_Type == "ADP1048" ? new PWMSettingsControl48() : new PWMSettingsControl();
                    break;
                case "VFBSettings": page = new VFBSettingsControl(); break;
                case "GeneralSettings": page = new GeneralSettingsControl(); break;
                case "FlagSettings": page = new FlagSettingsControl(); break;
                case "TrimSettings": page = new TrimSettingsControl(); break;
                case "SmartVoltageSettings": page = new SmartVoltageSettingsControl(); break;
                case "TemperatureSettings": page = new TemperatureSettingsControl(); break;
                case "FlagsAndReadings": page = new MonitorFlagsAndReadingsControl(); break;
                case "Scope": page = new MonitorScopeControl(); break;
                case "Monitor": page = new MonitorControl(); break;
                case "RegisterMap": page = new RegisterAccessControl(); break;
                case "EEPROMAccess": page = new EEPROM_AccessControl(); break;
                default: return;
            }

            if (openPages.TryGetValue(name, out TabItem old) && old.Content != page)
                MainTab.Items.Remove(old);
            openPages[name] = TabOf(page);
            BringToFront(openPages[name]);
        }

        /// <summary>
        /// Adds one footer button for the page that CommonCode opened for this sender.
        /// </summary>
        public void FooterButtonAdd(object sender, RoutedEventArgs e)
        {
            AddFooterButton(((FrameworkElement)sender).Name);
        }

        /// <summary>
        /// Called by a page's close button with its own name: drops that page and its footer entry
        /// and shows the page under it.
        /// </summary>
        public void FooterButtonRemove(string name)
        {
            if (!openPages.ContainsKey(name))
                return;
            RemovePage(name);
            if (MainTab.Items.Count > 0)
                MainTab.SelectedIndex = MainTab.Items.Count - 1;
        }

        private void AddFooterButton(string name)
        {
            if (!openPages.ContainsKey(name) || Footer.Children.OfType<Button>().Any(b => (string)b.Tag == name))
                return;
            Button button = new Button { Content = name, Tag = name, Margin = new Thickness(0, 0, 5, 0), Padding = new Thickness(5, 0, 5, 0) };
            button.Click += (s, e) => BringToFront(openPages[name]);
            Footer.Children.Add(button);
        }

        private void RemovePage(string name)
        {
            MainTab.Items.Remove(openPages[name]);
            openPages.Remove(name);
            Footer.Children.Remove(Footer.Children.OfType<Button>().First(b => (string)b.Tag == name));
        }

        private void ClearPages()
        {
            MainTab.Items.Clear();
            openPages.Clear();
            Footer.Children.Clear();
        }

        /// <summary>
        /// A page already placed in a TabItem (setup pages place themselves) keeps that TabItem.
        /// </summary>
        private static TabItem TabOf(UserControl page)
        {
            return page.Parent as TabItem ?? new TabItem { Content = page };
        }

        /// <summary>
        /// Moves the tab to the end of MainTab, the front, and selects it.
        /// </summary>
        private void BringToFront(TabItem tab)
        {
            MainTab.Items.Remove(tab);
            MainTab.Items.Add(tab);
            MainTab.SelectedItem = tab;
        }

        private void Navigation_Click(object sender, RoutedEventArgs e)
        {
            CommonCode(sender, e);
            FooterButtonAdd(sender, e);
        }

        private void ScanButton_Click(object sender, RoutedEventArgs e)
        {
            ShowDevicePicker();
        }

        /// <summary>
        /// The file type of the chip: ".47x" for ADP1047, ".48x" for ADP1048.
        /// </summary>
        private static string Extension(char kind)
        {
            return (md_Declarations.Dev_Type == "ADP1048" ? ".48" : ".47") + kind;
        }

        private static string AskFileName(FileDialog dialog, string extension, string description)
        {
            dialog.DefaultExt = extension;
            dialog.Filter = description + " (*" + extension + ")|*" + extension;
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        private void SaveRegister_Click(object sender, RoutedEventArgs e)
        {
            string fileName = AskFileName(new SaveFileDialog(), Extension('d'), "Register and board settings");
            if (fileName != null)
                md_Load_Save.Save_Board(fileName, 0);
        }

        private void LoadRegister_Click(object sender, RoutedEventArgs e)
        {
            string fileName = AskFileName(new OpenFileDialog(), Extension('d'), "Register and board settings");
            if (fileName == null)
                return;
            md_Load_Save.Load_Board(fileName, 0);
            // The setup pages show the board values when they are built.
            ShowSetupPage();
        }

        private void SaveReg_Click(object sender, RoutedEventArgs e)
        {
            string fileName = AskFileName(new SaveFileDialog(), ".47r", "Register settings");
            if (fileName != null)
                md_Load_Save.Save_Reg(fileName, 0);
        }

        private void LoadReg_Click(object sender, RoutedEventArgs e)
        {
            string fileName = AskFileName(new OpenFileDialog(), ".47r", "Register settings");
            if (fileName != null)
                md_Load_Save.Load_Reg(fileName, 0);
        }

        private void SaveHex_Click(object sender, RoutedEventArgs e)
        {
            string fileName = AskFileName(new SaveFileDialog(), ".hex", "Intel HEX");
            if (fileName != null)
                md_Load_Save.Save_Hex(fileName, 0);
        }

        private void SaveBoardEEPROM_Click(object sender, RoutedEventArgs e)
        {
            md_Load_Save.Save_Board_EEPROM(0);
            MessageBox.Show("Board settings stored in the EEPROM.", "EEPROM", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void Spy_Click(object sender, RoutedEventArgs e)
        {
            CommunicationsSpyWindow.ShowWindow();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            md_Aardvark_RALDAREN.Close_Aardvark();
        }
    }
}
