using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Utilities;

namespace ZallaRen.Common.Entities
{
	/// <summary>Extension methods of relation to the <see cref="ObservationValueCollection"/> class.</summary>
	public static class ObservationValueCollectionExtensions
	{
		/// <summary>Converts an existing double vector into a values collection.</summary>
		/// <param name="values">The vector of values to convert.</param>
		/// <param name="properties">The properties to apply to all observations.</param>
		/// <returns>The converted values collection.</returns>
		public static IEnumerable<ObservationValue> ToObservationValues(this IEnumerable<double> values, ObservationProperties properties = ObservationProperties.None) => values.Select(v => new ObservationValue(v, properties));

		/// <summary>Converts an existing double vector into a values collection.</summary>
		/// <param name="values">The vector of values to convert.</param>
		/// <param name="startIndex">The start index of the collection.</param>
		/// <param name="properties">The properties to apply to all observations.</param>
		/// <returns>The converted values collection.</returns>
		public static ObservationValueCollection ToObservationValueCollection(this IEnumerable<double> values, int startIndex = 0, ObservationProperties properties = ObservationProperties.None)
		{
			return new ObservationValueCollection(values.ToObservationValues(properties).ToArray(), startIndex);
		}

		/// <summary>Converts an existing integer vector into a values collection.</summary>
		/// <param name="values">The vector of values to convert.</param>
		/// <param name="properties">The properties to apply to all observations.</param>
		/// <returns>The converted values collection.</returns>
		public static IEnumerable<ObservationValue> ToObservationValues(this IEnumerable<int> values, ObservationProperties properties = ObservationProperties.None) => values.Select(v => new ObservationValue(v, properties));

		/// <summary>Converts an existing integer vector into a values collection.</summary>
		/// <param name="values">The vector of values to convert.</param>
		/// <param name="startIndex">The start index of the collection.</param>
		/// <param name="properties">The properties to apply to all observations.</param>
		/// <returns>The converted values collection.</returns>
		public static ObservationValueCollection ToObservationValueCollection(this IEnumerable<int> values, int startIndex = 0, ObservationProperties properties = ObservationProperties.None)
		{
			return new ObservationValueCollection(values.ToObservationValues(properties).ToArray(), startIndex);
		}

		/// <summary>Creates a new values collection where all values have the same value.</summary>
		/// <param name="value">The value to apply to all observations.</param>
		/// <param name="count">The number of observations to have.</param>
		/// <param name="startIndex">The start index of the collection.</param>
		/// <returns>The new values collection.</returns>
		public static ObservationValueCollection CreateWithSingleValue(ObservationValue value, int count, int startIndex = 0) => new ObservationValueCollection(Enumerable.Repeat(value, count).ToArray(), startIndex);

		/// <summary>Calculates the average of a sequence of values in an observation value collection.</summary>
		/// <param name="this">The observation value collection.</param>
		/// <returns>The average value of all values in the collection.</returns>
		public static ObservationValue Average(this ObservationValueCollection @this)
		{
			var (sum, count) = SumAndCount(@this);
			// Averaging over no valid values gives Missing instead of a division by zero.
			return count <= 0 ? ObservationValue.Missing : sum / new ObservationValue(count);
		}

		/// <summary>Calculates the sum of a sequence of values and returns the sum and the number of entries in the collection where the value is not missing.</summary>
		/// <param name="this">The observation value collection.</param>
		/// <returns>The sum and the number of valid observations in the collection.</returns>
		public static (ObservationValue sum, int count) SumAndCount(this ObservationValueCollection @this)
		{
			var sum = new SumKahan();
			var properties = ObservationProperties.None;
			var count = 0;
			// Missing values are neither summed nor counted, so the average covers only valid
			// observations.
			foreach(var value in @this.Where(value => !value.IsMissing))
			{
				sum.Add(value.Value);
				// The flags are ORed together, so the sum is marked as a forecast if any value in
				// it is a forecast.
				properties |= value.Properties;
				count++;
			}
			return (new ObservationValue(sum.Sum, properties), count);
		}

		/// <summary>Gets the value at a given index in the values collection, or the nearest value if the value in the collection is missing.</summary>
		/// <param name="values">The values collection.</param>
		/// <param name="index">The index of the value to look up.</param>
		/// <returns>The nearest value if missing.</returns>
		public static (ObservationValue value, int index) GetNearestValidValue(this ObservationValueCollection values, int index)
		{
			var observation = values[index];
			if(observation.IsMissing)
			{
				// The search reaches the farther end of the collection, so every stored index is
				// tried. Indices beyond one end read as Missing and are passed over.
				var maxDiff = Math.Max(index - values.StartIndex, values.StartIndex + values.Count - 1 - index);
				for(var i = 1; i <= maxDiff; i++)
				{
					// At equal distance the later value is tried before the earlier one.
					var index2 = index + i;
					observation = values[index2];
					if(!observation.IsMissing)
					{
						return (observation, index2);
					}
					index2 = index - i;
					observation = values[index2];
					if(!observation.IsMissing)
					{
						return (observation, index2);
					}
				}
			}
			// If no valid value exists, the Missing value at the requested index is returned along
			// with that index.
			return (observation, index);
		}
	}
}
