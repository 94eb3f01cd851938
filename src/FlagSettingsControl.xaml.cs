using ADP1047_Project;
using System;
using System.Collections.Generic;
using System.Linq;
using static ADP1047_Project.md_Declarations;
using Microsoft.VisualBasic;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Application = System.Windows.Application;

namespace ADP1047_Project
{
    public partial class FlagSettingsControl : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        #region Bindings
        /// <summary>
        /// Each setter raises PropertyChanged with the property's own name so bindings on it
        /// refresh. The string must match the property name exactly.
        /// </summary>
        private int vOUT_UV_Fault = 10;
        public int VOUT_UV_Fault
        {
            get => vOUT_UV_Fault;
            set
            {
                vOUT_UV_Fault = value;
                OnPropertyChanged("VOUT_UV_Fault");
            }
        }

        private int vIN_UV_Fault = 10;
        public int VIN_UV_Fault
        {
            get => vIN_UV_Fault;
            set
            {
                vIN_UV_Fault = value;
                OnPropertyChanged("VIN_UV_Fault");
            }
        }
        #endregion
        public FlagSettingsControl()
        {
            DataContext = this;
            InitializeComponent();

            // Initialize the brush
            var convert = new BrushConverter();
            // This colour marks "nothing pending". Every change handler switches the button to
            // #FFAC4040, and btnSave_Click sets it back to this value.
            btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FF4A7993");
            // The fixed Fast OCP/OVP, OLP and VDD OV lists must be filled before Form_Setup
            // selects stored indexes in them. An index has no item to select in an empty list.
            FastOVP_FastOCP();
            // IsInitialized is still false here, so the change handlers fired by setting stored
            // selections do not mark the screen as changed.
            Form_Setup();
            // initial setup is load up the flag screen, the initial setup is complete at the end
            isInitialSetupComplete = true;
            // The Name field initializer has already run, so this is always 0 at construction.
            md_Declarations.Selected_ID = Convert.ToInt32(Name);
        }
        public event PropertyChangedEventHandler PropertyChanged;
  
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// This field hides the inherited FrameworkElement.Name, so Name in this class means this
        /// string. It must parse as an integer, because it is the column index into the shared flag
        /// arrays.
        /// </summary>
        public string Name = "0";
        /// <summary>
        /// Set by any user change, and cleared at the end of Form_Setup and by Apply.
        /// CloseButton reads it to decide whether to warn.
        /// </summary>
        bool Variable_Change = false;
        /// <summary>
        /// This field hides the inherited IsInitialized property. Here it only means the Loaded
        /// handler has finished its Form_Setup, and change handlers check it before marking
        /// changes.
        /// </summary>
        bool IsInitialized = false;

        //when loading up the UC for Flag Settings, mark it so that isInitialSetupComplete to false, then again to true. 
        //nothing must change on the screen and apply button must never be pressed, but the code actually recognizes something has changed. 
        //This was done despite multiple methods to try and stop the code from recognizing changes and saving the transaction in the 
        //terminal window, and also stopping the "Do you want to apply (...). changes" message box from generating
        private bool isInitialSetupComplete = false;
        bool isComboBoxChanged = false;
        /// <summary>
        /// Set by the Disable check boxes, and also read by CloseButton to trigger the
        /// unapplied-changes prompt.
        /// </summary>
        bool isCBchecked = false;

