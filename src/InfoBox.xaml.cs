/*
 * Provides a label and value box whose text, colors, font sizes and weights are dependency
 * properties with defaults from AppConstants. Its XAML binds to them through a DataContext set to
 * the control itself. Whenever InfoValue changes, OnPropertyChanged recolors it, either by sign
 * through NumberColor or with the fixed colored brush when suppression is on. NumberColor also
 * serves bindings as a converter, and a tap raises ItemTapped.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace BTXMLKonverter.WIN
{
    /// <summary>
    /// Interaction logic for InfoBox.xaml
    /// </summary>
    public partial class InfoBox : UserControl
    {
        /// <summary>
        /// Registration names; each must match its CLR wrapper's name for XAML to find the
        /// property.
        /// </summary>
        static string InfoTextPropertyString = "InfoText";
        static string InfoTextColorPropertyString = "InfoTextColor";
        static string InfoTextFontWeightPropertyString = "InfoTextFontWeight";
        static string InfoTextFontSizePropertyString = "InfoTextFontSize";

        static string InfoValuePropertyString = "InfoValue";
        static string InfoValueColorPropertyString = "InfoValueColor";
        static string InfoValueFontWeightPropertyString = "InfoValueFontWeight";
        static string InfoValueFontSizePropertyString = "InfoValueFontSize";
        static string InfoValueAlignementPropertyString = "InfoValueAlignement";

        static string InfoValue2PropertyString = "InfoValue2";
        static string InfoValueColorSuppressPropertyString = "InfoValueColorSuppress";

        public InfoBox()
        {
            this.InitializeComponent();
            // Using itself as DataContext lets the XAML bind to these properties by plain path
            // names.
            this.DataContext = this;
        }

        public static readonly DependencyProperty InfoTextProperty = DependencyProperty.Register(InfoTextPropertyString, typeof(string), typeof(InfoBox), new FrameworkPropertyMetadata(string.Empty));
        public string InfoText
        {
            get { return (string)GetValue(InfoTextProperty); }
            set { SetValue(InfoTextProperty, value); }
        }

        /// <summary>
        /// Defaults come from AppConstants and are read once, when the property is registered.
        /// </summary>
        public static readonly DependencyProperty InfoTextColorProperty = DependencyProperty.Register(InfoTextColorPropertyString, typeof(System.Windows.Media.Brush), typeof(InfoBox), new FrameworkPropertyMetadata(AppConstants.InfoTextColor));
        public System.Windows.Media.Brush InfoTextColor
        {
            get { return (System.Windows.Media.Brush)GetValue(InfoTextColorProperty); }
            set { SetValue(InfoTextColorProperty, value); }
        }

        public static readonly DependencyProperty InfoTextFontWeightProperty = DependencyProperty.Register(InfoTextFontWeightPropertyString, typeof(FontWeight), typeof(InfoBox), new FrameworkPropertyMetadata(AppConstants.InfoTextFontWeight));
        public FontWeight InfoTextFontWeight
        {
            get { return (FontWeight)GetValue(InfoTextFontWeightProperty); }
            set { SetValue(InfoTextFontWeightProperty, value); }
        }

        public static readonly DependencyProperty InfoTextFontSizeProperty = DependencyProperty.Register(InfoTextFontSizePropertyString, typeof(double), typeof(InfoBox), new FrameworkPropertyMetadata(AppConstants.InfoTextFontSize));
        public double InfoTextFontSize
        {
            get { return (double)GetValue(InfoTextFontSizeProperty); }
            set { SetValue(InfoTextFontSizeProperty, value); }
        }

        public static readonly DependencyProperty InfoValueProperty = DependencyProperty.Register(InfoValuePropertyString, typeof(string), typeof(InfoBox), new FrameworkPropertyMetadata(string.Empty));
        /// <summary>
        /// XAML and bindings set the value through SetValue directly and skip this setter, so the
        /// collapse rule below only holds for assignments from code, such as in AboutPage.
        /// </summary>
        public string InfoValue
        {
            get { return (string)GetValue(InfoValueProperty); }
            set
            {
                // A null or empty value hides the box and leaves the stored value unchanged; a
                // non-empty value is stored and shows the box again.
                if (!string.IsNullOrEmpty(value))
                {
                    SetValue(InfoValueProperty, value);
                    Visibility = Visibility.Visible;
                }
                else
                    Visibility = Visibility.Collapsed;
            }
        }

        public static readonly DependencyProperty InfoValueColorProperty = DependencyProperty.Register(InfoValueColorPropertyString, typeof(System.Windows.Media.Brush), typeof(InfoBox), new FrameworkPropertyMetadata(AppConstants.InfoValueColor));
        public System.Windows.Media.Brush InfoValueColor
        {
            get { return (System.Windows.Media.Brush)GetValue(InfoValueColorProperty); }
            set { SetValue(InfoValueColorProperty, value); }
        }

        public static readonly DependencyProperty InfoValueFontWeightProperty = DependencyProperty.Register(InfoValueFontWeightPropertyString, typeof(FontWeight), typeof(InfoBox), new FrameworkPropertyMetadata(AppConstants.InfoValueFontWeight));
        public FontWeight InfoValueFontWeight
        {
            get { return (FontWeight)GetValue(InfoValueFontWeightProperty); }
            set { SetValue(InfoValueFontWeightProperty, value); }
        }

        public static readonly DependencyProperty InfoValueFontSizeProperty = DependencyProperty.Register(InfoValueFontSizePropertyString, typeof(double), typeof(InfoBox), new FrameworkPropertyMetadata(AppConstants.InfoValueFontSize));
        public double InfoValueFontSize
        {
            get { return (double)GetValue(InfoValueFontSizeProperty); }
            set { SetValue(InfoValueFontSizeProperty, value); }
        }

        public static readonly DependencyProperty InfoValueAlignementProperty = DependencyProperty.Register(InfoValueAlignementPropertyString, typeof(HorizontalAlignment), typeof(InfoBox), new FrameworkPropertyMetadata(HorizontalAlignment.Left));
        public HorizontalAlignment InfoValueAlignement
        {
            get { return (HorizontalAlignment)GetValue(InfoValueAlignementProperty); }
            set { SetValue(InfoValueAlignementProperty, value); }
        }

        public static readonly DependencyProperty InfoValue2Property = DependencyProperty.Register(InfoValue2PropertyString, typeof(string), typeof(InfoBox), new FrameworkPropertyMetadata(string.Empty));
        public string InfoValue2
        {
            get { return (string)GetValue(InfoValue2Property); }
            set { SetValue(InfoValue2Property, value); }
        }

        /// <summary>
        /// Read only when InfoValue changes, so toggling it later does not recolor a value already
        /// shown.
        /// </summary>
        public static readonly DependencyProperty InfoValueColorSuppressProperty = DependencyProperty.Register(InfoValueColorSuppressPropertyString, typeof(bool), typeof(InfoBox), new FrameworkPropertyMetadata(false));
        public bool InfoValueColorSuppress
        {
            get { return (bool)GetValue(InfoValueColorSuppressProperty); }
            set { SetValue(InfoValueColorSuppressProperty, value); }
        }

        /// <summary>
        /// Setting InfoValueColor here stores a local value, which replaces any color given in XAML
        /// each time InfoValue changes. For example "-12" gets the red brush, "5" the blue one, and
        /// "abc" NormalTextColor, since no parameter is passed.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == InfoValueProperty)
            {
                if (!InfoValueColorSuppress)
                    InfoValueColor = NumberColor.Convert(InfoValue, null);
                else
                    InfoValueColor = AppConstants.ColoredTextColor;
            }
        }

        public event EventHandler ItemTapped;
        /// <summary>
        /// Raises ItemTapped with this control as sender when anything has subscribed; the mouse
        /// arguments are not passed on.
        /// </summary>
        private void OnItemTapped(object sender, MouseButtonEventArgs e)
        {
            if (ItemTapped != null)
                ItemTapped(this, new EventArgs());
        }
    }

    /// <summary>
    /// Chooses a foreground brush from text, with separate brushes for negative numbers,
    /// non-negative numbers and non-numbers.
    /// </summary>
    public class NumberColor : System.Windows.Data.IValueConverter
    {
        public static System.Windows.Media.Brush Convert(string value, object parameter = null)
        {
            string text;
            // A null value throws on ToString and is caught, so it is treated as empty text.
            try
            {
                text = value.ToString();
            }
            catch
            {
                text = "";
            }

            double amount;
            // Parsing follows the current thread culture, so under hu-HU "-1,5" reads as -1.5 and
            // is negative. When the text is not a number, a non-null parameter selects the colored
            // brush and a null one selects the normal text brush.
            if (double.TryParse(text, out amount))
            {
                // Zero is not below zero, so it gets the positive brush.
                if (amount < 0)
                    return AppConstants.NegativeForegroundColor;
                else
                    return AppConstants.PositiveForegroundColor;
            }
            else
                if (parameter != null)
                return AppConstants.ColoredTextColor;
            else
                return AppConstants.NormalTextColor;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding entry point: the value is turned into text first, so null becomes an empty,
            // non-numeric string.
            return Convert(value?.ToString(), parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Gives an empty string for any input; nothing converts a brush back to text.
            return "";
        }
    }
}
