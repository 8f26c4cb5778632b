/*
 * Sets up client error logging and hands the base ClientApplication two overrides. Opening the
 * shell goes to the resolved activity manager, and startup goes to a Bootstrapper built from the
 * command-line handler.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZallaRen.Common;
using ZallaRen.Diagnostic;
using ZallaRen.Logging.Log4Net;
using ZallaRen.WpfClient.ClientCommon;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Startup;

namespace Belnetor.MainApp;

[Guid("41238E13-3138-4FBF-B59D-921BEA200559")]
public sealed partial class App : ClientApplication
{
    public App()
    {
        ApplicationLogging.ConfigureClientLogging("Quanovel.err.log");
    }

    /// <summary>
    /// The links pass through unchanged; whichever IActivityManager is registered with Resolver
    /// decides how the shell opens them.
    /// </summary>
    protected override void OpenShell(IReadOnlyCollection<Mri> links)
    {
        Resolver.Resolve<IActivityManager>().OpenShell(links);
    }

    protected override IClientBootstrapper CreateBootstrapper(CommandLineHandler commandLineHandler)
    {
        return new Bootstrapper(commandLineHandler);
    }
}
