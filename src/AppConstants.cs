/*
 * Holds the shared brushes, font sizes and weights that the controls use as defaults, with the
 * info-box values built from the base text styles.
 */
using System.Windows;
using System.Windows.Media;

namespace BTXMLKonverter.WIN
{
    static class AppConstants
    {
        public static readonly double ColoredTextFontSize = 14.0;
        public readonly static FontWeight ColoredTextFontWeight = FontWeights.SemiBold;
        /// <summary>
        /// BrushConverter turns the hex color string into a SolidColorBrush once, at type
        /// initialization.
        /// </summary>
        public readonly static Brush ColoredTextColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#016e38");

        public readonly static Brush BorderColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#f28037");
        public readonly static Brush HeaderColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#deb408");
        public readonly static Brush HeaderBorderColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#abadb3");

        public readonly static Brush NormalTextColor = Brushes.Black;
        public readonly static double NormalTextFontSize = 12.0;
        public readonly static FontWeight NormalTextFontWeight = FontWeights.Regular;

        public readonly static Brush PositiveForegroundColor = Brushes.Blue;
        public readonly static Brush NegativeForegroundColor = Brushes.Red;

        /// <summary>
        /// Static initializers run in source order, so these copies must stay below the fields they
        /// read; moved above them, they would get null or zero. The label takes the normal color
        /// and size with the colored weight, and the value takes the reverse.
        /// </summary>
        public readonly static Brush InfoTextColor = NormalTextColor;
        public readonly static double InfoTextFontSize = NormalTextFontSize;
        public readonly static FontWeight InfoTextFontWeight = ColoredTextFontWeight;

        public readonly static Brush InfoValueColor = ColoredTextColor;
        public readonly static double InfoValueFontSize = ColoredTextFontSize;
        public readonly static FontWeight InfoValueFontWeight = NormalTextFontWeight;

        public readonly static double InfoValue2FontSize = 20;
        public readonly static FontWeight InfoValue2FontWeight = FontWeights.Bold;
    }
}
