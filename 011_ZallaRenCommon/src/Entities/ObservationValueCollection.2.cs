using System;
using ZallaRen.Common.Utilities;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Globalization;
using ZallaRen.Common.Numerics;

namespace ZallaRen.Common.Entities
{
	/// <summary>A list of observation values that is implicity mapped to date times in a known calendar.</summary>
	/// <remarks>
	/// <para>Represents a list of values that are taken at fixed time intervals from the start of an interval, e.g.
	/// March to Augustin 2001, April - September 2021. The list itself does not specify actual dates, but by taking
	/// into account the start of the interval (e.g. Mar-2001) it is possible to identify the month for each value.</para>
	/// 
	/// <para>The observation values collection can either store all values, or it can efficienty represent a collection
	/// of values by omitting values with a constant value at the start and end of the collection. For example, the
	/// sequence 2, 2, 2, 60, 65, 60, 2, 2, 2 would be represented by the values 60, 65, 60 and with a starting index
	/// to index the first and last value in the collection.</para>
	/// </remarks>
	public sealed class ObservationValueCollection : IObservationValueResultVector
	{
		/// <summary>The array of observations.</summary>
		/// <remarks>Although the array contains a reference to the last observation, only items at indices from
		/// <see cref="StartIndex"/> to <see cref="StartIndex"/> + <see cref="Count"/> are observations in the collection.
		/// Other observations are equal to the first or last observation in the list.</remarks>
		private readonly ObservationValue[] m_values;
		private static readonly ObservationValue[] EmptyValues = Array.Empty<ObservationValue>();
		/// <summary>Indicates the index in the m_values array that are the first observation.</summary>
		private readonly int m_offset;

		/// <summary>Initialises a new observation in the list of values as an array.</summary>
		/// <param name="values">The array values where the first entry is at <paramref name="startIndex"/> and the
		/// last entry is the last entry in the list</param>
		/// <param name="startIndex">The index in a series calendar that yields the first value in the list.</param>
		/// <exception cref="ArgumentNullException"><paramref name="values"/> is <c>null</c>.</exception>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="values"/> is too long (more than 479,996 values).</exception>
		public ObservationValueCollection(ObservationValue[] values, int startIndex)
		{
			ArgumentNullExceptionEx.ThrowIfNull(values, nameof(values));
			// The limit is 479,996 values, which is more than the message text states; an empty
			// array passes.
			if (values.Length > (10000 * 120 * 4) - 4)
			{
				throw new ArgumentOutOfRangeException(nameof(values), values.Length, "The number of observations must be > 0 and < 120000");
			}
			// The array is kept by reference, so later changes by the caller show through this
			// collection.
			m_values = values;
			StartIndex = startIndex;
			Count = values.Length;
		}

		/// <summary>Initialises a new observation in the list of values.</summary>
		/// <param name="values">The array of values, the first entry is at index <paramref name="startIndex"/>. This
		/// array will commonly have more values specified than <paramref name="count"/>.</param>
		/// <param name="startIndex">The index in a series calendar that yields the first value in the list.</param>
		/// <param name="count">The number of observations included in this collection. Note that the
		/// <paramref name="values"/> array may contain more entries.</param>
		/// <exception cref="ArgumentNullException"><paramref name="values"/> is <c>null</c>.</exception>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="count"/> is more than the length of the
		/// <paramref name="values"/> array, or it is more than 479,996.</exception>
		public ObservationValueCollection(ObservationValue[] values, int startIndex, int count)
		{
			ArgumentNullExceptionEx.ThrowIfNull(values, nameof(values));
			if (count > values.Length)
			{
				throw new ArgumentOutOfRangeException(nameof(count), count, "The number of observations must not be longer than the array");
			}
			if (count > (10000 * 120 * 4) - 4)
			{
				throw new ArgumentOutOfRangeException(nameof(values), values.Length, "The number of observations must be > 0 and < 120000");
			}

			m_values = values;
			StartIndex = startIndex;
			Count = count;
		}

