/*
 * Sets up the WPF application object for the add-in. The static constructor runs once per process
 * and sets logging, WPF language and two networking switches. The instance constructor loads the
 * shared style dictionaries, keeps the application alive until Shutdown is called and hooks two
 * global handlers. A class handler on every Window counts clicks on elements that carry usage
 * metadata, resolving the counter from the container on first use. Unhandled dispatcher exceptions
 * are suppressed only when they are SerializationExceptions.
 */
using System;
using System.Reflection;
using System.Runtime;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Utilities;
using log4net;
using Microsoft.Win32;
using Prism.Ioc;

namespace Belnetor.Excel
{
    public class App : Application
    {
        private static readonly ILog Logger;
        private IUsageCounter m_usageCounter;

        /// <summary>
        /// Runs before the first App instance is created, so both AppContext switches are set
        /// before later networking code reads them. Setting them to false leaves strong
        /// cryptography and the ServicePointManager protocol choice for WCF turned on.
        /// </summary>
        static App()
        {
            Logger = LogManager.GetLogger(typeof(App));
            
            CultureUtilities.InitializeWpfLanguageProperty();
	        AppContext.SetSwitch("Switch.System.ServiceModel.DisableUsingServicePointManagerSecurityProtocols", false);
	        AppContext.SetSwitch("Switch.System.Net.DontEnableSchUseStrongCrypto", false);
        }
        
        public App()
        {
            ResourceAssembly = typeof(App).Assembly;
            // With OnExplicitShutdown, closing windows never ends the application; it keeps
            // running until Shutdown is called.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            // When keys repeat, a dictionary added later wins over an earlier one, so the order of
            // these lines decides which style applies.
            var mergedDictionaries = Resources.MergedDictionaries;
            mergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/ZallaRen.WpfClient;component/Resources/Icons.xaml", UriKind.Relative) });
            mergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/ZallaRen.WpfClient;component/BelnetorStyle/StandardControls.xaml", UriKind.Relative) });
            mergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/ZallaRen.WpfClient;component/BelnetorStyle/ApplicationStyle.xaml", UriKind.Relative) });
            mergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/ZallaRen.WpfClient;component/BelnetorStyle/Belnetor.TelerikStyles.xaml", UriKind.Relative) });
            mergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/ZallaRen.WpfClient;component/Resources/Default.xaml", UriKind.Relative) }); // Overrides StandardControls.xaml
            mergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/ZallaRen.WpfClient;component/Resources/CommonChartStyles.xaml", UriKind.Relative) });
            mergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/ZallaRen.WpfClient;component/src/Themes/PresentationTemplates.xaml", UriKind.Relative) });
            mergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/ZallaRen.WpfClient;component/src/Themes/BrowserTemplates.xaml", UriKind.Relative) });
            DispatcherUnhandledException += HandleUnhandledExceptions;
            // This is a class handler, so it fires for a preview mouse-down in any Window before
            // the clicked element sees the event. It never marks the event handled.
            EventManager.RegisterClassHandler(typeof(Window), UIElement.PreviewMouseDownEvent, new MouseButtonEventHandler(OnPreviewMouseDown));
        }
        
        
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is DependencyObject dependency) {
                var usageCounterSource = Usage.GetCounter(dependency);
                // A click is counted only when the original source has both a counter and a suffix
                // set; clicks on any other element do nothing.
                if (usageCounterSource != null) {
                    var suffix = Usage.GetSuffixOrNull(dependency);
                    if (suffix != null) {
                        // The counter is resolved on the first counted click and then reused,
                        // which keeps the container out of the way for clicks that are not
                        // counted.
                        if (m_usageCounter == null) {
                            m_usageCounter = ContainerLocator.Container.Resolve<IUsageCounter>();
                        }
                        m_usageCounter.Increment(usageCounterSource, suffix);
                    }
                }
            }
        }
        
        
        private void HandleUnhandledExceptions(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Only a SerializationException is logged and marked handled. Any other exception
            // leaves Handled false and follows WPF's default unhandled-exception behaviour.
            var se = e.Exception as SerializationException;
            if (se != null)
            {
                Logger.Warn("Detected and supressed a SerializationException", se);
                e.Handled = true;
            }
        }
    }
}
