using ADP1047_Project;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using Microsoft.VisualBasic;
using System.Linq;

namespace ADP1047_Project
{
    /// <summary>
    /// Interaction logic for MonitorControl.xaml
    /// </summary>
    public partial class MonitorControl : System.Windows.Controls.UserControl
    {
        private System.Windows.Controls.Image registerImage = null;
        /// <summary>
        /// These fields hold the most recently drawn pieces so the disabled branch can take them
        /// off the canvas again.
        /// </summary>
        private System.Windows.Shapes.Line line1, line2;
        private System.Windows.Controls.Border Border_ILIM_Resistor = null;
        private TextBlock? ILIM_TextBlock = null; 
        private TextBlock mOhmTextBlock = null;
        private double currentLeft, currentTop;

        public MonitorControl()
        {
            InitializeComponent();
            Form_Setup();
        }

        private void UpdateLabel()
        {

            // The index is fixed at 0, so every ILIM_Sense lookup below reads the first entry, and
            // Selected_ID is reset to 0 on each call.
            string selectedValue = "0";
            md_Declarations.Selected_ID = Convert.ToInt32(selectedValue);

            /* Update Label Text if Circuit has changed from 1047 to 1048*/
            if (md_Declarations.Dev_Type == "ADP1047")
            {
                // Both pictures sit at (0,0); only one is shown at a time to match the selected
                // device.
                Img1047.Visibility = Visibility.Visible;
                Img1048.Visibility = Visibility.Hidden;

                /* ILIM Sense Resistor Placement Position on Current Sense Circuit */
                if (md_Declarations.ILIM_Sense[Convert.ToInt32(selectedValue)] == 1)
                {
                    // Current Sense Circuit for ADP1047 Source Selected as Vout
                    Point A1 = new Point(303, 150);
                    // A2 and A3 are the same point, so the two lines meet as an L: up from
                    // (303,150) to (303,100), then right to (545,100).
                    Point A2 = new Point(303, 100);
                    Point A3 = new Point(303, 100);
                    Point A4 = new Point(545, 100);

                    // Take the pieces from an earlier pass off the canvas before drawing new ones
                    circuitCanvas.Children.Remove(registerImage);
                    circuitCanvas.Children.Remove(line1);
                    circuitCanvas.Children.Remove(line2);
                    circuitCanvas.Children.Remove(Border_ILIM_Resistor);
                    circuitCanvas.Children.Remove(ILIM_TextBlock);
                    circuitCanvas.Children.Remove(mOhmTextBlock);
                   
                    line1 = new System.Windows.Shapes.Line
                    {
                        X1 = A1.X,
                        Y1 = A1.Y,
                        X2 = A2.X,
                        Y2 = A2.Y,
                        Stroke = System.Windows.Media.Brushes.Black,
                        StrokeThickness = 1
                    };

                    line2 = new System.Windows.Shapes.Line
                    {
                        X1 = A3.X,
                        Y1 = A3.Y,
                        X2 = A4.X,
                        Y2 = A4.Y,
                        Stroke = System.Windows.Media.Brushes.Black,
                        StrokeThickness = 1
                    };

                    // Create an Image control for the register
                    registerImage = new System.Windows.Controls.Image
                    {
                        Source = new BitmapImage(new Uri("Images/resistor.PNG", UriKind.Relative)),
                        Width = 50,
                        Height = 50,
                    };

                    // Creating a new Border Container on Canvas
                    Border_ILIM_Resistor = new System.Windows.Controls.Border
                    {
                        Width = 45,
                        Height = 56,
                        BorderThickness = new Thickness(1),
                        CornerRadius = new CornerRadius(10),
                        Background = Brushes.Transparent
                    };

                    // Creating a BrushConverter
                    var mestyle = new BrushConverter();
                    Brush setbrush6 = (Brush)mestyle.ConvertFromString("#FF9C0707");

                    // Only created on the first enabled ADP1047 pass, so a value typed by the user
                    // survives later calls, while the "mΩ" label is rebuilt each time.
                    if (ILIM_TextBlock == null)
                    {
                        ILIM_TextBlock = new TextBlock
                        {
                            Text = "75", // Initial value
                            FontSize = 11,
                            Foreground = setbrush6,
                            FontWeight = FontWeights.Bold
                        };
                    }

                    mOhmTextBlock = new TextBlock
                    {
                        Text = "mΩ", // Initial value
                        FontSize = 11,
                        Foreground = setbrush6,
                        FontWeight = FontWeights.Bold
                    };

                    // Hook up events to the border control
                    Border_ILIM_Resistor.MouseEnter += new System.Windows.Input.MouseEventHandler(MouseEnter);
                    Border_ILIM_Resistor.MouseLeave += new System.Windows.Input.MouseEventHandler(MouseLeave);
                    Border_ILIM_Resistor.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(Border_MouseLeftButtonUp);

                    // ILIM Resistor Position on Current Sense with respect to Pin 12
                    Canvas.SetLeft(Border_ILIM_Resistor, 530);
                    // The 45x56 border sits over the 50x50 resistor symbol at (519,97) and is the
                    // hover and click target for it.
                    Canvas.SetTop(Border_ILIM_Resistor, 100);

                    // Resistor Symbol Position on Current Sense Circuit
                    Canvas.SetLeft(registerImage, 519);
                    Canvas.SetTop(registerImage, 97);
                    Canvas.SetLeft(ILIM_TextBlock, 550);
                    Canvas.SetTop(ILIM_TextBlock, 110);
                    Canvas.SetLeft(mOhmTextBlock, 550);
                    Canvas.SetTop(mOhmTextBlock, 125);

                    // Add image to be visible on monitor page
                    circuitCanvas.Children.Add(registerImage);
                    circuitCanvas.Children.Add(line1);
                    circuitCanvas.Children.Add(line2);
                    if (Border_ILIM_Resistor != null)
                    {
                        circuitCanvas.Children.Add(Border_ILIM_Resistor);
                    }
                    circuitCanvas.Children.Add(ILIM_TextBlock);
                    circuitCanvas.Children.Add(mOhmTextBlock);

                } else if (md_Declarations.ILIM_Sense[Convert.ToInt32(selectedValue)] == 0)
                {
                    /* When ILIM Sense is Disabled */
                    
                    circuitCanvas.Children.Remove(registerImage);
                    circuitCanvas.Children.Remove(line1);
                    circuitCanvas.Children.Remove(line2);
                    circuitCanvas.Children.Remove(Border_ILIM_Resistor);
                    circuitCanvas.Children.Remove(ILIM_TextBlock);
                    circuitCanvas.Children.Remove(mOhmTextBlock);
                }
            }
            else
            {
                Img1047.Visibility = Visibility.Hidden;
                Img1048.Visibility = Visibility.Visible;

                /* ILIM Sense Resistor Placement Position on Current Sense Circuit */
                if (md_Declarations.ILIM_Sense[Convert.ToInt32(selectedValue)] == 1)
                {
                    // Current Sense Circuit for ADP1048 Source Selected as Vin
                    Point A1 = new Point(302, 150);
                    // Same L shape for ADP1048, ending at (500,92.5); no resistor symbol is drawn
                    // on this path.
                    Point A2 = new Point(302, 92.5);
                    Point A3 = new Point(302, 92.5);
                    Point A4 = new Point(500, 92.5);

                    line1 = new System.Windows.Shapes.Line
                    {
                        X1 = A1.X,
                        Y1 = A1.Y,
                        X2 = A2.X,
                        Y2 = A2.Y,
                        Stroke = System.Windows.Media.Brushes.Black,
                        StrokeThickness = 1
                    };

                    line2 = new System.Windows.Shapes.Line
                    {
                        X1 = A3.X,
                        Y1 = A3.Y,
                        X2 = A4.X,
                        Y2 = A4.Y,
                        Stroke = System.Windows.Media.Brushes.Black,
                        StrokeThickness = 1
                    };

                    // Add lines to be visible on monitor page
                    circuitCanvas.Children.Add(line1);
                    circuitCanvas.Children.Add(line2);
                    // No border is created on this path, so one is added only if an earlier
                    // ADP1047 pass left one in the field.
                    if (Border_ILIM_Resistor != null && !circuitCanvas.Children.Contains(Border_ILIM_Resistor))
                    {
                        circuitCanvas.Children.Add(Border_ILIM_Resistor);
                    }

                } else if (md_Declarations.ILIM_Sense[Convert.ToInt32(selectedValue)] == 0)
                {
                    /* When ILIM Sense is Disabled */

                    circuitCanvas.Children.Remove(registerImage);
                    circuitCanvas.Children.Remove(line1);
                    circuitCanvas.Children.Remove(line2);
                    circuitCanvas.Children.Remove(Border_ILIM_Resistor);
                }
            }
        }

