/*
 * Fills the about window: the icon comes from the application's icon resource, the version box
 * gets the assembly version with its link date, and the helpdesk box gets a localized text.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using System;

namespace BTXMLKonverter.WIN
{
    /// <summary>
    /// Interaction logic for AboutPage.xaml
    /// </summary>
    public partial class AboutPage : Window
    {
        public AboutPage()
        {
            InitializeComponent();

            IconBitmapDecoder ibd;
            ibd = new IconBitmapDecoder(new Uri("pack://application:,,,/Resource/Icon.ico", UriKind.RelativeOrAbsolute), BitmapCreateOptions.None, BitmapCacheOption.Default);
            Icon = ibd.Frames[0];
            // The link date comes from GetLinkerTime and is formatted with "d", the current
            // culture's short date pattern.
            IB_Verzio.InfoValue = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + " (" + System.Reflection.Assembly.GetExecutingAssembly().GetLinkerTime().ToString("d") + ")";
            IB_Helpdesk.InfoValue = AppResources.LocalizationResources.C_HelpdeskContact;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
