/*
 * Keeps the update check's state between runs: when to remind again, whether an update was found,
 * the last version used and a version to skip. Each property is read and written through the
 * settings base.
 */
using System;
using ZallaRen.Settings2;

namespace ZallaRen.Analytics.AutomaticUpdates
{
    /// <summary>
    /// The update check's state, kept between runs.
    /// </summary>
    public sealed class AutomaticUpdateState : SettingsBase, IAutomaticUpdateState
    {
        [Setting]
        public DateTime RemindAgainAfter
        {
            // With nothing stored this gives default(DateTime), that is DateTime.MinValue, rather
            // than null.
            get => GetValue<DateTime?>() ?? default;
            set => SetValue(value);
        }

        [Setting(false)]
        public bool FoundUpdate
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        [Setting("")]
        public string LastUsedVersion
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        [Setting("")]
        public string SkipUpdateVersion
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
    }
}