		/// <summary>Initialises a new instance of the <see cref="ObservationValueCollection" /> class.</summary>
		/// <param name="vector">The vector to turn into an <see cref="ObservationValueCollection"/>.</param>
		/// <param name="startIndex">The index of the first result in the <paramref name="vector"/>.</param>
		/// <param name="forecast">Specifies whether the array values represent forecasted values.</param>
		public ObservationValueCollection(IEnumerable<double> vector, int startIndex, bool forecast = false)
		{
			// The sequence is enumerated once; a null vector fails inside the extension method
			// rather than with ArgumentNullException.
			m_values = vector.ToObservationValues(forecast ? ObservationProperties.Forecast : ObservationProperties.None).ToArray();
			Count = m_values.Length;
			StartIndex = startIndex;
		}

		/// <summary>Initialises a new observation in the list of values, taking all values from a given instance of
		/// this class.</summary>
		/// <param name="valuesCollection">The value collection from which to take values.</param>
		/// <param name="newStartIndex">The new start index value of the collection. This may be different from that in
		/// <paramref name="valuesCollection"/>.</param>
		/// <exception cref="ArgumentNullException"><paramref name="valuesCollection"/> is <c>null</c>.</exception>
		/// <remarks>This method does not make a copy of the values in the collection, but instead references them. Thus
		/// it is a cheap way to create a new instance of the collection.</remarks>
		public ObservationValueCollection(ObservationValueCollection valuesCollection, int newStartIndex)
		{
			ArgumentNullExceptionEx.ThrowIfNull(valuesCollection, nameof(valuesCollection));
			m_values = valuesCollection.m_values;
			StartIndex = newStartIndex;
			Count = valuesCollection.Count;
			// The offset is carried over so that the new instance views exactly the same window of
			// the shared array.
			m_offset = valuesCollection.m_offset;
		}

		/// <summary>Initialises a new instance of this collection using a set of values from an existing collection.</summary>
		/// <param name="valuesCollection">The collection of values that is being used as the basis for the new
		/// collection.</param>
		/// <param name="newStartIndex">The index of the first observation in the new collection.</param>
		/// <param name="offset">The offset of the new collection from the start of the old collection.</param>
		/// <param name="count">The number of observations in the new collection.</param>
		/// <exception cref="ArgumentNullException"><paramref name="valuesCollection"/> is <c>null</c>.</exception>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="count"/> is negative.</exception>
		/// <remarks>The data in the <paramref name="valuesCollection"/> is referenced, not copied.</remarks>
		private ObservationValueCollection(ObservationValueCollection valuesCollection, int newStartIndex, int offset, int count)
		{
			ArgumentNullExceptionEx.ThrowIfNull(valuesCollection, nameof(valuesCollection));
			ArgumentOutOfRangeExceptionEx.ThrowIfNegative(count, nameof(count));

			m_values = valuesCollection.m_values;
			StartIndex = newStartIndex;
			Count = count;

			// Offsets add up across nested slices, e.g. a slice at 2 of a slice at 3 reads from
			// array index 5. The result may be negative or run past the array, and the indexer
			// then yields Missing.
			m_offset = offset + valuesCollection.m_offset;
		}

		/// <summary>Gets the number of observations in the collection.</summary>
		public int Count
		{
			get;
		}

		/// <summary>Gets the starting index of the first observation in the collection.</summary>
		public int StartIndex
		{
			get;
		}

		/// <summary>Gets an observation at a give index within the collection taking the offset of the observation into account.</summary>
		/// <param name="index">The index of the observation to fetch.</param>
		/// <returns>The observation, or <see cref="ObservationValue.Missing"/> if the index is outside the range of stored values.</returns>
		public ObservationValue this[int index]
		{
			get
			{
				// Casting to uint folds the below-start case into one compare: an index before
				// StartIndex wraps to a huge value and fails the range test.
				uint index2 = (uint)(index - StartIndex);
				if(index2 >= (uint)Count)
				{
					return ObservationValue.Missing;
				}

				// Both m_offset and index2 are reinterpreted as unsigned, so a negative offset
				// also lands beyond the array and is reported as Missing.
				index2 += (uint)m_offset;
				if(index2 >= (uint)m_values.Length)
				{
					return ObservationValue.Missing;
				}

				return m_values[index2];
			}
		}

