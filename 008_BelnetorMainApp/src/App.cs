using System;
using System.Collections.Generic;
using System.Windows;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Logging;
using ZallaRen.Logging.Log4Net;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.ClientCommon;
using Belnetor.MainApp.Activities;

namespace Belnetor.MainApp
{
    [System.Runtime.InteropServices.Guid("41238E13-3138-4FBF-B59D-921BEA200559")]
    public sealed partial class App : ClientApplication
    {
        public App()
        {
            // Logging is configured in the constructor, before the base class creates the
            // bootstrapper, so errors during startup and command-line handling are written to this
            // file.
            ApplicationLogging.ConfigureClientLogging("Quanovel.err.log");
        }

        /// <summary>
        /// Opens the main window on the given data links, which may be empty.
        /// </summary>
        protected override void OpenShell(IReadOnlyCollection<Mri> links)
        {
            this.Resolver.Resolve<IActivityManager>().OpenShell(links);
        }

        /// <summary>
        /// Raised when Windows asks whether the session may end (log off or shut down); a handler
        /// that sets Cancel keeps it running.
        /// </summary>
        public event SessionEndingCancelEventHandler? QueryEndSession;

        /// <summary>
        /// Raised when the session ends, once no handler of <see cref="QueryEndSession"/> kept it.
        /// </summary>
        public event EventHandler? EndSession;

        protected override void OnSessionEnding(SessionEndingCancelEventArgs e)
        {
            base.OnSessionEnding(e);
            QueryEndSession?.Invoke(this, e);
            if (!e.Cancel)
            {
                EndSession?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override IClientBootstrapper CreateBootstrapper(CommandLineHandler commandLineHandler)
        {
            return new Bootstrapper(commandLineHandler);
        }
    }
}
