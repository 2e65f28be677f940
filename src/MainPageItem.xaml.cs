using System.Windows.Controls;

namespace BTXMLKonverter.WIN
{
    /// <summary>
    /// Interaction logic for MainPageItem.xaml
    /// </summary>
    public partial class MainPageItem : UserControl
    {
        public MainPageItem()
        {
            // Its XAML holds only an empty Grid, so it shows nothing.
            InitializeComponent();
        }
    }
}