		/// <summary>A formatted string that represents the value of this instance.</summary>
		/// <param name="scale">The scale factor for all values in the collection.</param>
		/// <returns>The converted value.</returns>
		/// <remarks>
		/// <para>A string representation of the collection uses the following custom strings to represent the collection:</para>
		/// <list type="table">
		/// <listheader>
		///		<term>.</term>
		///		<description>Description</description>
		///	</listheader>
		///	<item>
		///		<term>;</term>
		///		<description>The value separator. The last value in the list also has a semicolon.</description>
		///	</item>
		///	<item>
		///		<term>[number]</term>
		///		<description>A plain number is used to represent a normal observation.</description>
		///	</item>
		///	<item>
		///		<term>f</term>
		///		<description>A letter f prefixed to a number indicates a forecast value.</description>
		///	</item>
		///	</list>
		/// </remarks>
		public string ToString(double scale)
		{
			return InternalToString("G17", CultureInfo.InvariantCulture, scale);
		}

		/// <summary>Converts the observation values collection to a single string in a given format.</summary>
		/// <param name="format">The format string that is used to render the values in the observations.</param>
		/// <param name="formatProvider">An object that provides culture info.</param>
		/// <returns>A text representation of all contained observations.</returns>
		/// <exception cref="FormatException">The <paramref name="format" /> is invalid.</exception>
		public string ToString(string format, IFormatProvider formatProvider)
		{
			return InternalToString(format, formatProvider, 1);
		}

		/// <summary>Converts the observation values collection to a single string in a given format.</summary>
		/// <param name="format">The format string that is used to render the values in the observations.</param>
		/// <param name="formatProvider">An object that provides culture info.</param>
		/// <param name="scale">The scale factor for all values in the collection.</param>
		/// <returns>A text representation of all contained observations converted with a given scale factor.</returns>
		/// <exception cref="FormatException">The <paramref name="format" /> is invalid.</exception>
		private string InternalToString(string format, IFormatProvider formatProvider, double scale)
		{
			var result = new StringBuilder();
			var formatWithSeparator = "{0:" + format + "}";
			for(var i = 0; i < Count; i++)
			{
				// Reading through the indexer turns entries of a slice reaching outside the array
				// into Missing.
				var v = this[StartIndex + i];
				if(v.IsForecast)
				{
					result.Append('f');
				}
				if(!v.IsMissing)
				{
					// A missing value writes nothing, so it shows as an empty entry; a forecast
					// that is missing becomes a lone "f;".
					result.AppendFormat(formatProvider, formatWithSeparator, v.Value * scale);
				}
				// Every entry, including the last, ends with ';', which Parse requires.
				result.Append(';');
			}
			return result.ToString();
		}

