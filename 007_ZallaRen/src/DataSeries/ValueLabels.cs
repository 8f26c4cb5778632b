using ZallaRen.Communication.Entity;
using ZallaRen.Utilities;
using System;
using System.Linq;
using System.Collections.Generic;

namespace ZallaRen.DataSeries
{
	/// <summary>
	/// Represents a collection of value labels for a <see cref="ValueSeries"/>. It's an object that resembles like an array
	/// but doesn't have one because each <see cref="ValueSeries"/> may have a different starting index.
	/// </summary>
	public sealed class ValueLabels
	{
		private readonly int m_startIndex;
		private readonly MetaAttributeCollection[] m_labels;

		/// <summary>
		/// Stores the caller's array without copying it, so later changes to that array show
		/// through this instance and through any instance made by Lag.
		/// </summary>
		public ValueLabels(int startIndex, MetaAttributeCollection[] metaAttributeCollections)
		{
			m_labels = metaAttributeCollections ?? throw new ArgumentNullException(nameof(metaAttributeCollections));
			m_startIndex = startIndex;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ValueLabels"/> class.
		/// </summary>
		/// <param name="startIndex">The start index of this labels.</param>
		/// <param name="labels">The labels.</param>
		/// <param name="valueIds">The ids of the values.</param>
		public ValueLabels(int startIndex, IEnumerable<string> labels, IEnumerable<string> valueIds = null)
		{
			ArgumentNullExceptionEx.ThrowIfNull(labels, nameof(labels));

			if (valueIds == null)
			{
				m_labels = labels
					.Select(x => GetMetaCollectionFromFullDescription(x, makeReadonly: true))
					.ToArray();
			}
			else
			{
				// Every label built here holds both a FullDescription and a ValueId entry and is
				// made read-only.
				m_labels = labels
						.ZipSafe(valueIds, (l, id) =>
				        new MetaAttributeCollection()
				        {
				            { "FullDescription", l},
				            { "ValueId", id },
				        }.MakeReadOnly()).ToArray();
			}

			m_startIndex = startIndex;
		}

		/// <summary>
		/// Gets the value of the label at the specified valid index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>The label at the index.</returns>
		public MetaAttributeCollection this[int index]
		{
			get
			{
				if (index < m_startIndex)
				{
					return null; // Index is out of bounds.
				}

				// Maps the series index to an array slot. For example, with start index 10 and
				// three labels, indexes 10 to 12 read slots 0 to 2, and 9 or 13 return null.
				int metaValueIndex = index - m_startIndex;

				if (metaValueIndex >= m_labels.Length)
				{
					return null; // Index is out of bounds.
				}

				// A slot may itself hold null, so a null result does not always mean the index was
				// out of range.
				return m_labels[metaValueIndex];
			}
		}

		/// <summary>
		/// Create a new set of labels that has indexes moved by the specified lag.
		/// </summary>
		/// <param name="length">The length.</param>
		/// <returns></returns>
		public ValueLabels Lag(int length)
		{
			// A lag of zero returns this same instance rather than a new one.
			if (length == 0)
			{
				return this;
			}

			// The new instance shares the label array and only moves the start. For example, start
			// 5 lagged by 3 makes index 8 read slot 0.
			return new ValueLabels(m_startIndex + length, m_labels);
		}

		/// <summary>
		/// Creates an attribute collection for a label from its full description.
		/// </summary>
		/// <param name="description">The description.</param>
		/// <returns></returns>
		public static MetaAttributeCollection GetMetaCollectionFromFullDescription(string description, bool makeReadonly = true)
		{
			var collection = new MetaAttributeCollection()
			{
				{ "FullDescription", description}
			};

			if (makeReadonly)
			{
				collection.MakeReadOnly();
			}

			return collection;
		}

		/// <summary>
		/// Gets the full description from the attributes of a label.
		/// </summary>
		/// <param name="metaAttributeCollection">The attribute collection.</param>
		/// <returns></returns>
		public static string GetFullDescriptionFromMeta(MetaAttributeCollection metaAttributeCollection)
		{
			if (metaAttributeCollection == null)
			{
				return string.Empty;
			}

			if(metaAttributeCollection.TryGetFirstValue("FullDescription", out string value))
			{
				return value;
			}

			// It is not standard to return empty - but far to many client requests assume this ... so alas.
			return string.Empty;
		}

		/// <summary>
		/// Gets the label at the specified valid index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		public string GetFullDescription(int index)
		{
			// It is not standard to return empty - but far to many client requests assume this ... so alas.

			if (index < m_startIndex)
			{
				return string.Empty; // Index is out of bounds.
			}

			int metaValueIndex = index - m_startIndex;

			if (metaValueIndex >= m_labels.Length)
			{
				return string.Empty; // Index is out of bounds.
			}

			var meta = m_labels[metaValueIndex];

			if (meta == null)
			{
				return string.Empty;
			}

			return GetFullDescriptionFromMeta(meta);
		}

		#region object Member Overrides

		/// <summary>
		/// Determines whether the specified <see cref="ValueLabels" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="ValueLabels" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="ValueLabels" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(ValueLabels other)
		{
			if (other == null)
			{
				return false;
			}

			// With no == overload on this class, this is a reference check.
			if (this == other)
			{
				return true;
			}

			if (other.m_startIndex != m_startIndex)
			{
				return false;
			}

			if (m_labels.Length != other.m_labels.Length)
			{
				return false;
			}

			for (int i = 0; i < m_labels.Length; ++i)
			{
				var lfrom = m_labels[i];
				var lto = other.m_labels[i];

				// Two null slots at the same position count as equal.
				if (lfrom == null && lto == null)
				{
					continue;
				}

				if (lfrom == null || lto == null)
				{
					return false;
				}

				// Only FullDescription is compared, so labels that differ only in ValueId or other
				// attributes are equal.
				if (GetFullDescriptionFromMeta(lfrom) != GetFullDescriptionFromMeta(lto))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			// A null or a non-ValueLabels object becomes null here and compares unequal.
			return Equals(obj as ValueLabels);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
		/// </returns>
		public override int GetHashCode()
		{
			unchecked
			{
				int hash = m_startIndex * 397 ^ m_labels.Length;
				foreach (var label in m_labels)
				{
					hash = hash * 31 + GetFullDescriptionFromMeta(label).GetHashCode();
				}
				return hash;
			}
		}

		#endregion
	}
}
