using ZallaRen.Numerical;
using ZallaRen.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Represents a contiguous block of observation values. The block has a start index into calendar and
    /// that defines how long the block is.
    /// </summary>
    public sealed class ObservationValueCollection
        : IReadOnlyCollection<ObservationValue>
        , IObservationValueVector
        , IObservationValueResultVector
    {
        private const int MaxObservations = 479996;
        private static readonly ObservationValue[] EmptyValues = Array.Empty<ObservationValue>();
        private readonly ObservationValue[] m_values;
        private readonly int m_offset;

        /// <summary>
        /// Wraps the array without copying, so later writes to it show through; the upper limit is
        /// MaxObservations and an empty array is accepted.
        /// </summary>
        public ObservationValueCollection(ObservationValue[] values, int startIndex)
        {
            ArgumentNullExceptionEx.ThrowIfNull(values, nameof(values));
            if (values.Length > MaxObservations)
            {
                throw new ArgumentOutOfRangeException(nameof(values), values.Length, "The number of observations must be > 0 and < 120000");
            }
            this.m_values = values;
            this.StartIndex = startIndex;
            this.Count = values.Length;
        }

        /// <summary>
        /// Only the first count elements of values are visible; a negative count is not rejected
        /// here.
        /// </summary>
        public ObservationValueCollection(ObservationValue[] values, int startIndex, int count)
        {
            ArgumentNullExceptionEx.ThrowIfNull(values, nameof(values));
            if (count > values.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(count), count, "The number of observations must not be longer than the array");
            }
            if (count > MaxObservations)
            {
                throw new ArgumentOutOfRangeException(nameof(values), values.Length, "The number of observations must be > 0 and < 120000");
            }
            this.m_values = values;
            this.StartIndex = startIndex;
            this.Count = count;
        }

        /// <summary>
        /// The sequence is materialized once, and every value gets the same Forecast or None
        /// property.
        /// </summary>
        public ObservationValueCollection(IEnumerable<double> vector, int startIndex, bool forecast = false)
        {
            this.m_values = vector.ToObservationValues(forecast ? ObservationProperties.Forecast : ObservationProperties.None).ToArray();
            this.Count = this.m_values.Length;
            this.StartIndex = startIndex;
        }

        /// <summary>
        /// Shares the backing array and offset with the source and only moves the calendar
        /// position; the same slot is seen at a shifted index.
        /// </summary>
        public ObservationValueCollection(ObservationValueCollection valuesCollection, int newStartIndex)
        {
            ArgumentNullExceptionEx.ThrowIfNull(valuesCollection, nameof(valuesCollection));
            this.m_values = valuesCollection.m_values;
            this.StartIndex = newStartIndex;
            this.Count = valuesCollection.Count;
            this.m_offset = valuesCollection.m_offset;
        }

        /// <summary>
        /// Offsets stack: the new offset is relative to the source's offset, so slices of slices
        /// still point into the one shared array. Offset may be negative or reach past the array;
        /// the indexer and enumerator then yield Missing.
        /// </summary>
        private ObservationValueCollection(ObservationValueCollection valuesCollection, int newStartIndex, int offset, int count)
        {
            ArgumentNullExceptionEx.ThrowIfNull(valuesCollection, nameof(valuesCollection));
            ArgumentOutOfRangeExceptionEx.ThrowIfNegative(count, nameof(count));
            this.m_values = valuesCollection.m_values;
            this.StartIndex = newStartIndex;
            this.Count = count;
            this.m_offset = offset + valuesCollection.m_offset;
        }

        public int Count
        {
            get;
        }

        public int StartIndex
        {
            get;
        }

        public ObservationValue this[int index]
        {
            get
            {
                // Indices outside the calendar window read as Missing instead of throwing, so
                // callers may index beyond the block freely.
                if (index < this.StartIndex || index >= this.StartIndex + this.Count)
                {
                    return ObservationValue.Missing;
                }

                // Even inside the window the slot may fall outside the array after slicing; for
                // example StartIndex 10, offset -2: index 10 maps to slot -2 and is Missing.
                int i = index - this.StartIndex + this.m_offset;
                if (i < 0)
                {
                    return ObservationValue.Missing;
                }

                if (i >= this.m_values.Length)
                {
                    return ObservationValue.Missing;
                }

                return this.m_values[i];
            }
        }

        public IEnumerator<ObservationValue> GetEnumerator()
        {
            // Yields exactly Count items, padding with Missing where the offset leaves the array,
            // in the same order as the indexer from StartIndex.
            for (int i = 0; i < this.Count; i++)
            {
                int index = i + this.m_offset;
                if (index < 0 || index >= this.m_values.Length)
                {
                    yield return ObservationValue.Missing;
                    continue;
                }

                yield return this.m_values[index];
            }
        }

        /// <summary>
        /// The destination must hold Count slots from arrayIndex. Slots before and after the
        /// backing array are filled with Missing and the overlapping part is block-copied.
        /// </summary>
        public void CopyTo(ObservationValue[] array, int arrayIndex)
        {
            // Leading Missing slots occur when the offset is negative, capped at Count; for
            // example offset -3, Count 2 gives 2.
            var missingBeginning = Math.Min(Math.Max(0, -this.m_offset), this.Count);

            for (int i = 0; i < missingBeginning; i++)
            {
                array[arrayIndex + i] = ObservationValue.Missing;
            }

            var endIndex = this.Count + this.m_offset;
            var validEndIndex = Math.Min(endIndex, this.m_values.Length);
            var validBeginIndex = Math.Max(this.m_offset, 0);

            // Trailing Missing slots cover positions past the end of the array; the start is
            // clamped to the offset so a fully out-of-range slice is still written.
            for (int i = Math.Max(this.m_values.Length, this.m_offset); i < endIndex; i++)
            {
                array[arrayIndex + i - this.m_offset] = ObservationValue.Missing;
            }

            var validCount = validEndIndex - validBeginIndex;
            if (validCount > 0)
            {
                Array.Copy(this.m_values, validBeginIndex, array, arrayIndex + missingBeginning, validCount);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Converts the numeric values of the current Vector object to their equivalent strings of floating point format.
        /// </summary>
        /// <param name="scale">Observation values will be multiplied with the scale during ToString</param>
        public string ToString(double scale)
        {
            return this.InternalToString("G17", CultureInfo.InvariantCulture, scale);
        }

        /// <summary>
        /// Converts the numeric values of the current Vector object to their equivalent strings.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            return this.InternalToString(format, formatProvider, 1.0);
        }

        private string InternalToString(string format, IFormatProvider formatProvider, double scale)
        {
            var sb = new StringBuilder();
            // Each value is one field: an optional 'f', the formatted number unless missing, then
            // ';'. A missing value becomes an empty field, so Count fields are always written.
            var observationFormat = "{0:" + format + "}";
            for (int i = 0; i < this.Count; i++)
            {
                var observation = this[this.StartIndex + i];
                if (observation.IsForecast)
                {
                    sb.Append('f');
                }

                if (!observation.IsMissing)
                {
                    sb.AppendFormat(formatProvider, observationFormat, observation.Value * scale);
                }

                sb.Append(';');
            }

            return sb.ToString();
        }

        /// <summary>
        /// Converts the numeric values of the current Vector object to their equivalent strings with calendar.
        /// </summary>
        /// <returns>
        /// Semicolon separated doubles represented as strings
        /// </returns>
        /// <param name="calendar">Extrapolation calendar used for this valuecollection, it must be the corresponding calendar for this observationvaluecollection</param>
        public string ToString(SeriesCalendar calendar)
        {
            // The capacity is only a size hint; the text length is not bounded by it.
            var sb = new StringBuilder(calendar.Count * 2);
            void AppendValue(ObservationValue value)
            {
                if (value.IsForecast)
                {
                    sb.Append('f');
                }

                if (!value.IsMissing)
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0:G17}", value.Value);
                }

                sb.Append(';');
            }

            // Instant calendar doesn't skip days idea
            if (calendar.Frequency == PeriodicFrequency.None)
            {
                // Without skipped dates, calendar indices map one to one onto collection indices.
                var calendarEndIndex = calendar.StartIndex + calendar.Count;
                for (int index = calendar.StartIndex; index < calendarEndIndex; index++)
                {
                    AppendValue(this[index]);
                }

                return sb.ToString();
            }

            // time calculation with general frequency with skipped dates might be slow, but we have to iterate each date, because there might be skipped dates in calendar.
            var zeroCalendar = new SeriesCalendar(calendar.Frequency, calendar.DayMask, calendar.StartDate);
            // This is the last date covered by the calendar, used as the loop's inclusive end.
            var dateTime = calendar.GetTimeFromIndex(calendar.StartIndex + calendar.Count - 1);
            var timeToExtrapolate = calendar.StartDate;
            var zeroIndex = 0;
            var skippedSinceLastValueExported = 0;

            while (timeToExtrapolate <= dateTime)
            {
                if (calendar.IsTimeSkipped(timeToExtrapolate))
                {
                    // We have to add as many s characters as there were skipped dates since last value
                    // Otherwise the stringified values corresponding index on the target has changed from what they are inside ObservationValueCollection.
                    sb.Append('s').Append(';');
                    skippedSinceLastValueExported++;
                }
                else
                {
                    // calendar index includes non extrapolated dates, we don't have these
                    var index = zeroIndex + calendar.StartIndex - skippedSinceLastValueExported;
                    AppendValue(this[index]);
                }

                timeToExtrapolate = zeroCalendar.GetTimeFromIndex(++zeroIndex);
            }

            // see if we need s characters in the end, because we didn't add value after all skipped dates
            while (calendar.IsTimeSkipped(timeToExtrapolate))
            {
                sb.Append('s').Append(';');
                timeToExtrapolate = zeroCalendar.GetTimeFromIndex(++zeroIndex);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Creates a new instance filled with the same value.
        /// </summary>
        /// <param name="value">Value of every element</param>
        /// <param name="startIndex">Begin index of the vector</param>
        /// <param name="count">Number of elements in the vector</param>
        public static ObservationValueCollection WithValue(ObservationValue value, int startIndex, int count)
        {
            // Unlike the array constructors, a negative count is rejected here.
            if (count < 0 || count > MaxObservations)
            {
                throw new ArgumentOutOfRangeException(nameof(count), count, "The number of observations must be > 0 and < 120000");
            }

            return new ObservationValueCollection(ArrayEx.Repeat(value, count), startIndex);
        }

        /// <summary>
        /// Creates a new instance with same <see cref="ObservationValueCollection"/> and new boundaries.
        /// </summary>
        /// <param name="startIndex">Begin index of the vector</param>
        /// <param name="count">Number of elements in the vector</param>
        public ObservationValueCollection SubRange(int startIndex, int count)
        {
            // The offset is the distance from this StartIndex, so the window keeps its calendar
            // alignment; for example StartIndex 5, SubRange(8, 3) reads this[8..10].
            return new ObservationValueCollection(this, startIndex, startIndex - this.StartIndex, count);
        }

        /// <summary>
        /// Creates a new instance with same <see cref="ObservationValueCollection"/> with new boundaries and <see cref="StartIndex"/>
        /// </summary>
        /// <param name="startIndex">Begin index of the vector</param>
        /// <param name="count">Number of elements in the vector</param>
        /// <param name="newStartIndex">New <see cref="StartIndex"/> given as a parameter</param>
        public ObservationValueCollection Slice(int startIndex, int count, int newStartIndex)
        {
            // startIndex is an array offset relative to this block rather than a calendar index;
            // the slice is then placed at newStartIndex.
            return new ObservationValueCollection(this, newStartIndex, startIndex, count);
        }

        /// <summary>
        /// Creates a new instance with same <see cref="ObservationValueCollection"/> but without missing elements at both ends.
        /// </summary>
        public ObservationValueCollection Trim()
        {
            var beginIndex = this.StartIndex;
            var endIndex = this.StartIndex + this.Count;
            while (beginIndex < endIndex && this[beginIndex].IsMissing)
            {
                beginIndex++;
            }

            while (beginIndex < endIndex && this[endIndex - 1].IsMissing)
            {
                endIndex--;
            }

            var count = endIndex - beginIndex;
            // An unchanged length means nothing was missing at either end, so the same instance is
            // returned.
            if (count == this.Count)
            {
                // nothing to trim happened
                return this;
            }

            if (count <= 0)
            {
                // zero valid data left
                return new ObservationValueCollection(EmptyValues, this.StartIndex + this.Count - 1);
            }
            else
            {
                // Shares storage; the offset keeps trimmed values at their original calendar
                // indices.
                return new ObservationValueCollection(this, beginIndex, beginIndex - this.StartIndex, count);
            }
        }

        /// <summary>
        /// Concatenate value collections. The StartIndex from the current instance shall be used. Arrays will be concatenated.
        /// </summary>
        /// <param name="valueCollection">Array which will be concatenated to the current instance</param>
        public ObservationValueCollection Append(ObservationValueCollection valueCollection)
        {
            // Values are copied through the indexer, so out-of-range slots in sliced inputs become
            // Missing. The argument's StartIndex is ignored: its values follow straight after this
            // block's.
            var confinedArray = new ObservationValue[this.Count + valueCollection.Count];
            Copy(confinedArray, 0, this);
            Copy(confinedArray, this.Count, valueCollection);
            return new ObservationValueCollection(confinedArray, this.StartIndex);
        }

        /// <summary>
        /// Concatenate value collections. The StartIndex from the current instance shall be ignored, but the Length remains. Arrays will be concatenated.
        /// </summary>
        /// <param name="valueCollection">Array which will be concatenated to the current instance</param>
        public ObservationValueCollection Prepend(ObservationValueCollection valueCollection)
        {
            var confinedArray = new ObservationValue[this.Count + valueCollection.Count];
            Copy(confinedArray, 0, valueCollection);
            Copy(confinedArray, valueCollection.Count, this);
            // The prepended block ends right before this StartIndex; for example StartIndex 10
            // with 3 values prepended starts at 7.
            return new ObservationValueCollection(confinedArray, this.StartIndex - valueCollection.Count);
        }

        private static void Copy(ObservationValue[] destination, int destinationStartIndex, IObservationValueResultVector source)
        {
            for (int i = 0; i < source.Count; i++)
            {
                destination[destinationStartIndex + i] = source[source.StartIndex + i];
            }
        }

        /// <summary>
        /// Copies the elements of the <see cref="ObservationValueCollection" /> to a new <see cref="Vector" /> object.
        /// </summary>
        /// <param name="startIndex">Index of the first element to copy, as used by the indexer</param>
        /// <param name="count">Defines that many adjacent elements after start index</param>
        public Vector AsVector(int startIndex, int count)
        {
            var returnValue = new Vector(count);
            for (int i = 0; i < count; i++)
            {
                // Indices outside the window return the value of Missing and are not skipped.
                returnValue[i] = this[i + startIndex].Value;
            }

            return returnValue;
        }

        /// <summary>
        /// Creates a copy of array, which has the observation values
        /// </summary>
        public ObservationValue[] AsArray() => this.ToArray();

        /// <summary>
        /// Creates a new instance of observation vector and identifies the missing dates
        /// </summary>
        /// <param name="observationValue">string containing the observation values plus forecast and skip symbols</param>
        /// <param name="startIndex">First observation index in observations sequence is the start index. For full series use startIndex 0</param>
        /// <param name="scale">Observation values are multiplied with the scale during parse.</param>
        public static (ObservationValueCollection ObservationValueCollection, List<int> SkippedDates) Parse(
            string observationValue,
            int startIndex,
            double scale)
        {
            ArgumentNullExceptionEx.ThrowIfNull(observationValue, nameof(observationValue));

            // Every field, including the last, must end in ';'; an empty string gives an empty
            // collection.
            if (observationValue.Length > 0 && observationValue[observationValue.Length - 1] != ';')
            {
                throw new FormatException("The list of observations must be terminated by ;");
            }

            // The first pass only counts fields so both buffers are sized exactly. Only fields
            // starting with 's' are left out of the value array.
            ReadOnlySpan<char> stringSpan = observationValue.AsSpan();
            var numberOfSkippedDates = 0;
            var numberOfObservationValues = 0;
            int semicolonIndex;
            while ((semicolonIndex = stringSpan.IndexOf(';')) != -1)
            {
                if (stringSpan[0] == 's')
                {
                    numberOfSkippedDates++;
                }
                else
                {
                    numberOfObservationValues++;
                }

                stringSpan = stringSpan.Slice(semicolonIndex + 1);
            }

            stringSpan = observationValue.AsSpan();
            var returnValues = new ObservationValue[numberOfObservationValues];
            var skippedDates = new List<int>(numberOfSkippedDates);
            var returnValuesIndex = 0;
            var dateIndex = 0;

            while ((semicolonIndex = stringSpan.IndexOf(';')) != -1)
            {
                // we may have ;; or ;f;
                if (semicolonIndex == 0)
                {
                    stringSpan = stringSpan.Slice(1);
                    returnValues[returnValuesIndex++] = ObservationValue.Missing;
                    dateIndex++;
                    continue;
                }

                ReadOnlySpan<char> stringpartAsSpan = stringSpan.Slice(0, semicolonIndex);
                stringSpan = stringSpan.Slice(semicolonIndex + 1);

                ObservationProperties properties = ObservationProperties.None;

                char c = stringpartAsSpan[0];
                // 'f' marks a forecast number; 's' records a skipped date with no value slot; any
                // other leading letter makes the field Missing. Letters are case sensitive.
                if (char.IsLetter(c))
                {
                    switch (c)
                    {
                        case 'f':
                            properties = ObservationProperties.Forecast;
                            stringpartAsSpan = stringpartAsSpan.Slice(1);
                            break;

                        case 's':
                            // date is skipped
                            skippedDates.Add(dateIndex + startIndex);
                            dateIndex++;
                            continue;

                        default:
                            // date is missing
                            returnValues[returnValuesIndex++] = ObservationValue.Missing;
                            dateIndex++;
                            continue;
                    }
                }

                // A bare 'f' gives a forecast NaN, which is different from
                // ObservationValue.Missing.
                if (stringpartAsSpan.Length == 0)
                {
                    returnValues[returnValuesIndex] = new ObservationValue(double.NaN, properties);
                }
                else
                {
                    // Unparseable numbers become Missing without an error; the scale applies only
                    // to parsed numbers, so 2 with scale 100 stores 200.
                    returnValues[returnValuesIndex] =
                        double.TryParse(stringpartAsSpan.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var doubleResult) ? new ObservationValue(doubleResult * scale, properties) : ObservationValue.Missing;
                }

                returnValuesIndex++;
                dateIndex++;
            }

            return (new ObservationValueCollection(returnValues, startIndex), skippedDates);
        }

        /// <summary>
        /// Gets difference of elements
        /// </summary>
        public ObservationValueCollection Difference()
        {
            if (this.Count == 0)
            {
                return this;
            }

            // One element has no pair to subtract, so the result is empty.
            if (this.Count == 1)
            {
                // edge case, when difference is called with vector containing only one element
                return new ObservationValueCollection(Array.Empty<ObservationValue>(), this.StartIndex);
            }

            ObservationValue[] diffs = new ObservationValue[this.Count - 1];
            for (int i = 0; i < diffs.Length; i++)
            {
                diffs[i] = this[this.StartIndex + i + 1] - this[this.StartIndex + i];
            }

            // Each difference is placed at the later of its two indices, so the result starts one
            // index later. For example values 1, 4, 9 at index 0 give 3, 5 at index 1.
            return new ObservationValueCollection(diffs, this.StartIndex + 1);
        }

        /// <summary>
        /// Integrate one d time starting from constant.
        /// </summary>
        /// <param name="constant">NaN is converted to 0.0</param>
        public ObservationValueCollection Integrate(
            double constant)
        {
            // we don't care to check that we are an integral of diff'ed series. We do not track it. It would bloat the ObservationValueCollection.
            double lastValue = double.IsNaN(constant) ? 0.0 : constant;
            // Kahan summation limits rounding drift over long series. A Missing input yields NaN
            // at that index but does not reset the running sum.
            ObservationValue[] integrals = new ObservationValue[this.Count];
            bool isForecast = false;
            SumKahan sum = new SumKahan(lastValue);

            for (int i = 0; i < this.Count; i++)
            {
                ObservationValue subtrahend = this[this.StartIndex + i];
                double integrated;

                if (subtrahend.IsMissing)
                {
                    integrated = double.NaN;
                }
                else
                {
                    sum.Add(subtrahend.Value);
                    integrated = sum.Sum;
                }

                // Forecast is sticky: once one input is a forecast, every later integral is marked
                // as a forecast.
                if (subtrahend.IsForecast)
                {
                    isForecast = true;
                }

                integrals[i] = new ObservationValue(integrated, isForecast ? ObservationProperties.Forecast : ObservationProperties.None);
            }

            return new ObservationValueCollection(integrals, this.StartIndex);
        }
    }
}