		/// <summary>Converts the observation values collection to a single string in a given format.</summary>
		/// <returns>A text representation of all contained observations.</returns>
		public string ToString(SeriesCalendar calendar)
		{
			var sb = new StringBuilder(calendar.Count * 2);

			void AppendValue(ObservationValue value)
			{
				if(value.IsForecast)
				{
					sb.Append('f');
				}
				if(!value.IsMissing)
				{
					sb.AppendFormat(CultureInfo.InvariantCulture, "{0:G17}", value.Value);
				}
				sb.Append(';');
			}

			// An undated calendar has no skipped times, so each calendar index maps straight to a
			// value.
			if(calendar.Frequency == Frequency.Undated)
			{
				var end = calendar.StartIndex + calendar.Count;
				for(var i = calendar.StartIndex; i < end; i++)
				{
					AppendValue(this[i]);
				}
			}

			else
			{
#pragma warning disable HAA0603 // Delegate allocation from converting a method group
				// This calendar is built without the skip rules of the original, so stepping its
				// index visits every period, skipped ones included.
				var skipCalendar = new SeriesCalendar(calendar.Frequency, calendar.DayMask, calendar.StartDate);
#pragma warning restore HAA0603 // Delegate allocation from converting a method group

				// Step through all values of the calendar possibly introducing skipped values
				var lastDate = calendar.GetTimeFromIndex(calendar.StartIndex + calendar.Count - 1);
				var currDate = calendar.StartDate;
				int idx = 0, numSkipped = 0;
				while(currDate <= lastDate)
				{
					if(calendar.IsTimeSkipped(currDate))
					{
						sb.Append('s').Append(';');
						++numSkipped;
					}
					else
					{
						// Skipped periods have no value in the list, so the number skipped so far
						// is subtracted. For example, with one skip before it, the fifth period
						// reads list index StartIndex + 3.
						var listIdx = idx + calendar.StartIndex - numSkipped;
						AppendValue(this[listIdx]);
					}

					currDate = skipCalendar.GetTimeFromIndex(++idx);
				}

				// Append any remaining skipped values (if any)
				while(calendar.IsTimeSkipped(currDate))
				{
					sb.Append('s').Append(';');
					currDate = skipCalendar.GetTimeFromIndex(++idx);
				}
			}

			return sb.ToString();
		}

		/// <summary>Creates an instance of this collection where all values are a single value.</summary>
		/// <param name="value">The value to set for all observations.</param>
		/// <param name="startIndex">The index of the first observations.</param>
		/// <param name="count">The number of observations to create.</param>
		/// <returns>The constructed collection.</returns>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="count"/> is less than 0 or more than 479,996.</exception>
		public static ObservationValueCollection WithValue(ObservationValue value, int startIndex, int count)
		{
			// Negative counts are rejected here rather than failing inside array creation.
			if(count < 0 || count > ((10000 * 120 * 4) - 4))
			{
				throw new ArgumentOutOfRangeException(nameof(count), count, "The number of observations must be > 0 and < 120000");
			}

			return new ObservationValueCollection(ArrayEx.Repeat(value, count), startIndex);
		}

		/// <summary>Creates a new observation collection from a subrange of observations in this collection.</summary>
		/// <param name="startIndex">The index of the first observation in the subrange; this must be within the range
		/// of the current collection.</param>
		/// <param name="count">The number of observations in the subrange; the total count of values in the range
		/// plus the <paramref name="startIndex"/> cannot exceed the <see cref="Count"/> in the current collection.</param>
		/// <returns>The slice of the current collection, referencing the same values.</returns>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="count"/> is negative.</exception>
		public ObservationValueCollection SubRange(int startIndex, int count)
		{
			// The offset is relative to this collection's StartIndex, so startIndex is an absolute
			// calendar index. Out-of-range slices are not rejected and read back as Missing.
			return new ObservationValueCollection(this, startIndex, startIndex - this.StartIndex, count);
		}

		/// <summary>Returns a slice from a collection where the values in the collection are shifted horizontally.</summary>
		/// <param name="startIndex">The index in the current collection to start reading values from.</param>
		/// <param name="count">The number of values in the slice.</param>
		/// <param name="newStartIndex">The index of the first observation in the slice.</param>
		/// <returns>The slice of the current collection, referencing the same values.</returns>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="count"/> is negative.</exception>
		public ObservationValueCollection Slice(int startIndex, int count, int newStartIndex)
		{
			// Here startIndex is an offset within this collection, not a calendar index, unlike
			// SubRange.
			return new ObservationValueCollection(this, newStartIndex, startIndex, count);
		}

