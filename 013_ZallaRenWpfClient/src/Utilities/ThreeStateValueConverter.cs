/*
 * Maps a bound value to true, false or null by comparing it with three configurable values. It
 * maps a toggle state back to one of them, so several radio buttons can share one source property.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ZallaRen.WpfClient.Utilities
{
    /// <summary>
    /// Helpful for xaml, this converter will convert a value into a nullable boolean for use in binding a radio button's <see cref="System.Windows.Controls.Primitives.ToggleButton.IsChecked"/> property.<br/>
    /// https://stackoverflow.com/questions/2790319/specifying-default-value-in-xaml-for-a-gui-with-multiple-radio-buttons
    /// </summary>
    public class ThreeStateValueConverter : IValueConverter
    {
        public object TrueValue { get; set; }
        public object FalseValue { get; set; }
        public object IndeterminateValue { get; set; }

        /// <summary>
        /// TrueValue is checked first, so if two configured values are equal the earlier one wins.
        /// Unset values are null, so a null input matches the first unset one. A value matching
        /// none is returned unchanged rather than as a bool.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (Equals(value, this.TrueValue))
            {
                return true;
            }
            else if (Equals(value, this.FalseValue))
            {
                return false;
            }
            else if (Equals(value, this.IndeterminateValue))
            {
                return null;
            }
            else
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-bool input, including null, yields IndeterminateValue.
            if (!(value is bool nullableValue))
            {
                return this.IndeterminateValue;
            }
            else
            {
                return nullableValue ? this.TrueValue : this.FalseValue;
            }
        }
    }
}
