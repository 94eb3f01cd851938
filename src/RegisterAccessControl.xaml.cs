using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.IO;
using Microsoft.VisualBasic;

using OfficeOpenXml;
using System.Windows.Markup;
using System.Windows.Threading;

namespace ADP1047_Project
{
    /// <summary>
    /// Interaction logic for RegisterAccessControl.xaml
    /// </summary>
    public partial class RegisterAccessControl : UserControl
    {
        string defaultValue;
        /// <summary>
        /// Width used by the range checks until a register is selected.
        /// </summary>
        string bitCnt = "8";
        bool I2C_Flag; int Reg_Selected;
        Button PrevButton = null;
        /// <summary>
        /// Hides the inherited FrameworkElement.Name. It must hold an integer string, because each
        /// I2C call parses it.
        /// </summary>
        public string Name = "0";
        CommandDetails CurreObj = null;
        public bool isCustomerVersion = false;
        Dictionary<string, CommandDetails> Code_mapping = new Dictionary<string, CommandDetails>();
        DispatcherTimer timer;
        private bool isDisableAutoClicked = false;
        private bool isContinousClicked = false;
        public RegisterAccessControl()
        {
            InitializeComponent();

            // Only the presence of this file is checked; its contents are not read.
            string costomerVersionPath = md_Declarations.DebugPath + "\\IsCostomers.txt";

            if (File.Exists(costomerVersionPath))
            {
                isCustomerVersion = true;
            }

            // Must run before DefaultSelectBtn, which takes the first button created here.
            PopulateTableOnTable();
            DefaultSelectBtn();
            string s = md_Declarations.Reg[0, 0].ToString();

            // Initialize the timer
            timer = new DispatcherTimer();
            // Continuous read polls every 100 ms.
            timer.Interval = TimeSpan.FromSeconds(0.1); // 100 ms
            timer.Tick += Timer_Tick;
        }
        // Timer tick event handler
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Polling needs the last transfer to have succeeded. After one failed read I2C_Flag
            // stays false, so ticks do nothing until another read, write or selection sets it
            // true.
            if (Command_visible.IsChecked == true && I2C_Flag && isDisableAutoClicked == false)
                Get_Data(Reg_Selected, CurreObj.NoOfBits, CurreObj);
        }