		/// <summary>Create a collection that contains all the same observations but with any observations with a
		/// <see cref="ObservationValue.Missing"/> value at the start or end of the collection excluded from the
		/// <see cref="Count"/>.</summary>
		/// <returns>The optimized collection.</returns>
		public ObservationValueCollection Trim()
		{
			// Remove any missing values from the start/end of the first list
			var startIndex = StartIndex;
			var endIndex = StartIndex + Count;

			while(startIndex < endIndex && this[startIndex].IsMissing)
			{
				++startIndex;
			}

			// This loop stops before reaching startIndex, so one remaining value is kept even if
			// it is missing.
			while(endIndex - 1 > startIndex && this[endIndex - 1].IsMissing)
			{
				--endIndex;
			}

			var optimizedCount = endIndex - startIndex;

			if(optimizedCount == Count)
			{
				return this;
			}

			// When every value is missing, an empty collection is returned, and its start index is
			// set to the last index of the original range.
			if(optimizedCount <= 0)
			{
				return new ObservationValueCollection(EmptyValues, StartIndex + Count - 1);
			}

			// The trimmed result still shares the original array.
			return new ObservationValueCollection(this, startIndex, startIndex - StartIndex, optimizedCount);
		}

		/// <summary>Appends a collection of observation values to the current collection.</summary>
		/// <param name="valueCollection">The values that are to be appended to the end of the collection.</param>
		/// <returns>A new value colleciton with all values appended.</returns>
		public ObservationValueCollection Append(ObservationValueCollection valueCollection)
		{
			// The appended values follow directly after this collection, whatever StartIndex the
			// other collection had.
			var newValues = new ObservationValue[Count + valueCollection.Count];
			Copy(newValues, 0, this);
			Copy(newValues, Count, valueCollection);
			return new ObservationValueCollection(newValues, StartIndex);
		}

		/// <summary>Prepends a collection of observation values to the current collection.</summary>
		/// <param name="valueCollection">The values that are to be prepended to the start of the collection.</param>
		/// <returns>A new value colleciton with all values prepended.</returns>
		public ObservationValueCollection Prepend(ObservationValueCollection valueCollection)
		{
			var newValues = new ObservationValue[Count + valueCollection.Count];
			Copy(newValues, 0, valueCollection);
			Copy(newValues, valueCollection.Count, this);
			// The start index moves back by the prepended count, so the existing values keep their
			// calendar positions.
			return new ObservationValueCollection(newValues, StartIndex - valueCollection.Count);
		}

		private static void Copy(ObservationValue[] destination, int destinationStartIndex, ObservationValueCollection source)
		{
			for(var i = 0; i < source.Count; i++)
			{
				// Reading through the indexer turns out-of-range slice entries into Missing
				// instead of throwing.
				destination[destinationStartIndex + i] = source[source.StartIndex + i];
			}
		}

		/// <summary>Returns a copy of the entire array as an array.</summary>
		/// <returns>A copy of the observations array.</returns>
		public ObservationValue[] AsArray()
		{
			// The whole backing array is copied, including entries outside the Count window of a
			// slice.
			return (ObservationValue[])m_values.Clone();
		}

