/*
 * Exposes one shared LocalizationResources instance through an instance property, so XAML can bind
 * to localized strings through a resource object.
 */
namespace BTXMLKonverter.AppResources
{
    public class LocalizedStrings
    {
        private static readonly BTXMLKonverter.WIN.AppResources.LocalizationResources _localizedResources = new BTXMLKonverter.WIN.AppResources.LocalizationResources();

        public BTXMLKonverter.WIN.AppResources.LocalizationResources LocalizationResources { get { return _localizedResources; } }
    }
}
