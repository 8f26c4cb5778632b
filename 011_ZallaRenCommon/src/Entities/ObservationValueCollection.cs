/*
 * Stores a time series as a view over an ObservationValue array. StartIndex is the series index of
 * the first position, Count the number of positions, and m_offset the array slot of the first
 * position. The indexer, enumerator and CopyTo map positions through the offset and return Missing
 * wherever a position falls outside Count or outside the array, so a view can extend past the
 * data. SubRange, Slice, Trim and the re-basing constructor share the same array with new offsets
 * instead of copying it, while Append, Prepend, Difference and Integrate build new arrays.
 * ToString(SeriesCalendar) and Parse convert to and from ';'-separated text in which 'f' marks a
 * forecast, 's' a skipped calendar time and an empty field a missing value.
 */
namespace ZallaRen.Common.Entities;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using ZallaRen.Common.Numerics;
using ZallaRen.Common.Utilities;

/// <summary>
/// Represent a time series as observation values with a start index.
/// </summary>
public sealed class ObservationValueCollection : IReadOnlyCollection<ObservationValue>, IObservationValueResultVector, IObservationValueVector
{
    /// <summary>
    /// Backing array for fully trimmed collections, so Trim allocates no new array in that case.
    /// </summary>
    private static readonly ObservationValue[] EmptyValues = Array.Empty<ObservationValue>();

    /// <summary>
    /// The array is stored by reference, not copied, and is shared with the views made from this
    /// collection.
    /// </summary>
    private readonly ObservationValue[] m_values;

    /// <summary>
    /// Array slot of the view's first position. Slice can set it negative or past the array end,
    /// and those positions then read as Missing.
    /// </summary>
    private readonly int m_offset;

    /// <summary>
    /// Starts with offset 0, so StartIndex maps to values[0]. The caller's array is stored as is,
    /// so later writes to it show through.
    /// </summary>
    public ObservationValueCollection(ObservationValue[] values, int startIndex)
    {
        ArgumentNullExceptionEx.ThrowIfNull(values, nameof(values));
        // Rejects arrays longer than MaxNumberOfObservations. An empty array is accepted.
        if (values.Length > SeriesCalendar.MaxNumberOfObservations)
        {
            throw new ArgumentOutOfRangeException(nameof(values), values.Length, "The number of observations must be > 0 and < 120000");
        }

        this.m_values = values;
        this.StartIndex = startIndex;
        this.Count = values.Length;
    }

    /// <summary>
    /// The values from index 0, as an ordinal series (a histogram's counts) has them.
    /// </summary>
    public ObservationValueCollection(ObservationValue[] values)
        : this(values, 0)
    {
    }

    /// <summary>
    /// Views only the first count elements; the rest of the array cannot be reached through this
    /// collection.
    /// </summary>
    public ObservationValueCollection(ObservationValue[] values, int startIndex, int count)
    {
        ArgumentNullExceptionEx.ThrowIfNull(values, nameof(values));
        if (count > values.Length)
        {
            throw new ArgumentOutOfRangeException(nameof(count), count, "The number of observations must not be longer than the array");
        }

        if (count > SeriesCalendar.MaxNumberOfObservations)
        {
            throw new ArgumentOutOfRangeException(nameof(values), values.Length, "The number of observations must be > 0 and < 120000");
        }

        this.m_values = values;
        this.StartIndex = startIndex;
        this.Count = count;
    }

    /// <summary>
    /// Copies the sequence into a new array and flags every element as a forecast when forecast is
    /// true. Infinities become missing through ObservationValue's constructor.
    /// </summary>
    public ObservationValueCollection(IEnumerable<double> vector, int startIndex, bool forecast = false)
    {
        this.m_values = vector.ToObservationValues(forecast ? ObservationProperties.Forecast : ObservationProperties.None).ToArray();
        this.Count = this.m_values.Length;
        this.StartIndex = startIndex;
    }

    /// <summary>
    /// Re-bases the view without copying: the array, offset and count stay the same, but the old
    /// first value is now read at newStartIndex. If StartIndex 10 is re-based to 0, this[0] returns
    /// what this[10] returned before.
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
    /// offset is relative to the source view and is added to that view's offset, so views of views
    /// keep pointing at the right array slots.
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