        /// <summary>
        /// Clears IsInitialized around Form_Setup so the selection events raised by reloading
        /// stored values are not counted as user edits.
        /// </summary>
        private void frm_Flags_Load(object sender, EventArgs e)
        {
            IsInitialized = false;
            md_Declarations.Selected_ID = Convert.ToInt32(Name);
            Form_Setup();
            IsInitialized = true;
        }
        private void frm_Flags_Activated(object sender, EventArgs e)
        {
            md_Declarations.Selected_ID = Convert.ToInt32(Name);
            Form_Setup();
        }
        #region Responses
        /// <summary>
        /// id 1–6 selects the VOUT OV, VOUT UV, OT, VIN OV, VIN UV or IIN OC row. Any other id
        /// leaves every list untouched.
        /// </summary>
        public void Response_Cmb_Set(int id)
        {
            // Position in this array is the stored response code, written back as SelectedIndex.
            // Slot 1 is left empty and filled per row with the current delay.
            var type = new[] { "Do Nothing", "", "Shutdown immediately and then retry", "Disable Output" };
            switch (id)
            {
                case 1:
                    // The delay index n gives 2^n × 10 ms, so index 3 reads "80 ms". With no delay
                    // selected the index is -1, which gives 5.
                    type[1] = "Shutdown after " + (Math.Pow(2, cmb_F10.SelectedIndex) * 10) + " ms debounce and then retry";
                    cmb_F11.Items.Clear();
                    foreach (var item in type) cmb_F11.Items.Add(item);
                    // Rebuilding the list resets the response to index 1 whenever the delay
                    // changes. Form_Setup therefore must set the response after the delay, or the
                    // stored response is replaced.
                    cmb_F11.SelectedIndex = 1;
                    break;
                case 2:
                    type[1] = "Shutdown after " + (Math.Pow(2, cmb_F20.SelectedIndex) * 10) + " ms debounce and then retry";
                    cmb_F21.Items.Clear();
                    foreach (var item in type) cmb_F21.Items.Add(item);
                    cmb_F21.SelectedIndex = 1;
                    break;
                case 3:
                    type[1] = "Shutdown after " + (Math.Pow(2, cmb_F30.SelectedIndex) * 10) + " ms debounce and then retry";
                    cmb_F31.Items.Clear();
                    foreach (var item in type) cmb_F31.Items.Add(item);
                    cmb_F31.SelectedIndex = 1;
                    break;
                case 4:
                    type[1] = "Shutdown after " + (Math.Pow(2, cmb_F40.SelectedIndex) * 10) + " ms debounce and then retry";
                    cmb_F41.Items.Clear();
                    foreach (var item in type) cmb_F41.Items.Add(item);
                    cmb_F41.SelectedIndex = 1;
                    break;
                case 5:
                    type[1] = "Shutdown after " + (Math.Pow(2, cmb_F50.SelectedIndex) * 10) + " ms debounce and then retry";
                    cmb_F51.Items.Clear();
                    foreach (var item in type) cmb_F51.Items.Add(item);
                    cmb_F51.SelectedIndex = 1;
                    break;
                case 6:
                    type[1] = "Shutdown after " + (Math.Pow(2, cmb_F60.SelectedIndex) * 10) + " ms debounce and then retry";
                    cmb_F61.Items.Clear();
                    foreach (var item in type) cmb_F61.Items.Add(item);
                    cmb_F61.SelectedIndex = 1;
                    break;
            }
        }
        /// <summary>
        /// Clearing a delay list that has a selection raises its SelectionChanged, which rebuilds
        /// that row's response list. Form_Setup restores both afterwards.
        /// </summary>
        public void Delay_Cmb_set()
        {
            var delays = new string[8];
            // Eight delay entries; the index 0–7 is what gets stored as the delay code.
            for (int i = 0; i <= 7; i++) delays[i] = md_Conversion.PMBUS_F_Delay(i);
            cmb_F10.Items.Clear();
            foreach (var delay in delays) cmb_F10.Items.Add(delay);
            cmb_F20.Items.Clear();
            foreach (var delay in delays) cmb_F20.Items.Add(delay);
            cmb_F30.Items.Clear();
            foreach (var delay in delays) cmb_F30.Items.Add(delay);
            cmb_F40.Items.Clear();
            foreach (var delay in delays) cmb_F40.Items.Add(delay);
            cmb_F50.Items.Clear();
            foreach (var delay in delays) cmb_F50.Items.Add(delay);
            cmb_F60.Items.Clear();
            foreach (var delay in delays) cmb_F60.Items.Add(delay);
        }

