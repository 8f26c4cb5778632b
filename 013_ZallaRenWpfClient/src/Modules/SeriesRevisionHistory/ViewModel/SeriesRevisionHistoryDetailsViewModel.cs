/*
 * Holds the summary line shown above the revision table. Every setter is private and raises change
 * notification through UpdateProperty, so the values change only through Initialize,
 * AddDescription and Clear. HasRevisions is derived from RevisionCount and has no setter, so
 * Initialize raises its change explicitly.
 */
using System;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.SeriesRevisionHistory.ViewModel
{
    /// <summary>
    /// The line above the revision table: the series' description, and for a series with
    /// revisions the times of its first and last revision and how many there are.
    /// </summary>
    public sealed class SeriesRevisionHistoryDetailsViewModel : ViewModelBase
    {
        private string? m_description;
        private DateTime? m_firstRevision;
        private DateTime? m_lastRevision;
        private int m_revisionCount;

        public string? Description
        {
            get => m_description;
            private set => UpdateProperty(ref m_description, value);
        }

        public DateTime? FirstRevision
        {
            get => m_firstRevision;
            private set => UpdateProperty(ref m_firstRevision, value);
        }

        public DateTime? LastRevision
        {
            get => m_lastRevision;
            private set => UpdateProperty(ref m_lastRevision, value);
        }

        public int RevisionCount
        {
            get => m_revisionCount;
            private set => UpdateProperty(ref m_revisionCount, value);
        }

        /// <summary>
        /// For example, Initialize(first, last, 3) makes this true, and Clear makes it false.
        /// </summary>
        public bool HasRevisions => RevisionCount > 0;

        public void Initialize(DateTime? firstRevision, DateTime? lastRevision, int revisionCount)
        {
            FirstRevision = firstRevision;
            LastRevision = lastRevision;
            RevisionCount = revisionCount;
            // HasRevisions has no backing field. Without this notification, bindings to it would
            // keep the old value when the count moves between zero and non-zero.
            OnPropertyChanged(nameof(HasRevisions));
        }

        public void AddDescription(string description)
        {
            Description = description;
        }

        /// <summary>
        /// Clear goes through Initialize so that HasRevisions is notified as well. It leaves no
        /// times, a count of zero and no description.
        /// </summary>
        public void Clear()
        {
            Initialize(null, null, 0);
            Description = null;
        }
    }
}