    /// <summary>
    /// Number of positions in the view. It can exceed the array elements actually covered when the
    /// offset points outside the array.
    /// </summary>
    public int Count
    {
        get;
    }

    /// <summary>
    /// Series index of the view's first position. Indexes below it, or at StartIndex + Count and
    /// beyond, read as Missing.
    /// </summary>
    public int StartIndex
    {
        get;
    }

    public ObservationValue this[int index]
    {
        get
        {
            // Casting to uint folds two range checks into one, because an index below StartIndex
            // wraps to a large unsigned number. With StartIndex 5 and Count 3, index 4 gives
            // uint.MaxValue and index 8 gives 3, and both fail the test.
            uint di = (uint)(index - this.StartIndex);
            if (di >= (uint)this.Count)
            {
                return ObservationValue.Missing;
            }

            var i = (int)di + this.m_offset;
            // The position is inside the view but may still lie outside the array when the offset
            // is negative or runs past the end.
            if ((uint)i >= (uint)this.m_values.Length)
            {
                return ObservationValue.Missing;
            }

            return this.m_values[i];
        }
    }

    public IEnumerator<ObservationValue> GetEnumerator()
    {
        // Yields exactly Count items and fills slots outside the array with Missing, so the
        // enumerator and the indexer agree position for position.
        for (int i = 0; i < this.Count; i++)
        {
            int p = i + this.m_offset;
            if (p < 0 || p >= this.m_values.Length)
            {
                yield return ObservationValue.Missing;
            }
            else
            {
                yield return this.m_values[p];
            }
        }
    }

