using System;
using System.Collections.Generic;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Activities
{
    /// <summary>
    /// State structure for <see cref="ActivityManager"/>.
    /// </summary>
    public interface IActivityManagerState
    {
        /// <summary>
        /// Gets or sets the maximum number of recent files.
        /// </summary>
        int MaxRecentFiles { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether reopening an open application prefers the <see cref="StartActivity"/>;
        /// otherwise prefers displaying the last <see cref="CurrentActivity"/>.
        /// </summary>
        bool PreferStartActivity {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the current activity name
        /// </summary>
        string CurrentActivity {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a non-primary activity that has been designated
        /// as visible at any time
        /// </summary>
        string VisibleNonPrimaryActivity {
            get;
            set;
        }

        /// <summary>
        /// Maps each file to the time it was last used, which lets recent files be sorted by
        /// recency.
        /// </summary>
        IDictionary<Mri, DateTime> RecentlyUsedLocalFiles { get; }

        /// <summary>
        /// Pinned files are kept apart from recent ones and keyed the same way.
        /// </summary>
        IDictionary<Mri, DateTime> PinnedFiles { get; }
    }
}
