using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using System.ComponentModel;
using System.Globalization;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Slice
{
    /// <summary>
    /// Custom slice
    /// </summary>
    public class CustomSlicePeriod : PropertyChangedBase, IViewModelNewItem, IEditableObject
    {
        private bool m_isNewItem;
        /// <summary>
        /// The bounds start at PointInTime.Empty rather than null, and HasChanges compares against
        /// Empty.
        /// </summary>
        private PointInTime m_startTime = PointInTime.Empty;
        private PointInTime m_endTime = PointInTime.Empty;

        /// <summary>
        /// Creates a new instance of the <see cref="CustomSlicePeriod"/> class.
        /// </summary>
        public CustomSlicePeriod()
        {
            ChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
        }

        /// <summary>
        /// The channel id for the slice definition.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string? ChannelId { get; set; }

        /// <summary>
        /// The start of the period
        /// </summary>
        [ManuscriptProperty("The start point of the period", Default = null)]
        public PointInTime StartTime
        {
            get { return m_startTime; }
            set { UpdateProperty(ref m_startTime, value, nameof(StartTime)); }
        }

        /// <summary>
        /// The end of the period
        /// </summary>
        [ManuscriptProperty("The end point of the period", Default = null)]
        public PointInTime EndTime
        {
            get { return m_endTime; }
            set { UpdateProperty(ref m_endTime, value, nameof(EndTime)); }
        }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The null checks cover bounds assigned null through the setters. These print as
            // "Null".
            string start = StartTime != null ? StartTime.ToString(CultureInfo.CurrentCulture) : "Null";
            string end = EndTime != null ? EndTime.ToString(CultureInfo.CurrentCulture) : "Null";

            // Produces "start - end", for example "Null - Null" when both bounds are null.
            return start + " - " + end;
        }

        /// <summary>
        ///  gets or sets a value indicating whether the item in the list is new.
        /// </summary>
        public bool IsNewItem
        {
            get { return m_isNewItem; }
            set { UpdateProperty(ref m_isNewItem, value, nameof(IsNewItem)); }
        }

        private bool HasChanges()
        {
            // A period counts as changed once either bound differs from Empty.
            if (PointInTime.Empty.Equals(m_startTime) && PointInTime.Empty.Equals(m_endTime))
            {
                return false;
            }

            return true;
        }

        //From IEdiatbleObject
        /// <summary>
        /// Gets if the item is in edit mode
        /// </summary>
        public bool IsBeingEdited { get; private set; }

        /// <summary>
        /// Begin edit event
        /// </summary>
        public void BeginEdit()
        {
            // IsBeingEdited is a plain auto-property here, so no change notification is raised.
            IsBeingEdited = true;
        }

        /// <summary>
        /// Cancel edit event
        /// </summary>
        public void CancelEdit()
        {
            IsBeingEdited = false;
        }

        /// <summary>
        /// End edit event
        /// </summary>
        public void EndEdit()
        {
            IsBeingEdited = false;
            // A new row stays new until at least one bound has been given a value.
            if (IsNewItem && HasChanges())
            {
                IsNewItem = false;
            }
        }
    }
}
