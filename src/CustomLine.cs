using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace ADP1047_Project
{
    public class CustomLine : INotifyPropertyChanged
    {
        private string Name = "0";
        #region properties
        public Line FrontLine { get; private set; }
        public Line SideLine { get; private set; }
        public Line ConnectionLine { get; private set; }

        public TextBlock dynamicLabel { get; private set; }

        public TextBox dynamicLabel1 { get; private set; }

        public TextBlock dynamicLabel2 { get; private set; }

        public string? defaultString1 { get; set; }

        public string? defaultString2 { get; set; }

        public string? defaultString3 { get; set; }

        public double current { get; set; }

        public string? rms { get; set; }

        public Brush color { get; set; }   

        public string? tag { get; set; }

        public Canvas ArrowCanvas { get; private set; }

        /// <summary>
        /// Reads only defaultString1, which raises no change event. A new defaultString1 reaches
        /// the label only when Current or RMS next changes.
        /// </summary>
        public string FullText => (defaultString1 ?? string.Empty).ToString();

        public string? _fullText1;

        public string FullText1
        {
            get
            {
                return _fullText1;
            } 

            set
            {
                // Raises the event on every set, even when the value is unchanged.
                _fullText1 = value;
                OnPropertyChanged("FullText1");
            }
        }

        /// <summary>
        /// Nulls render as empty, so the spaces stay: "In", "2.5", "A" gives "In 2.5 A", and all
        /// three null give " " (two spaces around nothing).
        /// </summary>
        public string FullText2 => $"{defaultString2} {RMS} {defaultString3}";

        public double Current
        {
            get { return current; }
            set
            {
                // An equal value raises no events. NaN never equals itself, so assigning NaN
                // raises them on every set.
                if (current != value)
                {
                    current = value;
                    OnPropertyChanged(nameof(Current));
                    OnPropertyChanged(nameof(FullText));
                    OnPropertyChanged(nameof(FullText1));
                    OnPropertyChanged(nameof(FullText2));
                }
            }
        }

        public string? RMS
        {
            get
            {
                return rms;
            }
            set
            {
                if (rms != value)
                {
                    rms = value;
                    OnPropertyChanged(nameof(RMS));
                    OnPropertyChanged(nameof(FullText));
                    OnPropertyChanged(nameof(FullText1));
                    OnPropertyChanged(nameof(FullText2));
                }
            }
        }
       
        #endregion

        #region constructor
        public CustomLine(Brush c)
        {
            // Each element copies this brush when it is built. Assigning a new brush to color
            // later does not restyle elements that already exist.
            color = c;
        }

        #endregion

        #region methods

        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public void CustomFrontLine(double x1, double y1, double x2, double y2)
        {
            // The first call creates the line and later calls move it. The same Line object stays
            // in whatever panel it was added to.
            if (FrontLine == null)
            {
                Line line = new Line
                {
                    X1 = x1,
                    Y1 = y1,
                    X2 = x2,
                    Y2 = y2,
                    Stroke = color,
                    StrokeThickness = 3,
                    Cursor = Cursors.Hand,
                };
                FrontLine = line;
            }
            else
            {
                FrontLine.X1 = x1;
                FrontLine.X2 = x2;
                FrontLine.Y1 = y1;
                FrontLine.Y2 = y2;
            }


            // Lets a handler reach the owning CustomLine from the clicked line.
            FrontLine.Tag = this;
        }

        public void CustomSideLine(double x1, double y1, double x2, double y2)
        {
            if (SideLine == null)
            {
                Line line = new Line
                {
                    X1 = x1,
                    Y1 = y1,
                    X2 = x2,
                    Y2 = y2,
                    Stroke = color,
                    StrokeThickness = 3,
                    Cursor = Cursors.Hand,
                };
                SideLine = line;
            }
            else
            {
                SideLine.X1 = x1;
                SideLine.X2 = x2;
                SideLine.Y1 = y1;
                SideLine.Y2 = y2;
            }

        }

        public Line CustomConnectionLine(double x1, double y1, double x2, double y2)
        {
            if (ConnectionLine == null)
            {
                Line line = new Line
                {
                    X1 = x1,
                    Y1 = y1,
                    X2 = x2,
                    Y2 = y2,
                    Stroke = color,
                    StrokeThickness = 1,
                    Cursor = Cursors.Hand,
                };
                ConnectionLine = line;
            }

            else
            {
                ConnectionLine.X1 = x1;
                ConnectionLine.X2 = x2;
                ConnectionLine.Y1 = y1;
                ConnectionLine.Y2 = y2;
            }


            // Returned so the caller can add it to a panel on the first call.
            return ConnectionLine;
        }
        public void CustomTextBlock()
        {
            // Each call builds a new TextBlock. A previous one already placed in a panel stays
            // there.
            dynamicLabel = new TextBlock
            {
                HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                Foreground = color,
                FontSize = 12,
            };

           
            // The binding has no Source, so it resolves against this TextBlock's DataContext. The
            // text appears only once that DataContext is a CustomLine.
            dynamicLabel.SetBinding(TextBlock.TextProperty, new Binding("FullText"));


        }
        public void CustomTextBox()
        {


            dynamicLabel1 = new TextBox
            {
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                Width = 50,
                FontSize = 12,
                Foreground = color,
            };

            // Lets input handlers on the box reach the owning CustomLine. The box has no binding.
            dynamicLabel1.Tag = this;

        }
        public void CustomTextBlock2()
        {
            dynamicLabel2 = new TextBlock
            {
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                FontSize = 12,
                Foreground = color,
            };


            dynamicLabel2.SetBinding(TextBlock.TextProperty, new Binding("FullText2"));
        }
        #endregion
    }
}
