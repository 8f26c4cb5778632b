/*
 * Records one series' membership in a cross-section operation: its channel id, whether it is
 * included, and an IsNew flag. Equality and hashing use only ChannelId, compared ignoring case,
 * and IsIncluded; IsNew plays no part.
 */
namespace ZallaRen.Analytics.Analyses.CrossSection
{
    using System;

    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    public sealed class CrossSectionSeriesDefinition : PropertyChangedBase, IManuscriptPropertiesState
    {
        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        private bool m_isIncluded;

        [ManuscriptProperty("Whether to include a series in the cross section model", Default = false)]
        public bool IsIncluded
        {
            get => m_isIncluded;
            set => this.UpdateProperty(ref m_isIncluded, value);
        }

        private bool m_isNew;

        [ManuscriptProperty("Whether the model is automatically added or not", Default = true)]
        public bool IsNew
        {
            get => m_isNew;
            set => this.UpdateProperty(ref m_isNew, value);
        }

        /// <summary>
        /// A plain flag from IManuscriptPropertiesState that plays no part in equality.
        /// </summary>
        public bool HasUnsavedProperties { get; set; }

        /// <summary>
        /// Uses the same case-insensitive comparison as Equals and hashes a null id as empty, so
        /// "Abc" and "ABC" with the same IsIncluded value produce equal hashes, as equal objects
        /// must.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(ChannelId ?? string.Empty) ^
                   IsIncluded.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is CrossSectionSeriesDefinition other))
            {
                return false;
            }

            if (!string.Equals(ChannelId, other.ChannelId, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            if (IsIncluded != other.IsIncluded)
            {
                return false;
            }

            return true;
        }

        public void DoneSettingPropertiesFromSet()
        {
        }
    }
}