        // Event handler for the Button and Border's Click event
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // This cast and the calls below need the application's main window to be a MainWindow.
            var window = System.Windows.Application.Current.MainWindow as MainWindow;

            // Here the sender is the clicked Button, whose name tells which view to open.
            window.CommonCode(sender, e);
            window.FooterButtonAdd(sender, e);
        }

        // Event handler for closing the window
        private void CloseButton(object sender, RoutedEventArgs e)
        {
            // Hidden instead of removed, so the drawn circuit and typed value are kept if the view
            // is shown again.
            this.Visibility = Visibility.Hidden;
            var window = System.Windows.Application.Current.MainWindow as MainWindow;
            // The X button is named "Monitor", and that name is the key for the footer entry to
            // remove.
            window.FooterButtonRemove((sender as Button).Name.ToString());
        }

        private void MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Border? border = sender as Border;

            // Alpha 80 of 255 gives about 31% opacity, so the circuit stays visible under the
            // highlight.
            var MouseHover = System.Windows.Media.Color.FromArgb(80, 0, 0, 180);
            border.Background = new SolidColorBrush(MouseHover); // Change to desired hover color
        }

        private void MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Border? border = sender as Border;

            border.Background = Brushes.Transparent; // Reset to original color
        }

        private void Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Button? button = sender as Button;
            if (button != null)
            {
                button.Cursor = System.Windows.Input.Cursors.Hand;
            }

            Border? border = sender as Border;
            if (border != null)
            {
                border.Cursor = System.Windows.Input.Cursors.Hand;

                // Header Border Shifted Up & Left
                double offsetX = -3;
                double offsetY = -3;

                // Get the current position
                currentLeft = Canvas.GetLeft(border);
                currentTop = Canvas.GetTop(border);

                // Calculate the new position based on the offset
                double newX = currentLeft + offsetX;
                double newY = currentTop + offsetY;

                Canvas.SetLeft(border, newX);
                Canvas.SetTop(border, newY);

                // Creating a BrushConverter
                var mestyle = new BrushConverter();

                // Convert a hex color code to a brush
                var setbrush = (Brush)mestyle.ConvertFromString("#FF2C2C2C");
                border.Background = setbrush;
            }

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every Loaded event, so the circuit is redrawn from the current Dev_Type and
            // ILIM_Sense each time the control enters the tree.
            UpdateLabel();
        }

        private void Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Button? button = sender as Button;
            if (button != null)
            {
                button.Cursor = System.Windows.Input.Cursors.Arrow;
            }

            Border? border = sender as Border;
            if (border != null)
            {
                border.Cursor = System.Windows.Input.Cursors.Arrow;
                // Restores the single saved position, so leave must follow the matching enter
                // before another border is hovered.
                Canvas.SetLeft(border, currentLeft);
                Canvas.SetTop(border, currentTop);

                /* Creating a BrushConverter */
                var mestyle = new BrushConverter();

                // convert hex colour code to brush
                var setbrush = (Brush)mestyle.ConvertFromString("#FF085E80");
                border.Background = setbrush;
            }
        }

        public void Form_Setup()
        {
            string selectedValue = "0";

            var ILIMSense = md_Conversion.Get_Val("ILIM Sense", Convert.ToInt32(selectedValue));

            if (md_Declarations.Dev_Type == "ADP1048")
            {
                var topo = md_Conversion.Get_Val("Topo", Convert.ToInt32(selectedValue));
            }
        }

        private void Border_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Border? border = sender as Border;

            /* Show the input window */
            var inputWindow = new ResistorInputWindow();
            /* Add ILIM Resistor Input Box Position on Pin 12 */
            inputWindow.Value = ILIM_TextBlock.Text;
            inputWindow.CSTrim_frm = mOhmTextBlock.Text;

            // Only an OK result replaces the value; on cancel the old text stays.
            if (inputWindow.ShowDialog() == true)
            {
                string userInput = inputWindow.UserInput;
                // The text is stored exactly as entered; no numeric check is made here.
                ILIM_TextBlock.Text = userInput;
            }
        }
    }
}
