/*
 * Mutable update-check state: when to remind again, whether an update was found, and the last used
 * and skipped version strings.
 */
using System;

namespace ZallaRen.Analytics.AutomaticUpdates
{
    public interface IAutomaticUpdateState
    {
        DateTime RemindAgainAfter { get; set; }
        bool FoundUpdate { get; set; }
        string LastUsedVersion { get; set; }
        string SkipUpdateVersion { get; set; }
    }
}
