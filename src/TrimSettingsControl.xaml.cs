using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace ADP1047_Project
{
    /// <summary>
    /// Interaction logic for TrimSettingsControl.xaml
    /// </summary>
    public partial class TrimSettingsControl : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Polls the live readings once a second while the control is loaded.
		/// </summary>
		private System.Windows.Threading.DispatcherTimer? timer;
		
	/// <summary>
	/// Every md_Declarations lookup uses Conversions.ToInteger(Name) as the device index, so with
	/// "0" all reads and displays use slot 0. This field hides the inherited Name property.
	/// </summary>
	public string Name = "0";


		public TrimSettingsControl()
		{
			InitializeComponent();
			timer = new System.Windows.Threading.DispatcherTimer();
			timer.Interval = TimeSpan.FromSeconds(1.0);
			timer.Tick += Timer_Tick;
			md_Conversion.Unlock_Test(Conversions.ToInteger(Name));
			// Trims are read from the device before the text boxes are filled, so the boxes show
			// current device values.
			this.Get_Values();
			this.VFBTextBox.Text = md_Declarations.VFBG_Trim[Conversions.ToInteger(Name)].ToString();
			// A CS_Range_Reg of zero selects the first-range pair (CSG/CSO); any other value
			// selects CSG2/CSO2. IIf evaluates both branches, so both arrays must be indexable at
			// this slot.
			this.CSTextBox.Text = Conversions.ToString(Interaction.IIf(md_Declarations.CS_Range_Reg[Conversions.ToInteger(Name)] == 0f, md_Declarations.CSG_Trim[Conversions.ToInteger(Name)], md_Declarations.CSG2_Trim[Conversions.ToInteger(Name)]));
			this.CSTextBox_1.Text = Conversions.ToString(Interaction.IIf(md_Declarations.CS_Range_Reg[Conversions.ToInteger(Name)] == 0f, md_Declarations.CSO_Trim[Conversions.ToInteger(Name)], md_Declarations.CSO2_Trim[Conversions.ToInteger(Name)]));
			this.VACTextBox.Text = md_Declarations.VACG_Trim[Conversions.ToInteger(Name)].ToString();
			this.VACTextBox_1.Text = md_Declarations.VACO_Trim[Conversions.ToInteger(Name)].ToString();
			this.RTDTextBox.Text = md_Declarations.RTDG_Trim[Conversions.ToInteger(Name)].ToString();
			this.RTDTextBox_1.Text = md_Declarations.RTDO_Trim[Conversions.ToInteger(Name)].ToString();
			this.CSMinusTextBox_1.Text = md_Declarations.PING_Trim[Conversions.ToInteger(Name)].ToString();
			this.CSMinusTextBox_2.Text = md_Declarations.PINO_Trim[Conversions.ToInteger(Name)].ToString();
			this.CSMinusTextBox_3.Text = md_Declarations.PIN2G_Trim[Conversions.ToInteger(Name)].ToString();
			this.CSMinusTextBox_4.Text = md_Declarations.PIN2O_Trim[Conversions.ToInteger(Name)].ToString();
			this.timer.Start();
		}

		/// <summary>
		/// Reads every stored trim into md_Declarations. A failed read is ignored and the next one
		/// still runs, except CS Range: if it fails, the method returns and the remaining trims
		/// keep their earlier values.
		/// </summary>
		public void Get_Values()
		{
			if (!md_Conversion.Get_Val("VFB G Trim", Conversions.ToInteger(Name)))
			{
			}
			if (!md_Conversion.Get_Val("CS Range", Conversions.ToInteger(Name)))
			{
				return;
			}
			if (!md_Conversion.Get_Val("CS G Trim", Conversions.ToInteger(Name)))
			{
			}
			if (!md_Conversion.Get_Val("CS O Trim", Conversions.ToInteger(Name)))
			{
			}
			if (!md_Conversion.Get_Val("VAC G Trim", Conversions.ToInteger(Name)))
			{
			}
			if (!md_Conversion.Get_Val("VAC O Trim", Conversions.ToInteger(Name)))
			{
			}
			if (!md_Conversion.Get_Val("RTD G Trim", Conversions.ToInteger(Name)))
			{
			}
			if (!md_Conversion.Get_Val("RTD O Trim", Conversions.ToInteger(Name)))
			{
			}
			if (!md_Conversion.Get_Val("PIN G Trim", Conversions.ToInteger(Name)))
			{
			}
			if (!md_Conversion.Get_Val("PIN O Trim", Conversions.ToInteger(Name)))
			{
			}
			if (!md_Conversion.Get_Val("PIN2 G Trim", Conversions.ToInteger(Name)))
			{
			}

            md_Conversion.Get_Val("PIN2 O Trim", Conversions.ToInteger(Name));

		}

		/// <summary>
		/// Only Border elements are wired to this handler, so the cast is expected to succeed.
		/// Alpha 80 gives a translucent blue hover.
		/// </summary>
		private void MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
		{
			var border = sender as System.Windows.Controls.Border;
			var color = System.Windows.Media.Color.FromArgb(80, 0, 0, 180);
			border.Background = new SolidColorBrush(color);
		}

		private void MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
		{
			var border = sender as System.Windows.Controls.Border;
			border.Background = System.Windows.Media.Brushes.Transparent;
		}

		/// <summary>
		/// Shared by the CS and VAC rows. The constructor argument is 1 for CS and 2 for VAC, and
		/// Unit passes the current reading in the same format as the indicators.
		/// </summary>
		private void flagoffset1_mouseleftbuttonup(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
            var border = sender as System.Windows.Controls.Border;
            if (border == this.CSBorder)
            {
                TrimAndOffsetValueWindow trimAndOffsetValueWindow = new TrimAndOffsetValueWindow(1)
                {
                    Unit = Math.Round(md_Declarations.IPI_Val[Conversions.ToInteger(Name)], 3).ToString() + " A",
                    name = "CS"
                };
                // The trim text is refreshed only when the dialog returns true. The reading below
                // is refreshed either way.
                if (trimAndOffsetValueWindow.ShowDialog().GetValueOrDefault())
                {
                    this.CSTextBox.Text = Conversions.ToString(Interaction.IIf(md_Declarations.CS_Range_Reg[Conversions.ToInteger(Name)] == 0f, md_Declarations.CSG_Trim[Conversions.ToInteger(Name)], md_Declarations.CSG2_Trim[Conversions.ToInteger(Name)]));
                    this.CSTextBox_1.Text = Conversions.ToString(Interaction.IIf(md_Declarations.CS_Range_Reg[Conversions.ToInteger(Name)] == 0f, md_Declarations.CSO_Trim[Conversions.ToInteger(Name)], md_Declarations.CSO2_Trim[Conversions.ToInteger(Name)]));
                }
                this.csPlusTB.Text = Math.Round(md_Declarations.IPI_Val[Conversions.ToInteger(Name)], 3).ToString() + " A";
            }
            else if (border == this.VACBorder)
            {
                TrimAndOffsetValueWindow trimAndOffsetValueWindow = new TrimAndOffsetValueWindow(2)
                {
                    Unit = Math.Round(md_Declarations.IPV_Val[Conversions.ToInteger(Name)], 2).ToString() + " V",
                    name = "VAC"
                };
                if (trimAndOffsetValueWindow.ShowDialog().GetValueOrDefault())
                {
                    this.VACTextBox.Text = md_Declarations.VACG_Trim[Conversions.ToInteger(Name)].ToString();
                    this.VACTextBox_1.Text = md_Declarations.VACO_Trim[Conversions.ToInteger(Name)].ToString();
                }
                this.vacTB.Text = Math.Round(md_Declarations.IPV_Val[Conversions.ToInteger(Name)], 2).ToString() + " V";
            }

        }

        private void flagoffset3_mouseleftbuttonup(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TrinAndOffsetWindow3 objTrinandOffset_3 = new TrinAndOffsetWindow3();
            if (objTrinandOffset_3.ShowDialog().GetValueOrDefault())
            {
                this.RTDTextBox.Text = md_Declarations.RTDG_Trim[Conversions.ToInteger(Name)].ToString();
                this.RTDTextBox_1.Text = md_Declarations.RTDO_Trim[Conversions.ToInteger(Name)].ToString();
            }
            // Temperature is shown as four times Temp_Val in mV; for example, 12.3456 becomes
            // 49.3824, shown as 49.38 mV.
            this.rtdTB.Text = Math.Round(4 * md_Declarations.Temp_Val[Conversions.ToInteger(Name)], 2).ToString() + " mV";
        }

        /// <summary>
        /// High Line uses argument 1 and the PING/PINO trims. Low Line uses argument 2 and the
        /// PIN2G/PIN2O trims.
        /// </summary>
        private void flagoffset4_mouseleftbuttonup(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var border = sender as System.Windows.Controls.Border;
            if (border == this.CSMinusBorder)
            {
                TrimAndOffsetWindow4 trimAndOffsetWindow4 = new TrimAndOffsetWindow4(1)
                {
                    HighLow = "PIN High Line"
                };
                if (trimAndOffsetWindow4.ShowDialog().GetValueOrDefault())
                {
                    this.CSMinusTextBox_1.Text = md_Declarations.PING_Trim[Conversions.ToInteger(Name)].ToString();
                    this.CSMinusTextBox_2.Text = md_Declarations.PINO_Trim[Conversions.ToInteger(Name)].ToString();
                }
                this.csMinusTB.Text = Math.Round(md_Declarations.IPP_Val[Conversions.ToInteger(Name)], 2).ToString() + " W";
            }
            else if (border == this.CSMinusDownBorder)
            {
                TrimAndOffsetWindow4 trimAndOffsetWindow4 = new TrimAndOffsetWindow4(2)
                {
                    HighLow = "PIN Low Line"
                };
                if (trimAndOffsetWindow4.ShowDialog().GetValueOrDefault())
                {
                    this.CSMinusTextBox_3.Text = md_Declarations.PIN2G_Trim[Conversions.ToInteger(Name)].ToString();
                    this.CSMinusTextBox_4.Text = md_Declarations.PIN2O_Trim[Conversions.ToInteger(Name)].ToString();
                }
            }
        }

        private void vfbBorder_MOuseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            vfbTrimWindow no_name = new vfbTrimWindow();
			if (no_name.ShowDialog().GetValueOrDefault())
			{
				this.VFBTextBox.Text = md_Declarations.VFBG_Trim[Conversions.ToInteger(Name)].ToString();
			}

			this.vfbTB.Text = Math.Round(md_Declarations.OPV_Val[Conversions.ToInteger(Name)], 2).ToString() + " V";
        }

        /// <summary>
        /// Reads run in a fixed order, and any failure ends the tick without a refresh. The
        /// indicators keep their last values until all five reads succeed.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
		{
			if (!md_Conversion.Get_Val("IPI", Conversions.ToInteger(Name)))
			{
				return;
			}
			if (!md_Conversion.Get_Val("IPV", Conversions.ToInteger(Name)))
			{
				return;
			}
			if (!md_Conversion.Get_Val("OPV", Conversions.ToInteger(Name)))
			{
				return;
			}
			if (!md_Conversion.Get_Val("IPP", Conversions.ToInteger(Name)))
			{
				return;
			}
			if (!md_Conversion.Get_Val("Temp", Conversions.ToInteger(Name)))
			{
				return;
			}
			this.Indicators_Refresh();
		}

		/// <summary>
		/// Current is rounded to 3 decimals; voltage, power and temperature to 2.
		/// </summary>
		public void Indicators_Refresh()
		{
			this.vacTB.Text = Math.Round(md_Declarations.IPV_Val[Conversions.ToInteger(Name)], 2).ToString() + " V";
			this.vfbTB.Text = Math.Round(md_Declarations.OPV_Val[Conversions.ToInteger(Name)], 2).ToString() + " V";
			this.csMinusTB.Text = Math.Round(md_Declarations.IPP_Val[Conversions.ToInteger(Name)], 2).ToString() + " W";
			this.csPlusTB.Text = Math.Round(md_Declarations.IPI_Val[Conversions.ToInteger(Name)], 3).ToString() + " A";
			this.rtdTB.Text = Math.Round(4 * md_Declarations.Temp_Val[Conversions.ToInteger(Name)], 2).ToString() + " mV";
		}

        		private void CloseButton(object sender, System.Windows.RoutedEventArgs e)
		{
			// The control is hidden rather than removed, and the button's own Name is passed so
			// the main window can drop the matching footer button.
			this.Visibility = Visibility.Hidden;

			var mainWindow = System.Windows.Application.Current.MainWindow;

			(mainWindow as ADP1047_Project.MainWindow).FooterButtonRemove((sender as System.Windows.Controls.Button).Name.ToString());
		}

		private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			// CS Range is re-read because it decides which CS gain and offset pair is shown. A
			// failed read leaves the last stored range in use.
			if (!md_Conversion.Get_Val("CS Range", Conversions.ToInteger(Name)))
			{
			}
			this.CSTextBox.Text = Conversions.ToString(Interaction.IIf(md_Declarations.CS_Range_Reg[Conversions.ToInteger(Name)] == 0f, md_Declarations.CSG_Trim[Conversions.ToInteger(Name)], md_Declarations.CSG2_Trim[Conversions.ToInteger(Name)]));
			this.CSTextBox_1.Text = Conversions.ToString(Interaction.IIf(md_Declarations.CS_Range_Reg[Conversions.ToInteger(Name)] == 0f, md_Declarations.CSO_Trim[Conversions.ToInteger(Name)], md_Declarations.CSO2_Trim[Conversions.ToInteger(Name)]));
			// Restarts polling after Unloaded stopped it.
			this.timer.Start();
		}

		private void UserControl_Unloaded(object sender, System.Windows.RoutedEventArgs e)
		{
			this.timer.Stop();
		}
	}
}
