using System.Globalization;

namespace BTXMLKonverter.WIN
{
    public class Static
    {
        /// <summary>
        /// Fixed en-US culture, so numbers formatted with it always use a period as the decimal
        /// separator, whatever the UI language is.
        /// </summary>
        public static CultureInfo NumberCulture = CultureInfo.CreateSpecificCulture("en-US");
        /// <summary>
        /// Fixed culture of the default language (hu-HU), with a comma as the decimal separator,
        /// for the amounts in the source files, whatever the UI language is.
        /// </summary>
        public static CultureInfo SourceNumberCulture = CultureInfo.CreateSpecificCulture("hu-HU");
        public const string M_Nev = "Name";
        public const string M_Ido = "Time";
        public const string NumberFormat = "G";
        public const string SettingsFn = "Settings.dat";
        public const string DefaultFileFilter = "*.*";
        public const string HelpFileName = "BTXMLKonverter";
        public const string HelpFileExtension = ".chm";
    }
}