        private void DefaultSelectBtn()
        {
            hexTxt.Text = "";
            decimalTxt.Text = "";
            // Needs at least one button in FirstCol, so the spreadsheet must yield at least one
            // row.
            Button defaultButton = FirstCol.Children[0] as Button;
            if (defaultButton != null)
            {
                if (PrevButton == null)
                {

                    defaultButton.Background = Brushes.CadetBlue;
                    PrevButton = defaultButton;
                }
                else
                {

                    PrevButton.Background = Brushes.White;
                    defaultButton.Background = Brushes.CadetBlue;
                    PrevButton = defaultButton;
                }
                string buttonName = defaultButton.Name;
                CommandDetails obj = Code_mapping[buttonName];
                CurreObj = obj;
                if (obj.noOfBits == "8")
                {
                    // defaultval must parse as an integer. When it is out of range, the highlight
                    // has already moved, but the header, image and value still show the previous
                    // register.
                    if (Convert.ToInt32(obj.defaultval) >= 256)
                    {
                        MessageBox.Show("Out of range", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                }
                else if (obj.noOfBits == "16")
                {
                    if (Convert.ToInt32(obj.defaultval) > 65535)
                    {
                        MessageBox.Show("Out of range", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                }

                Command_name.Text = obj.Command_name;
                Command_type.Content = obj.Command_type;
                Command_code.Content = obj.Command_code;
                string PicPath = "Images/RegisterAccessImages/" + obj.imageSrc + ".png";
                // Conversion.Val with "&H" reads the code as hex, and the trailing "&" makes it a
                // Long. Example: "21" gives 33.
                int Reg_add1_int = (int)Math.Round(Conversion.Val("&H" + obj.regAdd + "&"));
                if (Reg_add1_int > 255)
                {
                    // Register codes above FF are folded into 256..511 by keeping the low byte and
                    // adding 256, so they index the upper half of md_Declarations.Reg. Example:
                    // "fe43" is 65091, 65091 & 255 = 67, plus 256 gives 323.
                    Reg_add1_int = ((Reg_add1_int) & 255) + 256;
                }
                Reg_Selected = Reg_add1_int;
                // bitCnt must change before Get_Data runs. Writing decimalTxt fires
                // DecimalIsChanged, which range-checks against bitCnt.
                bitCnt = obj.NoOfBits;
                Get_Data(Reg_Selected, bitCnt, obj);
                defaultValue = obj.defaultval;
                // Create a new BitmapImage
                BitmapImage bitmapImage = new BitmapImage(new Uri(PicPath, UriKind.Relative));
                // Set the Source property of the Image element
                TableImage.Source = bitmapImage;
                if (obj.Command_IsVisible)
                {
                    Command_visible.Visibility = Visibility.Visible;
                    Command_visible1.Visibility = Visibility.Visible;
                }
                else
                {
                    Command_visible.Visibility = Visibility.Hidden;
                    Command_visible1.Visibility = Visibility.Hidden;
                }
                if (obj.type == "Read")
                {
                    WriteBtn.Visibility = Visibility.Hidden;
                    HexDecGrid.Visibility = Visibility.Visible;
                    ReadBtn.Visibility = Visibility.Visible;
                    BinaryStackPanel.Visibility = Visibility.Visible;
                    BinaryStackPanel1.Visibility = Visibility.Visible;
                    BinaryStackPanel2.Visibility = Visibility.Visible;
                }
                else if (obj.type == "Write")
                {
                    HexDecGrid.Visibility = Visibility.Visible;
                    WriteBtn.Visibility = Visibility.Visible;
                    ReadBtn.Visibility = Visibility.Hidden;
                    WriteBtnContent.Content = "Write";
                    BinaryStackPanel.Visibility = Visibility.Visible;
                    BinaryStackPanel1.Visibility = Visibility.Visible;
                    BinaryStackPanel2.Visibility = Visibility.Visible;
                }
                else if (obj.type == "Send")
                {
                    ReadBtn.Visibility = Visibility.Collapsed;
                    WriteBtn.Visibility = Visibility.Visible;
                    HexDecGrid.Visibility = Visibility.Collapsed;
                    WriteBtnContent.Content = "Send";
                    BinaryStackPanel.Visibility = Visibility.Hidden;
                    BinaryStackPanel1.Visibility = Visibility.Hidden;
                    BinaryStackPanel2.Visibility = Visibility.Hidden;
                }
                else
                {
                    HexDecGrid.Visibility = Visibility.Visible;
                    ReadBtn.Visibility = Visibility.Visible;
                    WriteBtn.Visibility = Visibility.Visible;
                    WriteBtnContent.Content = "Write";
                    BinaryStackPanel.Visibility = Visibility.Visible;
                    BinaryStackPanel1.Visibility = Visibility.Visible;
                    BinaryStackPanel2.Visibility = Visibility.Visible;
                }
            }
           
        }
            
        /// <summary>
        /// Builds two buttons per spreadsheet row: the hex code in the first column and the name in
        /// the second.
        /// </summary>
        public void PopulateTableOnTable()
        {
            string curr_path = Directory.GetCurrentDirectory();
            string ExcelPath = md_Declarations.DebugPath+"\\Documents\\";
            string excelfilename = "REgisterAccess-code.xlsx";
            // If ExcelPath is rooted, Path.Combine drops curr_path.
            string pathToExcelFile = Path.Combine(curr_path, ExcelPath, excelfilename);
            var newFile = new FileInfo(pathToExcelFile);
            // Load the Excel spreadsheet
            using (var package = new ExcelPackage(newFile))
            {
                // Access the first worksheet
                ExcelWorksheet worksheet = package.Workbook.Worksheets[0];
                // Get the number of rows and columns that contain data
                int rows = worksheet.Dimension.Rows;
                int columns = worksheet.Dimension.Columns;
                Console.WriteLine(rows);
                // Read specific cell values
                for (int i = 1; i <= rows; i++)
                {
                    object tableName = worksheet.Cells[i, 1].Value;
                    object commName = worksheet.Cells[i, 2].Value;
                    object typeValue = worksheet.Cells[i, 3].Value;
                    object visibility = worksheet.Cells[i, 4].Value;
                    object NoofBits = worksheet.Cells[i, 5].Value;
                    object defaultVal = worksheet.Cells[i, 6].Value;
                    // Rows missing column 1 or 2 are skipped. Columns 3 to 6 must be filled for
                    // kept rows, since each one is converted with ToString.
                    if (tableName != null && commName != null)
                    {
                        bool visibilityValue = false;
                        if (visibility.ToString() == "1")
                        {
                            visibilityValue = true;
                        }
                        else
                        {
                            visibilityValue = false;
                        }
                        if (md_Declarations.Dev_Type == "ADP1047")
                        {

                            // For the ADP1047, rows "fe43" and "fe95" get no buttons.
                            if (tableName.ToString() != "fe43" && tableName.ToString() != "fe95")
                            {
                                CreateTableButton(tableName.ToString(), tableName.ToString(), typeValue.ToString(), visibilityValue, NoofBits.ToString(), defaultVal.ToString(), 1);
                                CreateTableButton(tableName.ToString(), commName.ToString(), typeValue.ToString(), visibilityValue, NoofBits.ToString(), defaultVal.ToString(), 2);
                            }
                        }
                        else
                        {
                            CreateTableButton(tableName.ToString(), tableName.ToString(), typeValue.ToString(), visibilityValue, NoofBits.ToString(), defaultVal.ToString(), 1);
                            CreateTableButton(tableName.ToString(), commName.ToString(), typeValue.ToString(), visibilityValue, NoofBits.ToString(), defaultVal.ToString(), 2);
                        }
                    }
                }
            }
        }

        private void CloseButton(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            // Expects the main window to be a MainWindow. It is handed this button's name,
            // "RegisterMap".
            Window parentWindow = Application.Current.MainWindow;
            (parentWindow as MainWindow).FooterButtonRemove((sender as Button).Name.ToString());
        }

        public void ClickToChangeCommandDetails(object sender, RoutedEventArgs e)
        {
            Button FirstCol_clickedButton = (sender as Button);
            if (PrevButton == null)
            {

                FirstCol_clickedButton.Background = Brushes.CadetBlue;
                PrevButton = FirstCol_clickedButton;
            }
            else
            {

                PrevButton.Background = Brushes.White;
                FirstCol_clickedButton.Background = Brushes.CadetBlue;
                PrevButton = FirstCol_clickedButton;
            }
            string buttonName = FirstCol_clickedButton.Name;
            CommandDetails obj = Code_mapping[buttonName];
            CurreObj = obj;
            if (obj.noOfBits == "8")
            {
              // Same range rule as DefaultSelectBtn. The highlight moves even when the selection
              // stops here.
              if (Convert.ToInt32(obj.defaultval) >= 256)
              {
                MessageBox.Show("Out of range", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
              }
            }
            else if (obj.noOfBits == "16")
            { 
                if (Convert.ToInt32(obj.defaultval) > 65535)
               {
                 MessageBox.Show("Out of range", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                 return;
               }
            }
            Command_name.Text = obj.Command_name;
            Command_type.Content = obj.Command_type;
            Command_code.Content = obj.Command_code;
            string PicPath = "Images/RegisterAccessImages/" + obj.imageSrc + ".png";
            int Reg_add1_int = (int)Math.Round(Conversion.Val("&H" + obj.regAdd + "&"));
            if (Reg_add1_int > 255)
            {
                // Same folding as on selection: keep the low byte and add 256, so "fe43" becomes
                // 323.
                Reg_add1_int = ((Reg_add1_int) & 255) + 256;
            }
            Reg_Selected = Reg_add1_int;
            // Set before the read for the same reason as on startup: the TextChanged handlers
            // check range against bitCnt.
            bitCnt = obj.NoOfBits;
            // A click honours Disable Auto Read, while DefaultSelectBtn always reads.
            if (!isDisableAutoClicked)
            {
                Get_Data(Reg_Selected, bitCnt, obj);
            }
            else
            {
                CreateBitTable(bitCnt, decimalTxt.Text);
            }
            defaultValue = obj.defaultval;
            // Create a new BitmapImage
            BitmapImage bitmapImage = new BitmapImage(new Uri(PicPath, UriKind.Relative));
            // Set the Source property of the Image element
            TableImage.Source = bitmapImage;
            if (obj.Command_IsVisible)
            {
                Command_visible.Visibility = Visibility.Visible;
                Command_visible1.Visibility = Visibility.Visible;
            }
            else
            {
                Command_visible.Visibility = Visibility.Hidden;
                Command_visible1.Visibility = Visibility.Hidden;
            }
            if (obj.type == "Read")
            {

                WriteBtn.Visibility = Visibility.Hidden;
                HexDecGrid.Visibility = Visibility.Visible;
                ReadBtn.Visibility = Visibility.Visible;
                BinaryStackPanel.Visibility = Visibility.Visible;
                BinaryStackPanel1.Visibility = Visibility.Visible;
                BinaryStackPanel2.Visibility = Visibility.Visible;
            }
            else if (obj.type == "Write")
            {
                HexDecGrid.Visibility = Visibility.Visible;
                WriteBtn.Visibility = Visibility.Visible;
                ReadBtn.Visibility = Visibility.Hidden;
                WriteBtnContent.Content = "Write";
                BinaryStackPanel.Visibility = Visibility.Visible;
                BinaryStackPanel1.Visibility = Visibility.Visible;
                BinaryStackPanel2.Visibility = Visibility.Visible;
            }
            else if (obj.type == "Send")
            {
                ReadBtn.Visibility = Visibility.Collapsed;
                WriteBtn.Visibility = Visibility.Visible;
                HexDecGrid.Visibility = Visibility.Collapsed;
                WriteBtnContent.Content = "Send";
                BinaryStackPanel.Visibility = Visibility.Hidden;
                BinaryStackPanel1.Visibility = Visibility.Hidden;
                BinaryStackPanel2.Visibility = Visibility.Hidden;
            }
            else
            {
                HexDecGrid.Visibility = Visibility.Visible;
                ReadBtn.Visibility = Visibility.Visible;
                WriteBtn.Visibility = Visibility.Visible;
                WriteBtnContent.Content = "Write";
                BinaryStackPanel.Visibility = Visibility.Visible;
                BinaryStackPanel1.Visibility = Visibility.Visible;
                BinaryStackPanel2.Visibility = Visibility.Visible;
            }
           
        }
        /// <summary>
        /// Reads the register and shows the value. On failure it falls back to the spreadsheet
        /// default, subject to the auto-read flags.
        /// </summary>
        private void Get_Data(int regadd, string bitcnt, CommandDetails obj)
        {
            int bitval1; int Val1 = 0;
            // 8 times the count in column 2 of Reg, minus one. A count of 1 gives 7 and a count of
            // 2 gives 15.
            bitval1 = Convert.ToInt32(8 * Convert.ToDouble(md_Declarations.Reg[regadd, 2]) - 1);
            I2C_Flag = md_Aardvark_RALDAREN.I2C(Convert.ToInt32(Name), regadd, "R", bitval1, 0, ref Val1);
            if (I2C_Flag)
            {
                // With auto read disabled and continuous mode off, the box keeps its current text,
                // and only the bit table is rebuilt from it.
                if (!isDisableAutoClicked || isContinousClicked)
                {
                    // Assigning decimalTxt fires DecimalIsChanged against the old bit buttons.
                    // CreateBitTable then rebuilds them for the new width and fills them again.
                    decimalTxt.Text = (Convert.ToInt32(Conversion.Hex(Val1), 16).ToString());
                    CreateBitTable(bitcnt, decimalTxt.Text);
                }
                else
                {
                    CreateBitTable(bitcnt, decimalTxt.Text);
                }
            }
            else
            {
                if (!isDisableAutoClicked || isContinousClicked)
                {
                    // On a failed read, the spreadsheet default is shown in place of a device
                    // value.
                    decimalTxt.Text = (obj.defaultval.ToString());
                    CreateBitTable(bitcnt, decimalTxt.Text);
                }
                else
                {
                    CreateBitTable(bitcnt, decimalTxt.Text);
                }
            }
        }

        /// <summary>
        /// Registers a CommandDetails entry under "_" plus the code, and adds a button for it to
        /// the given column.
        /// </summary>
        public void CreateTableButton(string nameToBeassigned, string cellContent, string typeValue, bool VisibleProp, string NoofBits, string defaultVal, int colNo)
        {
            Button NewBtn = new Button();
            CommandDetails obj = new CommandDetails();
            obj.code = nameToBeassigned.ToUpper() + " h";
            obj.name = cellContent;
            obj.type = typeValue;
            obj.visibility = VisibleProp;
            obj.imageSrc = nameToBeassigned;
            obj.regAdd = nameToBeassigned;
            obj.noOfBits = NoofBits;
            obj.defaultval = defaultVal;
            // Both buttons of a row get the same key and Name, so either column selects the same
            // entry. A later row with the same code replaces the earlier entry.
            Code_mapping["_" + nameToBeassigned] = obj;
            NewBtn.Background = null;
            NewBtn.BorderBrush = null;
            // The leading underscore keeps the Name a valid WPF identifier even when the code
            // starts with a digit.
            NewBtn.Name = "_" + nameToBeassigned;
            NewBtn.FontSize = 10;
            NewBtn.Click += new RoutedEventHandler(ClickToChangeCommandDetails);
            if (colNo == 1)
            {
                NewBtn.Content = cellContent.ToUpper() + " h";
                FirstCol.Children.Add(NewBtn);
            }
            else
            {
                NewBtn.Content = cellContent;
                NewBtn.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
                SecondCol.Children.Add(NewBtn);
            }
        }
        /////////////////////////////// Hex, decimal, Binary
        private void HexIsChanged(object sender, TextChangedEventArgs e)
        {
            CommonHexBinDec(0);
        }
        private void DecimalIsChanged(object sender, TextChangedEventArgs e)
        {
            CommonHexBinDec(1);
        }

        private void btn_WriteSend_Click(object sender, EventArgs e)
        {
            int bitval2 = Convert.ToInt32(8 * Convert.ToDouble(md_Declarations.Reg[Reg_Selected, 2]) - 1);
            // Conversion.Val gives 0 for an empty box, so an empty field sends zero.
            int Val1 = (int)Math.Round(Conversion.Val(decimalTxt.Text));
            // Registers marked "RW" or "WO" in column 1 of Reg are sent with mode "W". Every other
            // register uses "S".
            if ((Convert.ToString(md_Declarations.Reg[Reg_Selected, 1]) == "RW") || (Convert.ToString(md_Declarations.Reg[Reg_Selected, 1]) == "WO"))
            {
                I2C_Flag = md_Aardvark_RALDAREN.I2C(Convert.ToInt32(Name), Reg_Selected, "W", bitval2, 0, ref Val1);
            }
            else
            {
                I2C_Flag = md_Aardvark_RALDAREN.I2C(Convert.ToInt32(Name), Reg_Selected, "S", bitval2, 0, ref Val1);
            }
        }

        private void btn_Read_Click(object sender, EventArgs e)
        {
            int bitval1; int Val1 = 0;

            bitval1 = Convert.ToInt32(8 * Convert.ToDouble(md_Declarations.Reg[Reg_Selected, 2]) - 1);
            I2C_Flag = md_Aardvark_RALDAREN.I2C(Convert.ToInt32(Name), Reg_Selected, "R", bitval1, 0, ref Val1);

            // The box is updated whether or not the transfer succeeded.
            decimalTxt.Text = (Convert.ToInt32(Conversion.Hex(Val1), 16).ToString());
            CreateBitTable(CurreObj.NoOfBits, decimalTxt.Text); 
        }
        private void BinaryIsChanged(object sender, RoutedEventArgs e)
        {
            Button binaryButton = sender as Button;
            if (binaryButton != null)
            {
                // Get the text content of the button as a string
                string buttonText = binaryButton.Content as string;
                // Toggle the value of the button text content
                binaryButton.Content = (int.Parse(buttonText) ^ 1).ToString();
            }
            CommonHexBinDec(2);
        }
        /// <summary>
        /// Rebuilds one toggle button and one index label per bit, then fills them from bin, which
        /// must parse as an int.
        /// </summary>
        private void CreateBitTable(string BitsCount, string bin)
        {
            int bitsCount = int.Parse(BitsCount);
            BinaryStackPanel.Children.Clear();
            BinaryStackPanel2.Children.Clear();
            for (int i = 0; i < bitsCount; i++)
            {
                Button textblock = new Button();
                textblock.Height = 35;
                textblock.Width = 18.12;
                textblock.Background = null;
                textblock.BorderBrush = null;
                textblock.Foreground = Brushes.Red;
                textblock.FontWeight = FontWeights.Bold;
                textblock.FontSize = 20;
                textblock.Click += new RoutedEventHandler(BinaryIsChanged);
                textblock.Content = "0";
                textblock.Margin = new Thickness(0, 2, 0, 0);
                BinaryStackPanel.Children.Add(textblock);
            }
            // Labels count down so the leftmost button is the most significant bit. This matches
            // the left padding in SetBinaryText and the left-to-right reading in GetBinaryText.
            for (int i = bitsCount - 1; i >= 0; i--)
            {
                Label textblock = new Label();
                textblock.Height = 30;
                textblock.Width = 18.12;
                textblock.Background = null;
                textblock.BorderBrush = null;
                textblock.Foreground = Brushes.Black;
                textblock.FontWeight = FontWeights.Medium;
                textblock.FontSize = 9;
                textblock.HorizontalContentAlignment = HorizontalAlignment.Center;
                textblock.Content = i;
                textblock.Margin = new Thickness(0, 0, 0, 0);
                BinaryStackPanel2.Children.Add(textblock);
            }
            string binarystr = "", Hex = "";
            binarystr = Convert.ToString(Convert.ToInt32(bin), 2);
            SetBinaryText(binarystr);

            Hex = Convert.ToString(Convert.ToInt32(bin), 16);
            // Setting hexTxt fires HexIsChanged, which writes the same value back to decimalTxt
            // and the bits.
            hexTxt.Text = Hex;
        }

        /// <summary>
        /// ind selects the source: 0 hex box, 1 decimal box, 2 bit buttons, 3 stored default.
        /// </summary>
        private void CommonHexBinDec(int ind)
        {
            if (ind == 0)
            {
                if (hexTxt.Text.Length > 0)
                {
                    int convertedResult;
                    try
                    {
                        convertedResult = Convert.ToInt32(hexTxt.Text, 16);
                    }
                    catch (Exception ex) when (ex is FormatException || ex is ArgumentException)
                    {
                        hexTxt.Text = hexTxt.Text.Substring(0, hexTxt.Text.Length - 1);
                        return;
                    }
                    // && binds tighter than ||, so this means (8 bits and at most 255) or (16 bits
                    // and at most 65535). Any other width fails every value.
                    if (bitCnt == "8" && convertedResult <= 255 || ((bitCnt == "16" && !(convertedResult > 65535))))
                    {
                        decimalTxt.Text = convertedResult.ToString();
                        string binarystr = Convert.ToString(convertedResult, 2);
                        SetBinaryText(binarystr);
                    }
                    else
                    {
                        MessageBox.Show("Out of range", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                        // Removing the last character fires HexIsChanged again, so the shorter
                        // text is checked once more.
                        hexTxt.Text = hexTxt.Text.Substring(0, hexTxt.Text.Length - 1);
                    }
                }

            }
            else if (ind == 1 || ind == 3)
            {
                string decimalInput;
                if (ind == 3)
                    decimalInput = defaultValue;
                else
                    decimalInput = decimalTxt.Text;
                if (decimalInput.Length > 0)
                {

                    int convertedResult;
                    try
                    {
                        convertedResult = Convert.ToInt32(decimalInput);
                    }
                    catch (FormatException)
                    {
                        if (ind == 1)
                            decimalTxt.Text = decimalTxt.Text.Substring(0, decimalTxt.Text.Length - 1);
                        return;
                    }
                    if (bitCnt == "8" && convertedResult <= 255 || ((bitCnt == "16" && !(convertedResult > 65535))))
                    {
                        string Hex = Convert.ToString(convertedResult, 16);
                        hexTxt.Text = Hex;
                        string binarystr = Convert.ToString(convertedResult, 2);
                        SetBinaryText(binarystr);
                    }
                    else
                    {
                        decimalTxt.Text = decimalTxt.Text.Substring(0, decimalTxt.Text.Length - 1);
                        MessageBox.Show("Out of range", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            else
            {
                string binarystr = GetBinaryText();
                int convertedResult = Convert.ToInt32(binarystr, 2);
                if (bitCnt == "8" && convertedResult <= 255 || ((bitCnt == "16" && !(convertedResult > 65535))))
                {
                    decimalTxt.Text = convertedResult.ToString();

                    string Hex = Convert.ToString(convertedResult, 16);
                    hexTxt.Text = Hex;
                }
                else
                {
                    MessageBox.Show("Out of range", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }

        }

        public string GetBinaryText()
        {
            int innerCount = BinaryStackPanel.Children.Count;
            string resultStr = "";
            for (int j = 0; j < innerCount; j++)
            {
               
                if (BinaryStackPanel.Children[j] is Button textChild)
                {
                    // Buttons are read left to right, most significant bit first.
                    resultStr += textChild.Content?.ToString();
                }
            }
            return resultStr;
        }

        private void SetBinaryText(string binarystr)
        {
            int count = BinaryStackPanel.Children.Count;
            // Pads with leading zeros up to the number of bit buttons. Example: 8 buttons and
            // "101" give "00000101". A longer string has only its leading characters shown.
            int diff = count - binarystr.Length;
            if (diff > 0)
            {
                for (int i = 0; i < diff; i++)
                {
                    binarystr = "0" + binarystr;
                }
            }
            for (int j = 0; j < Math.Min(count, binarystr.Length); j++)
            {
                if (BinaryStackPanel.Children[j] is Button textChild) textChild.Content = binarystr[j].ToString();
            }
        }
        private void CbCheked(object sender, RoutedEventArgs e)
        {
            // Manual editing is locked while continuous reads overwrite the value.
            hexTxt.IsEnabled = false;
            decimalTxt.IsEnabled = false;
            BinaryStackPanel.IsHitTestVisible = false;
            BinaryStackPanel2.IsHitTestVisible = false;
            isDisableAutoClicked = false;
            // Unchecking the other box fires Command_visible1_Unchecked, so only one of the two
            // modes stays active.
            Command_visible1.IsChecked = false;
            // Starts the timer only if continuous mode was not already running, so repeated
            // Checked events don't restart it.
            if (!isContinousClicked && !isDisableAutoClicked)
            {

                isContinousClicked = true;
                timer.Start();
            }
        }

        private void CbUnchecked(object sender, RoutedEventArgs e)
        {
            timer.Stop();
            hexTxt.IsEnabled = true;
            decimalTxt.IsEnabled = true;
            BinaryStackPanel.IsHitTestVisible = true;
            BinaryStackPanel2.IsHitTestVisible = true;
            isContinousClicked = false;
        }

        /// <summary>
        /// Disabling auto read also ends continuous mode.
        /// </summary>
        private void Command_visible1_Checked(object sender, RoutedEventArgs e)
        {
            isContinousClicked = false;
            // Unchecking Continuous Read fires CbUnchecked, which stops the timer and re-enables
            // editing.
            Command_visible.IsChecked = false;
            if (!isDisableAutoClicked)
            {
                isDisableAutoClicked = true;
            }
        }

        private void Command_visible1_Unchecked(object sender, RoutedEventArgs e)
        {
            isDisableAutoClicked = false;
        }
    }
}
