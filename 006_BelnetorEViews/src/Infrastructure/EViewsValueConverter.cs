/*
 * Turns an untyped values object into an ObservationValueCollection. Double, float, decimal and
 * string arrays are converted directly, element by element. Any other enumerable goes through the
 * injected IConverter. A non-enumerable object yields null. Entries that cannot be converted
 * become NaN, so the output always has as many observations as the input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Utilities;

namespace Belnetor.EViews.Infrastructure
{
    public sealed class EViewsValueConverter : IEViewsValueConverter
    {
        private readonly ILogger m_logger;
        private readonly IConverter m_converter;

        public EViewsValueConverter(ILogger logger, IConverter converter)
        {
            m_logger = logger;
            m_converter = converter;
        }

        ObservationValueCollection IEViewsValueConverter.Convert(object values)
        {
            ArgumentNullExceptionEx.ThrowIfNull(values, nameof(values));

            if (m_logger.IsDebugEnabled)
            {
                m_logger.LogDebug($"Attempting to convert value of type {values.GetType()}");
            }

            // The typed array checks must stay ahead of the IEnumerable check, because arrays also
            // implement IEnumerable and would otherwise take the slower generic path.
            if (values is double[] doubles)
                return Convert(doubles);
            if (values is float[] floats)
                return Convert(floats);
            if (values is decimal[] decimals)
                return Convert(decimals);
            if (values is string[] strings)
                return Convert(strings);

            //Object array / multiformat
            if (values is IEnumerable enumerator)
                return this.Convert(enumerator);

            return null;
        }

        private ObservationValueCollection Convert(IEnumerable values)
        {
            List<ObservationValue> converted = new List<ObservationValue>();

            foreach (object value in values)
            {
                double val = Double.NaN;
                // Each element is converted to Double by the injected converter. A failed
                // conversion leaves NaN rather than dropping the element, which keeps positions
                // aligned with the calendar.
                if (m_converter.TryChangeType(TypeCode.Double, value, out var result))
                {
                    val = (double) result;
                }

                converted.Add(new ObservationValue(val));
            }

            return new ObservationValueCollection(converted.ToArray());
        }

        private static ObservationValueCollection Convert(string[] values)
        {
            ObservationValue[] converted = new ObservationValue[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // Strings are parsed with NumberStyles.Any and the current culture, so the same
                // text can parse differently under different cultures. Unparsable text becomes
                // NaN.
                if (!Double.TryParse(values[i], NumberStyles.Any, CultureInfo.CurrentCulture, out double n))
                {
                    n = Double.NaN;
                }
                converted[i] = new ObservationValue(n); 
            }

            return new ObservationValueCollection(converted);
        }

        private static ObservationValueCollection Convert(decimal[] values)
        {
            ObservationValue[] converted = new ObservationValue[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                converted[i] = new ObservationValue(Decimal.ToDouble(values[i]));
            }

            return new ObservationValueCollection(converted);
        }

        private static ObservationValueCollection Convert(float[] values)
        {
            ObservationValue[] converted = new ObservationValue[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // Each float is widened to double.
                converted[i] = new ObservationValue(values[i]);
            }

            return new ObservationValueCollection(converted);
        }

        private static ObservationValueCollection Convert(double[] values)
        {
            ObservationValue[] converted = new ObservationValue[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                converted[i] = new ObservationValue(values[i]);
            }

            return new ObservationValueCollection(converted);
        }
    }
}
