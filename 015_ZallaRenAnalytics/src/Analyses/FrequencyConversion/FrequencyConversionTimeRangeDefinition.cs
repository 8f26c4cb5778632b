using System.ComponentModel;

using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.FrequencyConversion
{
	/// <summary>
	/// Properties keeper for custom time ranges.
	/// </summary>
	public sealed class FrequencyConversionTimeRangeDefinition : PropertyChangedBase, IViewModelNewItem, IEditableObject
	{
		private PointInTime m_startTime = PointInTime.Empty;
		private PointInTime m_endTime = PointInTime.Empty;
		private bool m_isNewItem;

		/// <summary>
		/// Channel id.
		/// </summary>
		[ManuscriptChannelIdProperty]
		public string ChannelId { get; set; }

		/// <summary>
		/// The weight start time.
		/// </summary>
		[ManuscriptProperty("The weight start time")]
		public PointInTime StartTime
		{
			get { return m_startTime; }
			set { UpdateProperty(ref m_startTime, value); }
		}

		/// <summary>
		/// The weight end time.
		/// </summary>
		[ManuscriptProperty("The weight end time")]
		public PointInTime EndTime
		{
			get { return m_endTime; }
			set { UpdateProperty(ref m_endTime, value); }
		}

		/// <summary>
		/// Gets or sets whether or not the item was recently added to the collection.
		/// </summary>
		public bool IsNewItem
		{
			get { return m_isNewItem; }
			set { UpdateProperty(ref m_isNewItem, value); }
		}

		/// <summary>
		/// Initializes a new instance of the FrequencyConversionTimeRangeDefinition class.
		/// </summary>
		public FrequencyConversionTimeRangeDefinition()
		{
			// Every new range gets its own channel id at construction, so items added to a
			// collection are told apart without further setup.
			ChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
		}

		/// <summary>
		/// Gets a value indicating whether the item is in edit mode.
		/// </summary>
		public bool IsBeingEdited { get; private set; }

		#region IEditableObject implementation

		void IEditableObject.BeginEdit()
		{
			IsBeingEdited = true;
		}

		void IEditableObject.CancelEdit()
		{
			// Cancelling only leaves edit mode; IsNewItem is left as it was.
			IsBeingEdited = false;
		}

		void IEditableObject.EndEdit()
		{
			IsBeingEdited = false;

			// A new item stays marked new until an edit ends with at least one time set; an edit
			// that leaves both times empty keeps it new.
			if (IsNewItem && HasChanges())
			{
				IsNewItem = false;
			}
		}
		#endregion

		/// <summary>
		/// Whether the there are any changed defined.
		/// </summary>
		private bool HasChanges()
		{
			// Consider having no data as not changed list members.
			if (m_startTime.IsEmpty && m_endTime.IsEmpty)
			{
				// Both bounds empty counts as untouched; one set bound is enough to count as
				// changed.
				return false;
			}
			return true;
		}
	}
}
