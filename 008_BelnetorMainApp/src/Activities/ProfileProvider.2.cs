/*
 * Builds a bindable list of four connector profiles from settings. The constructor registers one
 * connector configuration setting per profile key and then loads them. It loads again whenever the
 * reset manager raises ReloadConfiguration. Each load replaces Profiles with a new sequence, so
 * observers are notified through the generated property.
 */
using ZallaRen;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Settings2;
using CommunityToolkit.Mvvm.ComponentModel;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belnetor.MainApp.Activities
{
    public sealed partial class ProfileProvider : ObservableObject
    {
        /// <summary>
        /// The position of each key becomes its ProfileId and also selects its registry path.
        /// </summary>
        private static readonly string[] ProfileKeys =
        [
            "Profile0",
            "Profile1",
            "Profile2",
            "Profile3",
        ];

        private readonly ISettingsRepository m_settingsRepository;
        private readonly IResolver m_resolver;

        [ObservableProperty]
        private IEnumerable<Profile> _profiles = Array.Empty<Profile>();

        public ProfileProvider(
            ISettingsRepository settingsRepository,
            IResetManager resetManager,
            IResolver resolver)
        {
            resetManager.ReloadConfiguration += (o, e) => Load();
            this.m_settingsRepository = settingsRepository;
            this.m_resolver = resolver;

            // Profile0 maps to the base Communication\Connector path, and the other keys append
            // their index, so index 2 gives Communication\Connector2.
            ProfileKeys.ForEachWithIndex((profileKey, idx) => m_settingsRepository.RegisterSetting<IConnectorConfiguration, ConnectorConfiguration>(profileKey,
                    SettingsUtilities.CreateRegistrySources(m_resolver, false, @"Communication\Connector" + (idx == 0 ? string.Empty : (object)idx)), default));

            Load();
        }

        private void Load()
        {
            // Select is lazy, so every enumeration of Profiles waits synchronously on each setting
            // load again. An empty user name yields a label such as "Profile1 - Unset".
            Profiles = ProfileKeys.Select((profileKey, idx) =>
            {
                var connector = m_settingsRepository.Load<IConnectorConfiguration>(profileKey).Result;
                return connector.UserName.IsNullOrEmpty()
                    ? new Profile(profileKey + " - Unset", ProfileId.Create(idx))
                    : new Profile(profileKey + ": " + connector.UserName + " " + connector.DefaultServer, ProfileId.Create(idx));
            });
        }
    }

    /// <summary>
    /// An event published via <see cref="IEventAggregator"/> when an activity is initialized and the entire main window becomes visible.
    /// </summary>
    public sealed class VisibleNonPrimaryActivityInitializedEvent : PubSubEvent<object>
    {
    }
}