        public void Retry_Cmb_Set()
        {
            var retries = new string[8];
            // Index is the stored retry code: 0 means none, 1–6 mean that many retries, and 7
            // means forever.
            retries[0] = "No Retries";
            retries[1] = "Retry 1 time";
            // Conversion.Str puts a leading space before a non-negative number, so i = 2 yields
            // "Retry 2 times".
            for (int i = 2; i <= 6; i++) retries[i] = "Retry" + Conversion.Str(i) + " times";
            retries[7] = "Retry Forever";
            cmb_F12.Items.Clear();
            foreach (var retry in retries) cmb_F12.Items.Add(retry);
            cmb_F22.Items.Clear();
            foreach (var retry in retries) cmb_F22.Items.Add(retry);
            cmb_F32.Items.Clear();
            foreach (var retry in retries) cmb_F32.Items.Add(retry);
            cmb_F42.Items.Clear();
            foreach (var retry in retries) cmb_F42.Items.Add(retry);
            cmb_F52.Items.Clear();
            foreach (var retry in retries) cmb_F52.Items.Add(retry);
            cmb_F62.Items.Clear();
            foreach (var retry in retries) cmb_F62.Items.Add(retry);
        }
        #endregion
        /// <summary>
        /// Loads this Name's column of every shared flag array into the controls. Lists are filled
        /// first, and each row's delay is set before its response, because setting a delay rebuilds
        /// the response list.
        /// </summary>
        public void Form_Setup()
        {
            Delay_Cmb_set();
            Retry_Cmb_Set();

            // Get_Val fills the shared array for this group before its entries are read into the
            // controls.
            md_Conversion.Get_Val("VOUTOV Flag", Convert.ToInt32(Name));
            cmb_F10.SelectedIndex = VOUTOV_F[0, Convert.ToInt32(Name)];
            cmb_F11.SelectedIndex = VOUTOV_F[1, Convert.ToInt32(Name)];
            cmb_F12.SelectedIndex = VOUTOV_F[2, Convert.ToInt32(Name)];

            md_Conversion.Get_Val("VOUTUV Flag", Convert.ToInt32(Name));
            cmb_F20.SelectedIndex = VOUTUV_F[0, Convert.ToInt32(Name)];
            cmb_F21.SelectedIndex = VOUTUV_F[1, Convert.ToInt32(Name)];
            cmb_F22.SelectedIndex = VOUTUV_F[2, Convert.ToInt32(Name)];


            md_Conversion.Get_Val("OT Flag", Convert.ToInt32(Name));
            cmb_F30.SelectedIndex = OT_F[0, Convert.ToInt32(Name)];
            cmb_F31.SelectedIndex = OT_F[1, Convert.ToInt32(Name)];
            cmb_F32.SelectedIndex = OT_F[2, Convert.ToInt32(Name)];


            md_Conversion.Get_Val("VINOV Flag", Convert.ToInt32(Name));
            cmb_F40.SelectedIndex = VINOV_F[0, Convert.ToInt32(Name)];
            cmb_F41.SelectedIndex = VINOV_F[1, Convert.ToInt32(Name)];
            cmb_F42.SelectedIndex = VINOV_F[2, Convert.ToInt32(Name)];

            md_Conversion.Get_Val("VINUV Flag", Convert.ToInt32(Name));
            cmb_F50.SelectedIndex = VINUV_F[0, Convert.ToInt32(Name)];
            cmb_F51.SelectedIndex = VINUV_F[1, Convert.ToInt32(Name)];
            cmb_F52.SelectedIndex = VINUV_F[2, Convert.ToInt32(Name)];

            
            md_Conversion.Get_Val("IINOC Flag", Convert.ToInt32(Name));
            cmb_F60.SelectedIndex = IINOC_F[0, Convert.ToInt32(Name)];
            cmb_F61.SelectedIndex = IINOC_F[1, Convert.ToInt32(Name)];
            cmb_F62.SelectedIndex = IINOC_F[2, Convert.ToInt32(Name)];
            
            md_Conversion.Get_Val("FOCP Flag", Convert.ToInt32(Name));
            // Setting the IIN OC delay earlier rebuilt cmb_F71, so the Fast OCP response can only
            // be restored after cmb_F60.
            cmb_F70.SelectedIndex = FOCP_F[0, Convert.ToInt32(Name)];
            cmb_F71.SelectedIndex = FOCP_F[1, Convert.ToInt32(Name)];
            cmb_F72.SelectedIndex = FOCP_F[2, Convert.ToInt32(Name)];

            md_Conversion.Get_Val("FOVP Flag", Convert.ToInt32(Name));
            // cmb_F81 and cmb_F91 were rebuilt by the VOUT OV delay handler, so their stored
            // indexes are set after cmb_F10.
            cmb_F80.SelectedIndex = FOVP_F[0, Convert.ToInt32(Name)];
            cmb_F81.SelectedIndex = FOVP_F[1, Convert.ToInt32(Name)];
            cmb_F82.SelectedIndex = FOVP_F[2, Convert.ToInt32(Name)];

            md_Conversion.Get_Val("OLP Flag", Convert.ToInt32(Name));
            // cmb_F90 has only one entry, so index 0 is the only choice. OLP_F[0] is neither read
            // here nor written by Apply_Changes.
            cmb_F90.SelectedIndex = 0;
            cmb_F91.SelectedIndex = OLP_F[1, Convert.ToInt32(Name)];
            cmb_F92.SelectedIndex = OLP_F[2, Convert.ToInt32(Name)];

            // Each later Get_Val runs only when the one before it returned false.
            if (!md_Conversion.Get_Val("OT FAULT Response", Convert.ToInt32(Name)))
                if (!md_Conversion.Get_Val("OT FAULT Retry", Convert.ToInt32(Name)))
                    if (!md_Conversion.Get_Val("OT FAULT Delay", Convert.ToInt32(Name)))
                        md_Conversion.Get_Val("VDDOV Flag", Convert.ToInt32(Name));

            md_Conversion.Get_Val("VDDOV_F Flag", Convert.ToInt32(Name));
            cmb_F100.SelectedIndex = VDDOV_F[0, Convert.ToInt32(Name)];
            cmb_F100.SelectedIndex = VDDVCORE_F[0, Convert.ToInt32(Name)];
            ckbk_F101.IsChecked = Convert.ToBoolean(VDDOV_F[1, Convert.ToInt32(Name)] == 1 ? true : false);
            ckbk_F102.IsChecked = Convert.ToBoolean(VDDOV_F[2, Convert.ToInt32(Name)] == 1 ? true : false);
            ckbk_F103.IsChecked = Convert.ToBoolean(VDDOV_F[3, Convert.ToInt32(Name)] == 1 ? true : false);

            ckbk_F101.IsChecked = Convert.ToBoolean(VDDVCORE_F[1, Convert.ToInt32(Name)] == 1 ? true : false);
            ckbk_F102.IsChecked = Convert.ToBoolean(VDDVCORE_F[2, Convert.ToInt32(Name)] == 1 ? true : false);
            ckbk_F103.IsChecked = Convert.ToBoolean(VDDVCORE_F[3, Convert.ToInt32(Name)] == 1 ? true : false);

            md_Conversion.Get_Val("Disable F", Convert.ToInt32(Name));
            md_Conversion.Get_Val("VDDOV Flag", Convert.ToInt32(Name));
            md_Conversion.Get_Val("Blank Fast OCP", Convert.ToInt32(Name));
            ckbk_F101.IsChecked = System.Convert.ToBoolean(VDDOV_F[1, Convert.ToInt32(Name)]);
            ckbk_F102.IsChecked = System.Convert.ToBoolean(VDDOV_F[2, Convert.ToInt32(Name)]);
            ckbk_F103.IsChecked = System.Convert.ToBoolean(VDDOV_F[3, Convert.ToInt32(Name)]);
            ckbk_F101.IsChecked = System.Convert.ToBoolean(VDDVCORE_F[1, Convert.ToInt32(Name)]);
            ckbk_F102.IsChecked = System.Convert.ToBoolean(VDDVCORE_F[2, Convert.ToInt32(Name)]);
            ckbk_F103.IsChecked = System.Convert.ToBoolean(VDDVCORE_F[3, Convert.ToInt32(Name)]);
            // Disable_F entries 0–7 follow the rows from VOUT OV down to Fast OVP. The OLP row's
            // box is stored in Flag_SD instead.
            ckbx_F1.IsChecked = Disable_F[0, Convert.ToInt32(Name)];
            ckbx_F2.IsChecked = Disable_F[1, Convert.ToInt32(Name)];
            ckbx_F3.IsChecked = Disable_F[2, Convert.ToInt32(Name)];
            ckbx_F4.IsChecked = Disable_F[3, Convert.ToInt32(Name)];
            ckbx_F5.IsChecked = Disable_F[4, Convert.ToInt32(Name)];
            ckbx_F6.IsChecked = Disable_F[5, Convert.ToInt32(Name)];
            ckbx_F7.IsChecked = Disable_F[6, Convert.ToInt32(Name)];
            ckbx_F8.IsChecked = Disable_F[7, Convert.ToInt32(Name)];
            ckbx_F9.IsChecked = Flag_SD[Convert.ToInt32(Name)];
            // Setting selections above runs handlers that set this flag, and cmb_F10's handler
            // does so even before initialization. Clearing it last makes a freshly loaded screen
            // count as unchanged.
            Variable_Change = false;
        }
        #region ComboBox_Setup
        /// <summary>
        /// Checking the first VDD OV box hides the other two. These two handlers do not test
        /// IsInitialized, so a checked value loaded by Form_Setup also recolours the button, but it
        /// does not set Variable_Change.
        /// </summary>
        private void CheckBox_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            ckbk_F102.Visibility = Visibility.Hidden;
            ckbk_F103.Visibility = Visibility.Hidden;