    public void CopyTo(ObservationValue[] array, int arrayIndex)
    {
        // Writes the view in three steps: Missing for positions before the array start, Missing
        // for positions past its end, then one Array.Copy of the overlap. With offset -2, Count 5
        // and a 2-element array, the result is Missing, Missing, v0, v1, Missing. The destination
        // must have room for Count elements from arrayIndex.
        int missingLeft = Math.Min(Math.Max(0, -this.m_offset), this.Count);
        for (int i = 0; i < missingLeft; i++)
        {
            array[arrayIndex + i] = ObservationValue.Missing;
        }

        int end = this.Count + this.m_offset;
        int rightEnd = Math.Min(end, this.m_values.Length);
        int leftIndex = Math.Max(this.m_offset, 0);
        // Starts at the first slot past the array, or at the offset if that lies further right,
        // and maps each slot back to its destination position.
        for (int i = (int)Math.Max(this.m_values.LongLength, this.m_offset); i < end; i++)
        {
            array[arrayIndex + i - this.m_offset] = ObservationValue.Missing;
        }

        int rightEnd2 = rightEnd - leftIndex;
        // Skips the copy when the view and the array do not overlap at all.
        if (rightEnd2 > 0)
        {
            Array.Copy(this.m_values, leftIndex, array, arrayIndex + missingLeft, rightEnd2);
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.GetEnumerator();

    /// <summary>
    /// Scaled text uses G17 and the invariant culture, so every digit of each double is kept and
    /// the output does not depend on the current culture.
    /// </summary>
    public string ToString(double scale) => this.InternalToString("G17", CultureInfo.InvariantCulture, scale);

    public string ToString(string? format, IFormatProvider? formatProvider) => this.InternalToString(format, formatProvider, 1.0);

    private string InternalToString(string? format, IFormatProvider? formatProvider, double scale)
    {
        var sb = new StringBuilder();
        // The caller's format becomes the format part of a composite format item.
        string formatString = "{0:" + format + "}";
        for (int i = 0; i < this.Count; i++)
        {
            // Reads through the indexer, so positions outside the array are written as missing.
            ObservationValue value = this[this.StartIndex + i];
            if (value.IsForecast)
            {
                sb.Append('f');
            }

            if (!value.IsMissing)
            {
                // The scale multiplies only the written number. A missing value writes nothing and
                // appears as an empty field, as in "1;;f2;", and a missing forecast writes just
                // "f;".
                sb.AppendFormat(formatProvider, formatString, value.Value * scale);
            }

            sb.Append(';');
        }

        return sb.ToString();
    }

    public string ToString(SeriesCalendar calendar)
    {
        var sb = new StringBuilder(calendar.Count * 2); // Approximate start capacity is two character per observation.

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

        // Ordinal calendars have no times to skip, so the calendar's index range is written
        // directly.
        if (calendar.Frequency == SeriesCalendarFrequency.Ordinal)
        {
            int last = calendar.StartIndex + calendar.Count;
            for (int i = calendar.StartIndex; i < last; i++)
            {
                AppendValue(this[i]);
            }
        }
        else
        {
            // A second calendar with the same frequency and day mask, starting at StartDate, turns
            // a running step count into times; the original calendar decides which of those times
            // are skipped.
            var cal = new SeriesCalendar(calendar.Frequency, calendar.DayMask, calendar.StartDate, 0, 0);
            // Time of the last observation; the walk stops after it.
            DateTime et = calendar.GetTimeFromIndex(calendar.StartIndex + (calendar.Count - 1));
            DateTime time = calendar.StartDate;
            int ind = 0;
            int skipped = 0;
            while (time <= et)
            {
                if (calendar.IsTimeSkipped(time))
                {
                    sb.Append('s').Append(';');
                    skipped++;
                }
                else
                {
                    // Skipped times take no value, so the value index lags the step count by the
                    // number of skips. If the second of three times is skipped, the output is the
                    // value at StartIndex, then 's', then the value at StartIndex + 1.
                    int forecastIndex = ind + calendar.StartIndex - skipped;
                    AppendValue(this[forecastIndex]);
                }

                time = cal.GetTimeFromIndex(++ind);
            }

            // Skipped times directly after the last observation are also written as 's' fields.
            while (calendar.IsTimeSkipped(time))
            {
                sb.Append('s').Append(';');
                time = cal.GetTimeFromIndex(++ind);
            }
        }

        return sb.ToString();
    }

    public static ObservationValueCollection WithValue(ObservationValue value, int startIndex, int count)
    {
        // Unlike the array constructors, this method also rejects a negative count.
        if (count < 0 || count > SeriesCalendar.MaxNumberOfObservations)
        {
            throw new ArgumentOutOfRangeException(nameof(count), count, "The number of observations must be > 0 and < 120000");
        }

        return new ObservationValueCollection(ArrayEx.Repeat(value, count), startIndex);
    }

    /// <summary>
    /// SubRange takes a series index: the new view's StartIndex is startIndex itself, so each value
    /// keeps its index. SubRange(12, 3) on a view starting at 10 covers the values at 12, 13 and
    /// 14.
    /// </summary>
    public ObservationValueCollection SubRange(int startIndex, int count)
    {
        // Offset must be inside the array
        int offset = startIndex - this.StartIndex;
        return new ObservationValueCollection(this, startIndex, offset, count);
    }

    /// <summary>
    /// Unlike SubRange, startIndex here is a position relative to this view's first position, not a
    /// series index, and the values are renumbered from newStartIndex. Slice(0, 3, 100) puts the
    /// view's first three values at 100, 101 and 102.
    /// </summary>
    public ObservationValueCollection Slice(int startIndex, int count, int newStartIndex)
    {
        // Offset may point outside the array - the array is handled appropriately in the Iterator.
        return new ObservationValueCollection(this, newStartIndex, startIndex, count);
    }

    /// <summary>
    /// Scans inward from both ends for the first non-missing value. With StartIndex 10 and the
    /// values Missing, 1, 2, Missing, left stops at 11 and right at 13, giving a two-value view on
    /// the same array starting at 11.
    /// </summary>
    public ObservationValueCollection Trim()
    {
        // Start from left - stops at the first non-missing value
        int left = this.StartIndex;
        int right = this.StartIndex + this.Count;
        for (; left < right; left++)
        {
            // OBS pga: this[index] svarer til m_values[index - StartIndex + m_offset]
            if (!this[left].IsMissing)
            {
                break;
            }
        }

        while (right > left)
        {
            // Start from right - stops at the first non-missing value
            if (!this[right - 1].IsMissing)
            {
                break;
            }

            right--;
        }

        int count = right - left;

        // If nothing should be trimmed, return this!
        if (count == this.Count)
        {
            return this;
        }

        // Trimmed the full length
        if (count <= 0)
        {
            // Retain the start index
            return new ObservationValueCollection(EmptyValues, this.StartIndex + this.Count - 1);
        }

        // Trimmed somewhere in the middle
        // Start index must be set to left because the former startindex still may reference missing values and may be changed!
        return new ObservationValueCollection(this, left, left - this.StartIndex, count);
    }

    /// <summary>
    /// Copies both views into a new array. valueCollection's own StartIndex is ignored, and its
    /// values follow directly after this view's last index. Missing positions of either view are
    /// copied as Missing.
    /// </summary>
    public ObservationValueCollection Append(ObservationValueCollection valueCollection)
    {
        ObservationValue[] target = new ObservationValue[this.Count + valueCollection.Count];
        Copy(target, 0, this);
        Copy(target, this.Count, valueCollection);
        return new ObservationValueCollection(target, this.StartIndex);
    }

    public ObservationValueCollection Prepend(ObservationValueCollection valueCollection)
    {
        ObservationValue[] target = new ObservationValue[this.Count + valueCollection.Count];
        Copy(target, 0, valueCollection);
        Copy(target, valueCollection.Count, this);
        // The start moves back by the prepended count, so this view's values keep their indexes:
        // prepending 3 values to a view at 10 gives a collection starting at 7.
        return new ObservationValueCollection(target, this.StartIndex - valueCollection.Count);
    }

    private static void Copy(ObservationValue[] destination, int destinationStartIndex, ObservationValueCollection source)
    {
        for (int i = 0; i < source.Count; i++)
        {
            // Reads through the indexer, so positions outside the source array arrive as Missing.
            destination[destinationStartIndex + i] = source[source.StartIndex + i];
        }
    }

    public ObservationValue[] AsArray()
    {
        // Copies this view's Count values from its offset, not the whole backing array.
        return this.ToArray();
    }

    /// <summary>
    /// Parses a result observation values string returned from <see cref="ToString(SeriesCalendar)"/> where
    /// a snapshot plot result containing multiple series are returned. The individual observation values
    /// are separated by ';'.
    /// </summary>
    /// <param name="observationValue">A result observation values string.</param>
    /// <param name="startIndex">Index in the active series of the first value.</param>
    /// <param name="scale">Scaling applied to all observation values</param>
    /// <returns>Observation values when parsed. Missing values for all invalid observations.</returns>
    public static (ObservationValueCollection result, List<int> skips) Parse(string observationValue, int startIndex, double scale)
    {
        // A null string throws. An empty string has no fields and yields an empty collection with
        // no skips.
        ArgumentNullExceptionEx.ThrowIfNull(observationValue, nameof(observationValue));

        if (observationValue.Length > 0 && observationValue[observationValue.Length - 1] != ';')
        {
            throw new FormatException("The list of observations must be terminated by ;");
        }

        ReadOnlySpan<char> buffer = observationValue.AsSpan();
        int skippedValues = 0;
        int values = 0;
        // The first pass only counts fields, to size the result array and the skip list: fields
        // starting with 's' go to the skips, and all others take a result slot.
        while (true)
        {
            int i = buffer.IndexOf(';');
            if (i == -1)
            {
                break;
            }

            // buffer[0] always exists here because IndexOf found a ';' in the buffer. An empty
            // field sees that ';' itself and is counted as a value.
            if (buffer[0] == 's')
            {
                skippedValues++;
            }
            else
            {
                values++;
            }

            buffer = buffer.Slice(i + 1);
        }

        buffer = observationValue.AsSpan();
        var result = new ObservationValue[values];
        var skips = new List<int>(skippedValues);
        int currentIndex = 0;
        int valueIndex = 0;
        // The second pass fills the arrays. currentIndex counts every field, skipped or not, while
        // valueIndex counts only result slots.
        while (true)
        {
            int i = buffer.IndexOf(';');
            if (i == -1)
            {
                break;
            }

            // An empty field becomes a missing value without flags.
            if (i == 0)
            {
                buffer = buffer.Slice(1);
                result[valueIndex++] = ObservationValue.Missing;
                currentIndex++;
                continue;
            }

            ReadOnlySpan<char> valueAsString = buffer.Slice(0, i);
            buffer = buffer.Slice(i + 1);
            var properties = ObservationProperties.None;

            char first = valueAsString[0];
            // Only a leading letter is read as a marker. 'f' flags a forecast and parsing
            // continues with the rest, 's' records a skip, and any other letter makes the field
            // missing. Digits, signs and '.' go straight to the number parser.
            if (char.IsLetter(first))
            {
                switch (first)
                {
                    case 'f':
                        properties = ObservationProperties.Forecast;
                        valueAsString = valueAsString.Slice(1);
                        break;

                    case 's':
                        // The skip is recorded as a series index that counts every earlier field,
                        // and no result slot is used. For "1;s;f2;;" with startIndex 5 and scale
                        // 10, the result is 10, forecast 20, Missing, and skips holds 6.
                        skips.Add(currentIndex + startIndex);
                        currentIndex++;
                        continue;

                    default:
                        result[valueIndex++] = ObservationValue.Missing;
                        currentIndex++;
                        continue;
                }
            }

            // A bare "f" is a missing value that still carries the forecast flag, matching what
            // ToString writes for a missing forecast.
            if (valueAsString.Length == 0)
            {
                result[valueIndex] = new ObservationValue(Double.NaN, properties);
            }
            else
            {
                // Numbers are read in the invariant culture, matching ToString(SeriesCalendar).
                // Text that fails to parse becomes Missing and loses any forecast flag, and the
                // scale is applied only to parsed numbers.
                result[valueIndex] = Double.TryParse(valueAsString.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double v)
                    ? new ObservationValue(v * scale, properties)
                    : ObservationValue.Missing;
            }

            valueIndex++;
            currentIndex++;
        }

        // The result is indexed contiguously from startIndex, so skipped fields leave no gap in
        // it; skips holds their positions instead.
        return (new ObservationValueCollection(result, startIndex), skips);
    }

    /// <summary>
    /// Compute the difference of the time series.
    /// </summary>
    /// <returns>The <see cref="ObservationValueCollection"/> result diffed</returns>
    public ObservationValueCollection Difference()
    {
        // An empty view is returned as is. A single value has no pairs and gives an empty
        // collection at the same StartIndex.
        if (this.Count == 0)
        {
            return this;
        }

        if (this.Count == 1)
        {
            return new ObservationValueCollection(Array.Empty<ObservationValue>(), this.StartIndex);
        }

        var diffed = new ObservationValue[this.Count - 1];

        for (int i = 0; i < diffed.Length; i++)
        {
            // Each result is x[t+1] - x[t] with both sets of flags merged, and a missing neighbour
            // makes that difference missing. Values 3, 5, 9 from index 0 give 2, 4 from index 1.
            diffed[i] = this[this.StartIndex + i + 1] - this[this.StartIndex + i];
        }

        return new ObservationValueCollection(diffed, this.StartIndex + 1);
    }

    /// <summary>
    /// Computes the integration of the time series. Forecast propagates.
    /// </summary>
    /// <param name="constant">The starting value, used as a constant.</param>
    /// <returns>The <see cref="ObservationValueCollection"/> result integrated</returns>
    public ObservationValueCollection Integrate(double constant)
    {
        // Kahan summation limits rounding error over long series. A NaN constant is treated as 0.
        var sumKahan = new SumKahan(Double.IsNaN(constant) ? 0 : constant);

        var result = new ObservationValue[this.Count];
        bool useForecast = false;

        for (int i = 0; i < this.Count; i++)
        {
            ObservationValue val = this[this.StartIndex + i];
            double d;
            // Any missing value, flagged or not, matches here. It yields a missing result and leaves
            // the running sum untouched, so constant 10 with [1, missing, 2] gives [11, missing,
            // 13].
            if (val.IsMissing)
            {
                d = Double.NaN;
            }
            else
            {
                sumKahan.Add(val.Value);
                d = sumKahan.Sum;
            }

            // Once a forecast value is seen, every later result is flagged as a forecast, missing
            // ones included. Other flags are not carried over.
            if (val.IsForecast)
            {
                useForecast = true;
            }
            result[i] = new ObservationValue(d, useForecast ? ObservationProperties.Forecast : ObservationProperties.None);
        }

        return new ObservationValueCollection(result, this.StartIndex);
    }

    public bool TryGetSpan(out ReadOnlySpan<ObservationValue> span)
    {
        // A span is possible only when the whole view lies inside the array. Otherwise callers
        // must read through the indexer or the enumerator, which supply Missing for positions
        // outside it.
        if (this.m_offset >= 0 && this.m_offset + this.Count <= this.m_values.Length)
        {
            span = new ReadOnlySpan<ObservationValue>(this.m_values, this.m_offset, this.Count);
            return true;
        }

        span = default;
        return false;
    }
}
