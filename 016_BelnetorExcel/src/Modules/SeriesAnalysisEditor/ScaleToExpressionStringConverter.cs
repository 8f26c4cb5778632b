/*
 * Turns an integer power-of-ten scale into display text and parses that text back into the scale,
 * so that a binding can show and edit the scale as a string.
 */
namespace Belnetor.Excel.Modules.SeriesAnalysisEditor
{
	using System;
	using System.Windows.Data;
	using System.Globalization;

	[ValueConversion(typeof(int), typeof(string))]
	public sealed class ScaleToExpressionStringConverter : IValueConverter
	{
        /// <summary>
        /// Values that are not an int, including null, pass through unchanged.
        /// </summary>
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is int)
			{
				var scale = (int)value;

                return GetExpressionFromScale(scale);
            }

			return value;
		}

		/// <summary>
		/// Zero gives "None". Scale 3 gives "*1000 (1e3)", and scale -2 gives "/100 (1e2)": the
		/// number shown is 10 raised to the absolute scale.
		/// </summary>
		internal  static string GetExpressionFromScale(int scale)
		{
            if (scale == 0)
            {
                return "None";
            }
            else if (scale > 0)
            {
                return string.Format(CultureInfo.CurrentCulture, "*{0} (1e{1})", Math.Pow(10, scale), scale);
            }
            return string.Format(CultureInfo.CurrentCulture, "/{0} (1e{1})", Math.Pow(10, -(long)scale), -scale);
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var stringValue = value as string;

			if (!string.IsNullOrEmpty(stringValue))
			{
				// This is a ugly way to do this, but it should work for scale between -1e-128 to 1e127
				if (stringValue.Equals("None", StringComparison.Ordinal))
				{
					return 0;
				}

                // A leading '/' means the text came from a negative scale, so the logarithm below
                // is negated.
                var isDivideBy = stringValue[0] == '/';

				// Takes the digits between the leading sign and the first space. For "/100 (1e2)"
				// that is "100", whose base-10 log of 2 becomes -2 on the next line.
				var scale = long.Parse(stringValue.Substring(1, stringValue.IndexOf(' ') - 1), culture);

                var stepInScale = Convert.ToInt32(isDivideBy ? (Math.Log10(scale) * -1) : Math.Log10(scale));

				return stepInScale;
			}

			return value;
		}
	}
}