            var convert = new BrushConverter();
            btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
        }
        private void CheckBox_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            ckbk_F102.Visibility = Visibility.Visible;
            ckbk_F103.Visibility = Visibility.Visible;
            var convert = new BrushConverter();
            btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
        }
        /// <summary>
        /// Used for Checked on the Disable boxes and on two VDD OV boxes. Unlike the combo
        /// handlers, it also sets isCBchecked.
        /// </summary>
        private void Chcekbox_SelectionChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (IsInitialized)
            {
               isCBchecked = true;
               Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
        }
        private void Checkbox_Unchecked_tick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (IsInitialized)
            {
               isCBchecked = true;
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
        }
        /// <summary>
        /// Apply clears the pending flags, so only edits made after it trigger the close prompt.
        /// </summary>
        private void btnSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Variable_Change = false;
            isCBchecked = false;
            Apply_Changes();
            var convert = new BrushConverter();
            btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FF4A7993");
        }
        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                isComboBoxChanged = true;
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
        }

        /*This Flag Settings window is closed and restored when needed, instead of closed 
         * and then created new each time, use a global variable 
         * */
        public void Apply_Changes()
        {
            // Always writes column 0 of the shared arrays, whatever Name holds.
            var id = "0";
            VOUTOV_F[0, Convert.ToInt32(id)] = cmb_F10.SelectedIndex;
            VOUTOV_F[1, Convert.ToInt32(id)] = cmb_F11.SelectedIndex;
            VOUTOV_F[2, Convert.ToInt32(id)] = cmb_F12.SelectedIndex;
            // Each Set_Val call follows the writes to its array, so the array already holds the
            // on-screen values when it is called.
            md_Conversion.Set_Val("VOUTOV Flag", Convert.ToInt32(id));
            VOUTUV_F[0, Convert.ToInt32(id)] = cmb_F20.SelectedIndex;
            VOUTUV_F[1, Convert.ToInt32(id)] = cmb_F21.SelectedIndex;
            VOUTUV_F[2, Convert.ToInt32(id)] = cmb_F22.SelectedIndex;
            md_Conversion.Set_Val("VOUTUV Flag", Convert.ToInt32(id));
            OT_F[0, System.Convert.ToInt32(id)] = cmb_F30.SelectedIndex;
            OT_F[1, Convert.ToInt32(id)] = cmb_F31.SelectedIndex;
            OT_F[2, Convert.ToInt32(id)] = cmb_F32.SelectedIndex;
            md_Conversion.Set_Val("OT Flag", Convert.ToInt32(id));
            VINOV_F[0, Convert.ToInt32(id)] = cmb_F40.SelectedIndex;
            VINOV_F[1, Convert.ToInt32(id)] = cmb_F41.SelectedIndex;
            VINOV_F[2, Convert.ToInt32(id)] = cmb_F42.SelectedIndex;
            md_Conversion.Set_Val("VINOV Flag", Convert.ToInt32(id));
            VINUV_F[0, Convert.ToInt32(id)] = cmb_F50.SelectedIndex;
            VINUV_F[1, Convert.ToInt32(id)] = cmb_F51.SelectedIndex;
            VINUV_F[2, Convert.ToInt32(id)] = cmb_F52.SelectedIndex;
            md_Conversion.Set_Val("VINUV Flag", Convert.ToInt32(id));
            IINOC_F[0, Convert.ToInt32(id)] = cmb_F60.SelectedIndex;
            IINOC_F[1, Convert.ToInt32(id)] = cmb_F61.SelectedIndex;
            IINOC_F[2, Convert.ToInt32(id)] = cmb_F62.SelectedIndex;
            md_Conversion.Set_Val("IINOC Flag", Convert.ToInt32(id));
            FOCP_F[0, Convert.ToInt32(id)] = cmb_F70.SelectedIndex;
            FOCP_F[1, Convert.ToInt32(id)] = cmb_F71.SelectedIndex;
            FOCP_F[2, Convert.ToInt32(id)] = cmb_F72.SelectedIndex;
            md_Conversion.Set_Val("FOCP Flag", Convert.ToInt32(id));
            FOVP_F[0, Convert.ToInt32(id)] = cmb_F80.SelectedIndex;
            FOVP_F[1, Convert.ToInt32(id)] = cmb_F81.SelectedIndex;
            FOVP_F[2, Convert.ToInt32(id)] = cmb_F82.SelectedIndex;
            md_Conversion.Set_Val("FOVP Flag", Convert.ToInt32(id));
            OLP_F[1, Convert.ToInt32(id)] = cmb_F91.SelectedIndex;
            OLP_F[2, Convert.ToInt32(id)] = cmb_F92.SelectedIndex;
            md_Conversion.Set_Val("OLP Flag", Convert.ToInt32(id));
            VDDOV_F[0, Convert.ToInt32(id)] = cmb_F100.SelectedIndex;
            // GetValueOrDefault turns an indeterminate box into 0. IIf returns an object, which
            // Convert.ToInt32 unboxes to 1 or 0.
            VDDOV_F[1, Convert.ToInt32(id)] = Convert.ToInt32(Interaction.IIf(ckbk_F101.IsChecked.GetValueOrDefault(), 1, 0));
            VDDOV_F[2, Convert.ToInt32(id)] = Convert.ToInt32(Interaction.IIf(ckbk_F102.IsChecked.GetValueOrDefault(), 1, 0));
            VDDOV_F[3, Convert.ToInt32(id)] = Convert.ToInt32(Interaction.IIf(ckbk_F103.IsChecked.GetValueOrDefault(), 1, 0));
            md_Conversion.Set_Val("VDDOV Flag", Convert.ToInt32(id));
            VDDVCORE_F[0, Convert.ToInt32(id)] = cmb_F100.SelectedIndex;
            VDDVCORE_F[1, Convert.ToInt32(id)] = Convert.ToInt32(Interaction.IIf(ckbk_F101.IsChecked.GetValueOrDefault(), 1, 0));
            VDDVCORE_F[2, Convert.ToInt32(id)] = Convert.ToInt32(Interaction.IIf(ckbk_F102.IsChecked.GetValueOrDefault(), 1, 0));
            VDDVCORE_F[3, Convert.ToInt32(id)] = Convert.ToInt32(Interaction.IIf(ckbk_F103.IsChecked.GetValueOrDefault(), 1, 0));

            md_Conversion.Set_Val("VDDOV_F Flag", Convert.ToInt32(id));
            // A null bool? reaches Convert.ToInt32 as a null object and becomes 0; true becomes 1.
            VDDOV_F[1, Convert.ToInt32(id)] = Convert.ToInt32(ckbk_F101.IsChecked);
            VDDOV_F[2, Convert.ToInt32(id)] = Convert.ToInt32(ckbk_F102.IsChecked);
            VDDOV_F[3, Convert.ToInt32(id)] = Convert.ToInt32(ckbk_F103.IsChecked);
            md_Conversion.Set_Val("VDDOV Flag", Convert.ToInt32(id));
            VDDVCORE_F[1, Convert.ToInt32(id)] = Convert.ToInt32(ckbk_F101.IsChecked);
            VDDVCORE_F[2, Convert.ToInt32(id)] = Convert.ToInt32(ckbk_F102.IsChecked);
            VDDVCORE_F[3, Convert.ToInt32(id)] = Convert.ToInt32(ckbk_F103.IsChecked);
            md_Conversion.Set_Val("VDDOV_F Flag", Convert.ToInt32(id));
            // Convert.ToBoolean of a null (indeterminate) box gives false.
            Disable_F[0, Convert.ToInt32(id)] = Convert.ToBoolean(ckbx_F1.IsChecked);
            Disable_F[1, Convert.ToInt32(id)] = Convert.ToBoolean(ckbx_F2.IsChecked);
            Disable_F[2, Convert.ToInt32(id)] = Convert.ToBoolean(ckbx_F3.IsChecked);
            Disable_F[3, Convert.ToInt32(id)] = Convert.ToBoolean(ckbx_F4.IsChecked);
            Disable_F[4, Convert.ToInt32(id)] = Convert.ToBoolean(ckbx_F5.IsChecked);
            Disable_F[5, Convert.ToInt32(id)] = Convert.ToBoolean(ckbx_F6.IsChecked);
            Disable_F[6, Convert.ToInt32(id)] = Convert.ToBoolean(ckbx_F7.IsChecked);
            Disable_F[7, Convert.ToInt32(id)] = Convert.ToBoolean(ckbx_F8.IsChecked);
            Flag_SD[Convert.ToInt32(id)] = Convert.ToBoolean(ckbx_F9.IsChecked);
            md_Conversion.Set_Val("Disable F", Convert.ToInt32(id));
            md_Conversion.Set_Val("Blank Fast OCP", Convert.ToInt32(id));
        }
        /// <summary>
        /// Yes applies and then hides, No hides without applying, and Cancel keeps the panel open.
        /// The flags are not reset on hiding, so reopening the same instance keeps its pending
        /// state.
        /// </summary>
        private void CloseButton(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Variable_Change || isCBchecked)
            {   
                MessageBoxResult result = MessageBox.Show("The settings you have changed have not been applied to the GUI, Apply Settings now?", "Warning", MessageBoxButton.YesNoCancel);
                if (result == MessageBoxResult.Yes)
                {
                    Apply_Changes();
                }
                else if (result == MessageBoxResult.Cancel)
                {
                    // Marks the routed Click as handled so it does not bubble past this
                    // control.
                    e.Handled = true;
                    return;
                }
            }
            // The panel is hidden, not destroyed, so the next show reuses this instance and its
            // field values.
            this.Visibility = Visibility.Hidden;
            Window parentWindow = System.Windows.Application.Current.MainWindow;
           
            (parentWindow as MainWindow).FooterButtonRemove((sender as Button).Name.ToString());
          

        }

        private void FastOVP_FastOCP()
        {
            // Produces 40, 80, 120, 160 and 200 ns. With the three fixed entries below, that makes
            // eight choices, indexes 0–7.
            for (int i = 40; i <= 200; i = i + 40)
            {
                cmb_F72.Items.Add((i) + "ns");
            }
            cmb_F72.Items.Add("400ns");
            cmb_F72.Items.Add("600ns");
            cmb_F72.Items.Add("800ns");
            cmb_F70.Items.Add("40ns");
            cmb_F70.Items.Add("80ns");
            cmb_F70.Items.Add("120ns");
            cmb_F70.Items.Add("240ns");
            cmb_F80.Items.Add("120ns");
            cmb_F80.Items.Add("240ns");
            cmb_F80.Items.Add("480ns");
            cmb_F80.Items.Add("640ns");
            cmb_F90.Items.Add("10us");
            // Only one entry exists, so this is the only valid selection.
            cmb_F90.SelectedIndex = 0;
            cmb_F82.Items.Add("10us");
            cmb_F92.Items.Add("0ns");
            cmb_F100.Items.Add("660us");
            cmb_F100.Items.Add("2.56us");

        }
        // Retry changes made, so brush colour is changed to btn_Apply red. 

        private void cmb_F21_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
        }

        private void cmb_F31_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
        }
        /// <summary>
        /// A VOUT OV delay change also rewrites the Fast OVP and OLP response texts, because their
        /// second option quotes this delay.
        /// </summary>
        private void cmb_F10_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int Shutdown_Response;
            int Disable_Response;
            // Set even before initialization. Form_Setup clears it again when it finishes.
            Variable_Change = true;
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
            Response_Cmb_Set(1);
            // Saved before the lists are cleared, because Clear resets SelectedIndex to -1.
            Shutdown_Response = cmb_F81.SelectedIndex;
            Disable_Response = cmb_F91.SelectedIndex;
            cmb_F81.Items.Clear();
            // On an empty list this is the same as Add, so "Ignore" stays at index 0 as code 0.
            cmb_F81.Items.Insert(0, "Ignore, Do nothing");
            if (cmb_F10.SelectedItem != null)   
            {
                cmb_F81.Items.Add("shut-down and soft-start after " + cmb_F10.SelectedItem?.ToString());
                cmb_F81.SelectedIndex = 1;
            }
            cmb_F81.Items.Add("Immediate shutdown and wait for PSON");
            cmb_F81.Items.Add("Disable PWM untill unlatched flag is clear");
            // Restores the user's code after the rebuild. If the list was empty before, the saved
            // value is -1 and nothing stays selected.
            cmb_F81.SelectedIndex = Shutdown_Response;
            cmb_F91.Items.Clear();
            cmb_F91.Items.Add("Ignore, Do nothing");
            if (cmb_F10.SelectedItem != null)
            {
                cmb_F91.Items.Add($"shut-down and soft-start after {cmb_F10.SelectedItem}");
                cmb_F91.SelectedIndex = 1;
            }
            cmb_F91.Items.Add("Immediate shutdown and wait for PSON");
            cmb_F91.Items.Add("Disable PWM untill unlatched flag is clear");
            cmb_F91.SelectedIndex = Disable_Response;
            // The marker appears only when the kept response is the one whose text quotes the new
            // delay. Nothing in this class hides it again.
            if (cmb_F81.SelectedIndex == 1)
            {
                pctbx_FastOVP.Visibility = Visibility.Visible;
            }
            if (cmb_F91.SelectedIndex == 1)
            {
                pctbx_OLP.Visibility = Visibility.Visible;
            }
        }

        private void DelaySelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// An IIN OC delay change rebuilds the Fast OCP response list, since its options 1–4 quote
        /// that delay.
        /// </summary>
        private void cmb_F60_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            int Shutdown_Response;
            if (IsInitialized)
            {
                Variable_Change = true;
                if (IsInitialized)
                {
                    Variable_Change = true;
                    var convert = new BrushConverter();
                    btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
                }
            }
            Response_Cmb_Set(6);
            // Saved before Clear resets it, then restored at the end so the stored code keeps its
            // position.
            Shutdown_Response = cmb_F71.SelectedIndex;
            cmb_F71.Items.Clear();
            cmb_F71.Items.Add("Ignore,but terminate the PWM pulse");
            if (cmb_F60.SelectedItem != null)
            {
                cmb_F71.Items.Add("Allow 1 time, then shut-down and soft-start after " + cmb_F60.SelectedItem?.ToString());
                cmb_F71.Items.Add("Allow 2 times, then shut-down and soft-start after" + cmb_F60.SelectedItem?.ToString());
                cmb_F71.Items.Add("Allow 4 times, then shut-down and soft-start after" + cmb_F60.SelectedItem?.ToString());
                cmb_F71.Items.Add("Allow 8 times, then shut-down and soft-start after " + cmb_F60.SelectedItem?.ToString());
            }

            // These eight fixed entries follow the "Ignore" item and the four delay-based ones,
            // giving 13 choices, indexes 0–12.
            cmb_F71.Items.Add("Allow 1 time, then shut-down and wait for PSON");
            cmb_F71.Items.Add("Allow 2 times, then shut-down and wait for PSON");
            cmb_F71.Items.Add("Allow 3 times, then shut-down and wait for PSON");
            cmb_F71.Items.Add("Allow 4 times, then shut-down and wait for PSON");
            cmb_F71.Items.Add("Allow 1 time, then disable PWM and wait for flag to clear");
            cmb_F71.Items.Add("Allow 2 times, then disable PWM and wait for flag to clear");
            cmb_F71.Items.Add("Allow 3 times, then disable PWM and wait for flag to clear");
            cmb_F71.Items.Add("Allow 4 times, then disable PWM and wait for flag to clear");
            cmb_F71.SelectedIndex = Shutdown_Response;
            // Indexes 1–4 are the options that quote the IIN OC delay, so only those show the
            // marker.
            if (cmb_F71.SelectedIndex > 0 & cmb_F71.SelectedIndex < 5)
            {
                pctbx_FastOCP.Visibility = Visibility.Visible;
            }
        }
        private void pctbx_OLP_MouseEnter(object sender, System.EventArgs e)
        {
            // The text is assigned on hover rather than at load. It shows once the pointer enters
            // the marker, which is only visible after a response text was rebuilt.
            pctbx_OLP.ToolTip = "The time in the OLP response setting has changed, because you changed the delay time for VOUT OV";
        }
        private void pctbx_FastOVP_MouseEnter(object sender, System.EventArgs e)
        {
            pctbx_FastOVP.ToolTip = "The time in the Fast OVP response setting has changed, because you changed the delay time for VOUT OV";
        }
        private void pctbx_FastOCP_MouseEnter(object sender, System.EventArgs e)
        {
            pctbx_FastOCP.ToolTip = "The time in the Fast OCP response setting has changed, because you changed the delay time for IIN OC";
        }
        #region ComboBox_Selection_Change
        private void cmb_F20_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
            Variable_Change = true;}
            Response_Cmb_Set(2);
        }
        private void cmb_F30_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Also requires isInitialSetupComplete. The constructor sets it to true, so after
            // construction this matches the other handlers.
            if (IsInitialized && isInitialSetupComplete)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
           
            Response_Cmb_Set(3);
        }
        private void cmb_F40_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
        
            Response_Cmb_Set(4);

        }
        private void cmb_F50_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
        
            Response_Cmb_Set(5);
        }
        private void cmb_F11_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
        }
        private void cmb_F41_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
            }
        }
        private void cmb_F51_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }

           
        }
        private void cmb_F61_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
        
         
        }
        private void cmb_F12_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
         
        }
        private void cmb_F22_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
         
        }

        private void cmb_F32_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
        
        }
        private void cmb_F42_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
        }
        private void cmb_F52_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
        
        }
        private void cmb_F62_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
        }
        private void cmb_F71_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
        
        }
        private void cmb_F81_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
        
        }
        private void cmb_F91_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
        
        }
        private void cmb_F72_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
        }
        private void cmb_F82_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
        }
        private void cmb_F92_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                Variable_Change = true;
                var convert = new BrushConverter();
                btn_Apply.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFAC4040");
            }
        }
        #endregion
    #endregion
    }
}