		/// <summary>A method to parse the output from method ToString(string format, IFormatProvider formatProvider, scale)
		/// and thus allow deserialisation of observation collections in a read-only SQL database.</summary>
		public static (ObservationValueCollection, List<int>) Parse(string observationValue, int startIndex, double scale)
		{
			ArgumentNullExceptionEx.ThrowIfNull(observationValue, nameof(observationValue));
			// An empty string is accepted and yields an empty collection with no skips.
			if(observationValue.Length > 0 && observationValue[observationValue.Length - 1] != ';')
			{
				throw new FormatException(@"The list of observations must be terminated by ;");
			}

			var observationValueSpan = observationValue.AsSpan();
			var numSkips = 0;
			var numObs = 0;

			// The first pass only counts entries so that both buffers can be sized exactly. Skip
			// entries take no place in the value array.
			while(true)
			{
				var endIndex = observationValueSpan.IndexOf(';');
				if(endIndex == -1)
				{
					break;
				}

				// An entry is counted as a skip only when it starts with 's'; "fs" or "x" count as
				// observations, matching the second pass.
				if(observationValueSpan[0] == 's')
				{
					++numSkips;
				}
				else
				{
					++numObs;
				}

				observationValueSpan = observationValueSpan.Slice(endIndex + 1);
			}

			var observationValueList = new ObservationValue[numObs];
			var skipIndices = new List<int>(numSkips);

			observationValueSpan = observationValue.AsSpan();
			var i = 0;
			var valueIndex = 0;
			while(true)
			{
				var endIndex = observationValueSpan.IndexOf(';');
				if(endIndex == -1)
				{
					break;
				}

				// Empty entries are missing values.
				if(endIndex == 0)
				{
					observationValueSpan = observationValueSpan.Slice(1);
					observationValueList[valueIndex++] = ObservationValue.Missing;
					i++;
					continue;
				}

				var value = observationValueSpan.Slice(0, endIndex);
				observationValueSpan = observationValueSpan.Slice(endIndex + 1);

				var properties = ObservationProperties.None;
				var firstChar = value[0];
				if(char.IsLetter(firstChar))
				{
					switch(firstChar)
					{
						case 'f':
							properties = ObservationProperties.Forecast;
							value = value.Slice(1);
							break;

						case 's':
							// Skip positions are recorded as calendar indices, i.e. entry position
							// plus startIndex, and take no slot in the values.
							skipIndices.Add(i + startIndex);
							i++;
							continue;

						default:
							// Any other leading letter makes the entry Missing and drops the rest
							// of it.
							observationValueList[valueIndex++] = ObservationValue.Missing;
							i++;
							continue;
					}
				}

				if(value.Length == 0)
				{
					// A bare "f" keeps the forecast flag but has a NaN value; this is distinct
					// from the Missing used for an empty entry.
					observationValueList[valueIndex] = new ObservationValue(double.NaN, properties);
				}
				else if(double.TryParse(value.ToString(), System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out var doubleValue))
				{
					// Scale is applied while parsing, so text written with a scale should be read
					// back with its inverse.
					observationValueList[valueIndex] = new ObservationValue(doubleValue * scale, properties);
				}
				else
				{
					observationValueList[valueIndex] = ObservationValue.Missing;
				}
				valueIndex++;
				i++;
			}

			return (new ObservationValueCollection(observationValueList, startIndex), skipIndices);
		}

		/// <summary>Creates a new collection of observations that are the pairwise difference of all entries in the
		/// collection.</summary>
		/// <returns>A new collection of observations that are differenced from the current instance.</returns>
		public ObservationValueCollection Difference()
		{
			// This uses the Count window from m_offset, read through the indexer, so on a slice
			// the result follows its visible values.
			if(Count == 0)
			{
				return this;
			}

			if(Count == 1)
			{
				return new ObservationValueCollection(System.Array.Empty<ObservationValue>(), StartIndex);
			}

			var difference = new ObservationValue[Count - 1];
			for(var i = 0; i < difference.Length; i++)
			{
				// Each entry is the next value minus the current one, so the result starts one
				// index later. For example, 3, 5, 9 at index 10 becomes 2, 4 at index 11.
				difference[i] = this[StartIndex + i + 1] - this[StartIndex + i];
			}

			return new ObservationValueCollection(difference, StartIndex + 1);
		}

