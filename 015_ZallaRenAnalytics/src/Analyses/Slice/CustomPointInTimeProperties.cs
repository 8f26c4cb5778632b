using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Slice
{
    /// <summary>
    /// Custom point in time
    /// </summary>
    public sealed class CustomPointInTimeProperties : PropertyChangedBase, IViewModelNewItem, IEditableObject, IDataErrorInfo
    {
        /// <summary>
        /// The candidate holds the raw text being typed, and m_pointInTime holds the parsed value.
        /// </summary>
        private PointInTime m_pointInTime = null;
        private bool m_isNewItem = false;
        private string m_pointInTimeCandidate = null;
        private bool m_isBeingEdited = false;

        /// <summary>
        /// Indicates an empty UI instance
        /// </summary>
        public bool IsNew { get; set; } = true;

        /// <summary>
        /// Creates a new instance of the <see cref="CustomPointInTimeProperties"/> class.
        /// </summary>
        public CustomPointInTimeProperties()
        {
            ChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
        }

        /// <summary>
        /// The channel id for the slice definition.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string? ChannelId { get; set; }

        /// <summary>
        /// The point in time
        /// </summary>
        [ManuscriptProperty("The point in time", Default = null)]
        public PointInTime? PointInTime
        {
            get { return m_pointInTime; }
            set { UpdateProperty(ref m_pointInTime, value, nameof(PointInTime)); }
        }

        /// <summary>
        /// Raises the <see cref="PropertyChangedBase.PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the changed property</param>
        protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // The PointInTimeCandidate getter falls back to formatting PointInTime, so a change to
            // PointInTime must also notify the candidate for bound text to refresh. The nested
            // call uses another name, so it stops after one level.
            if (propertyName == nameof(PointInTime))
            {
                OnPropertyChanged(nameof(PointInTimeCandidate));
            }
        }

        //From IViewModelNewItem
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
            // An item counts as changed as soon as a point in time is set.
            if (m_pointInTime == null)
            {
                return false;
            }

            return true;
        }

        //From IEdiatbleObject
        /// <summary>
        /// Gets if the item is in edit mode
        /// </summary>
        public bool IsBeingEdited
        {
            get { return m_isBeingEdited; }
            private set { UpdateProperty(ref m_isBeingEdited, value, nameof(IsBeingEdited)); }
        }

        /// <summary>
        /// Begin edit event
        /// </summary>
        public void BeginEdit()
        {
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
            // Only a new row that has received a value stops being new. A row edited but left
            // empty stays new.
            if (IsNewItem && HasChanges())
            {
                IsNewItem = false;
            }
        }

        //From IDataErrorInfo
        /// <summary>
        /// The point in time as text being edited
        /// </summary>
        public string PointInTimeCandidate
        {
            get
            {
                // Until text has been typed, the stored value is shown in the current culture.
                // Once a candidate exists, even an empty string, the typed text wins.
                if (m_pointInTimeCandidate == null && PointInTime != null)
                {
                    return PointInTime.ToString(CultureInfo.CurrentCulture);
                }

                return m_pointInTimeCandidate;
            }
            set { UpdateProperty(ref m_pointInTimeCandidate, value, nameof(PointInTimeCandidate)); }
        }

        /// <summary>
        /// Not used
        /// </summary>
        public string Error => string.Empty;

        /// <summary>
        /// Validation errors when editing point in time candidate
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // Reading this indexer has a side effect: a successful parse of the candidate is
                // stored into PointInTime.
                if (columnName == nameof(PointInTimeCandidate))
                {
                    // Null or empty text is reported as valid and leaves PointInTime unchanged.
                    if (string.IsNullOrEmpty(m_pointInTimeCandidate))
                    {
                        return string.Empty;
                    }
                    else
                    {
                        try
                        {
                            // Parsed with the current culture, the same culture the getter formats
                            // with.
                            PointInTime = new PointInTime(m_pointInTimeCandidate, CultureInfo.CurrentCulture);
                        }
                        catch (ArgumentOutOfRangeException e)
                        {
                            // The three parse failures become the message shown to the user. Any
                            // other exception type propagates.
                            return e.Message;
                        }
                        catch (OverflowException e)
                        {
                            return e.Message;
                        }
                        catch (FormatException e)
                        {
                            return e.Message;
                        }
                    }
                }

                return string.Empty;
            }
        }
    }
}
