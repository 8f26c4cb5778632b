/*
 * Checks that the reserve_mem registry value is large enough, and offers to raise it if not.
 * VerifySettings skips the check entirely in 64-bit processes. Otherwise it opens or creates the
 * key through the injected registry accessor and converts the value to an integer. A value below
 * the minimum, or one that cannot be converted, shows the memory settings dialog and makes the
 * method report false. The dialog writes the minimum back and asks for a restart only when the
 * user confirms. True is returned only for a 64-bit process or when the stored value already meets
 * the minimum.
 */
using System;
using System.Globalization;
using System.Windows;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Utilities;
using ZallaRen.WpfClient;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.Utilities;
using Belnetor.EViews.Modules.MemorySettings.View;
using Belnetor.EViews.Modules.MemorySettings.ViewModel;
using Microsoft.Win32;

namespace Belnetor.EViews.Modules.MemorySettings
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public sealed class MemorySettingsController : IMemorySettingsController
    {
        /// <summary>
        /// This is the threshold for reserve_mem, and also the exact value written back when the
        /// user accepts the dialog.
        /// </summary>
        private const int MinimumMemoryAllocationRequired = 11;
        private const string ReserveMemoryValueName = "reserve_mem";
        
        private const string EViewsKey = @"";

        private readonly IResolver m_resolver;
        private readonly IRegistryAccessor m_registryAccessor;
        private readonly IConverter m_converter;
        private readonly IRuntimeInformation m_runtimeInformation;
        private readonly IModalDialogHost m_dialogHost;
        private readonly IMessageBoxFacade m_messageBoxFacade;
        private readonly ILogger m_logger;

        public MemorySettingsController(
            IResolver resolver,
            ILogger logger,
            IModalDialogHost dialogHost,
            IMessageBoxFacade messageBoxFacade,
            IRegistryAccessor registryAccessor,
            IConverter converter, IRuntimeInformation runtimeInformation)
        {
            m_resolver = resolver;
            m_logger = logger;
            m_dialogHost = dialogHost;
            m_registryAccessor = registryAccessor;
            m_messageBoxFacade = messageBoxFacade;
            m_converter = converter;
            m_runtimeInformation = runtimeInformation;
        }

        bool IMemorySettingsController.VerifySettings()
        {
            if (m_runtimeInformation.Is64BitProcess)
            {
	            return true;
            }

            m_logger.LogDebug("Verifying EViews memory settings");

            using (IRegistryKey key = OpenOrCreateRootKey())
            {
                if (key == null)
                {
                    m_logger.LogDebug("Unable to open or create EViews memory registry key!");
                }
                else
                {
                    // Worked case: a stored "8" converts to 8, which is below 11, so the dialog
                    // appears and false is returned. A value of "11" or more returns true without
                    // any prompt.
                    if (m_converter.TryChangeType(TypeCode.Int32, key.GetValue(ReserveMemoryValueName), out object result))
                    {
                        if ((int)result < MinimumMemoryAllocationRequired)
                        {
                            ShowNotEnoughMemoryAllocatedDialog(key);
                            return false;
                        }

                        return true;
                    }
                    else
                    {
                        // An unconvertible value also prompts, but the method then falls through
                        // to the final false whatever the user chose.
                        ShowNotEnoughMemoryAllocatedDialog(key);
                    }
                }
            }

            return false;
        }

        private IRegistryKey OpenOrCreateRootKey()
        {
            // The key is opened writable so that the dialog can store a new value, and creation is
            // tried only when opening returns null.
            return m_registryAccessor.OpenSubkey(EViewsKey, writable: true) ??
                   m_registryAccessor.CreateSubkey(EViewsKey);
        }

        private void ShowNotEnoughMemoryAllocatedDialog(IRegistryKey key)
        {
            m_logger.LogDebug("About to show reserved memory prompt");

            MemorySettingsViewModel model = m_resolver.Resolve<MemorySettingsViewModel>();
            bool? result = m_dialogHost.ShowDialog(model.View as Window);

            // Only an explicit true writes the value; false or null leaves the registry unchanged.
            if (result == true)
            {
                // The value is stored as an invariant-culture string, not as an integer.
                key.SetValue(ReserveMemoryValueName, MinimumMemoryAllocationRequired.ToString(CultureInfo.InvariantCulture));

                m_messageBoxFacade.ShowDialog(
                    "Please restart EViews for this change to take effect",
                    "Setting changed",
                    MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
            }
        }
    }
}