		/// <summary>Integrates the observation values and returns the new collection.</summary>
		/// <param name="constant">The constant to add to the first observation in the collection.</param>
		/// <returns>The integration series.</returns>
		public ObservationValueCollection Integrate(double constant)
		{
			// A NaN constant is treated as zero so that it cannot poison every sum. SumKahan is
			// used to keep rounding error down over long series.
			var summed = new SumKahan(double.IsNaN(constant) ? 0 : constant);
			var integration = new ObservationValue[Count];
			var integratedIntoForecast = false;
			for(var i = 0; i < Count; i++)
			{
				// This reads through the indexer, so m_offset is taken into account.
				var iValue = this[StartIndex + i];
				double integratedValue;
				if(iValue.IsMissing)
				{
					// A missing value gives NaN at its position but leaves the running sum
					// unchanged, so later values continue from the last sum.
					integratedValue = double.NaN;
				}
				else
				{
					summed.Add(iValue.Value);
					integratedValue = summed.Sum;
				}

				if(iValue.IsForecast)
				{
					// Once a forecast is met, every later integrated value is marked as forecast,
					// since it depends on that forecast.
					integratedIntoForecast = true;
				}
				integration[i] = new ObservationValue(integratedValue, integratedIntoForecast ? ObservationProperties.Forecast : ObservationProperties.None);
			}

			return new ObservationValueCollection(integration, StartIndex);
		}

		/// <summary>Tries to get direct access to the completely observations in the collection.</summary>
		/// <param name="span">Returns the underlying span if all values in collection are contained in the span.</param>
		/// <returns><c>true</c> if the call succeeded; otherwise, <c>false</c> if <see cref="StartIndex"/> or
		/// <see cref="Count"/> are outside the bounds of the array.</returns>
		public bool TryGetSpan(out ReadOnlySpan<ObservationValue> span)
		{
			// This fails for slices that reach outside the array; those only exist through the
			// Missing padding of the indexer.
			if(m_offset >= 0 && m_offset + Count <= m_values.Length)
			{
				span = new ReadOnlySpan<ObservationValue>(m_values, m_offset, Count);
				return true;
			}
			span = default;
			return false;
		}

		#region Implementation of IReadOnlyCollection<ObservationValue>

		/// <summary>Returns an enumerator that iterates through the collection.</summary>
		/// <returns>An enumerator for the collection.</returns>
		public IEnumerator<ObservationValue> GetEnumerator()
		{
			for(var i = 0; i < Count; i++)
			{
				var realIndex = i + m_offset;
				if(realIndex < 0 || realIndex >= m_values.Length)
				{
					yield return ObservationValue.Missing;
				}
				else
				{
					yield return m_values[realIndex];
				}
			}
		}

		/// <summary>Copies all values from this collection into a normal .NET array.</summary>
		/// <param name="array">The array to copy values into.</param>
		/// <param name="arrayIndex">The index of the first value to copy to in the destination array.</param>
		public void CopyTo(ObservationValue[] array, int arrayIndex)
		{
			// Positions before the start of the array are filled with Missing. These writes start
			// at index 0 and ignore arrayIndex.
			var lowCountToFill = Math.Min(Math.Max(0, -m_offset), Count);

			for(var i = 0; i < lowCountToFill; i++)
			{
				array[i] = ObservationValue.Missing;
			}

			var totalCount = Count + m_offset;
			var highValueCopyCount = Math.Min(totalCount, m_values.Length);
			var highValueCopyStartIndex = Math.Max(m_offset, 0);
			// Positions past the end of the array are also Missing, and these writes also leave
			// out arrayIndex.
			for(var i = Math.Max(m_values.Length, m_offset); i < totalCount; i++)
			{
				array[i - m_offset] = ObservationValue.Missing;
			}

			var copySize = highValueCopyCount - highValueCopyStartIndex;
			if(copySize > 0)
			{
				Array.Copy(m_values, highValueCopyStartIndex, array, arrayIndex + lowCountToFill, copySize);
			}
		}

		#endregion Implementation of IReadOnlyCollection<ObservationValue>

		#region Implementation of IEnumerable

		/// <summary>Returns an enumerator that iterates through a collection.</summary>
		/// <returns>An <see cref="T:System.Collections.IEnumerator"></see> object that can be used to iterate through
		/// the collection.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion Implementation of IEnumerable
	}
}
