using ZallaRen.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Some helpers to work with ObservationValueCollections
    /// </summary>
    public static class ObservationValueCollectionExtensions
    {
        /// <summary>
        /// Create observation values from enumerable of doubles
        /// </summary>
        /// <param name="values">Values to convert</param>
        /// <param name="properties">Properties to apply to the observation values</param>
        public static IEnumerable<ObservationValue> ToObservationValues(this IEnumerable<double> values, ObservationProperties properties = ObservationProperties.None)
        {
            // The projection is lazy; values are only created when enumerated, and every one gets
            // the same properties.
            return values.Select(v => new ObservationValue(v, properties));
        }

        /// <summary>
        /// Create observation value collection from enumerable of doubles
        /// </summary>
        /// <param name="values">Values to convert</param>
        /// <param name="startIndex">Start index of the observation value collection</param>
        /// <param name="properties">Properties to apply to the observation values</param>
        public static ObservationValueCollection ToObservationValueCollection(this IEnumerable<double> values, int startIndex = 0, ObservationProperties properties = ObservationProperties.None)
        {
            return new ObservationValueCollection(values.ToObservationValues(properties).ToArray(), startIndex);
        }

        /// <summary>
        /// Create observation values from enumerable of integers
        /// </summary>
        /// <param name="values">Values to convert</param>
        /// <param name="properties">Properties to apply to the observation values</param>
        public static IEnumerable<ObservationValue> ToObservationValues(this IEnumerable<int> values, ObservationProperties properties = ObservationProperties.None)
        {
            return values.Select(v => new ObservationValue((double)v, properties));
        }

        /// <summary>
        /// Create observation value collection from enumerable of integers
        /// </summary>
        /// <param name="values">Values to convert</param>
        /// <param name="startIndex">Start index of the observation value collection</param>
        /// <param name="properties">Properties to apply to the observation values</param>
        public static ObservationValueCollection ToObservationValueCollection(this IEnumerable<int> values, int startIndex = 0, ObservationProperties properties = ObservationProperties.None)
        {
            return new ObservationValueCollection(values.ToObservationValues(properties).ToArray(), startIndex);
        }

        /// <summary>
        /// Create an <see cref="ObservationValueCollection"/> filled with a single repeated value.
        /// </summary>
        public static ObservationValueCollection CreateWithSingleValue(ObservationValue value, int count, int startIndex = 0)
        {
            // Unlike WithValue, this relies on the constructor limit; a negative count fails
            // inside Enumerable.Repeat.
            return new ObservationValueCollection(Enumerable.Repeat(value, count).ToArray(), startIndex);
        }

        /// <summary>
        /// Counts the average of values
        /// </summary>
        public static ObservationValue Average(this ObservationValueCollection @this)
        {
            var (sum, count) = @this.SumAndCount();

            // With no non-missing values the average is Missing instead of a 0/0 NaN.
            if (count <= 0)
            {
                return ObservationValue.Missing;
            }

            // Division goes through the ObservationValue operator, so the sum's combined
            // properties such as Forecast carry over.
            return sum / new ObservationValue((double)count);
        }

        /// <summary>
        /// Missing values are left out of both sum and count. The properties of all counted values
        /// are OR-combined, so one forecast marks the whole sum.
        /// </summary>
        public static (ObservationValue Sum, int Count) SumAndCount(this ObservationValueCollection @this)
        {
            var sum = new SumKahan();
            var properties = ObservationProperties.None;
            var count = 0;

            foreach (var value in @this.Where(value => !value.IsMissing))
            {
                sum.Add(value.Value);
                properties |= value.Properties;
                count++;
            }

            return (new ObservationValue(sum.Sum, properties), count);
        }
    }
}
