using System.Windows;

namespace ADP1047_Project
{
    /// <summary>
    /// FilterSetting.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FilterSetting : Window
    {
        public FilterSetting()
        {
            // Loads the XAML markup; must run before any named element is touched.
            InitializeComponent();
        }

        private void CreateGraph()
        {
            for (int i = 0; i <= 12; i++)
            {
            }
        }


    }
}
