using System.Collections.Generic;
using System.Windows;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Settings;

namespace ZallaRen.WpfClient.Modules.EntityBrowser
{
    /// <summary>
    /// The saved state of an entity browser (its selected tree node, tree height and series list
    /// columns), registered as registry settings under the key of each browser that uses it.
    /// </summary>
    public sealed class EntityBrowserSettings : SettingsViewModel, IEntityBrowserState
    {
        public EntityBrowserSettings(ILogger logger, ISettingsMetadata metadata, ISettingsSource settingsSource)
            : base(logger, metadata, settingsSource, true)
        {
        }

        [Setting("")]
        public string SelectedNode
        {
            get => (string)GetValue(nameof(SelectedNode));
            set => SetValue(value, nameof(SelectedNode));
        }

        [Setting("*")]
        public GridLength TreeHeight
        {
            get => (GridLength)GetValue(nameof(TreeHeight));
            set => SetValue(value, nameof(TreeHeight));
        }

        [Setting(0)]
        public int Version
        {
            get => (int)GetValue(nameof(Version));
            set => SetValue(value, nameof(Version));
        }

        public IDictionary<string, double> ColumnWidth { get; } = new Dictionary<string, double>();

        public IList<string> ColumnDefinitions { get; } = new List<string>();

        /// <summary>The layout version that a state saved by this version carries.</summary>
        private const int CurrentVersion = 1;

        /// <summary>
        /// A state saved by an older version drops its stored series list columns, so the list
        /// opens with the current default columns; the state then carries the current version.
        /// </summary>
        public static void ApplyVersionAdjustmentsOnState(IEntityBrowserState state)
        {
            if (state.Version >= CurrentVersion)
            {
                return;
            }

            state.ColumnDefinitions.Clear();
            state.ColumnWidth.Clear();
            state.Version = CurrentVersion;
        }
    }
}
