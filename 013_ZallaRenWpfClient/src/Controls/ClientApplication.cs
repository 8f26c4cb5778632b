using System.Collections.Generic;
using System.Windows;
using ZallaRen.Common;
using ZallaRen.WpfClient.ClientCommon;
using Unity;

namespace ZallaRen.WpfClient.Controls
{
	/// <summary>
	/// Application of a client program: on startup it reads the command line, runs the bootstrapper
	/// that the program creates and opens the shell on the links given; on exit it disposes the
	/// bootstrapper.
	/// </summary>
	public abstract class ClientApplication : Application
	{
		private IClientBootstrapper m_bootstrapper;

		protected IResolver Resolver { get; private set; }

		protected abstract IClientBootstrapper CreateBootstrapper(CommandLineHandler commandLineHandler);

		protected abstract void OpenShell(IReadOnlyCollection<Mri> links);

		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);

			var commandLineHandler = new CommandLineHandler(e.Args);
			m_bootstrapper = CreateBootstrapper(commandLineHandler);
			m_bootstrapper.Run();
			Resolver = m_bootstrapper.Container.Resolve<IResolver>();

			// Automated credentials are only stored (the bootstrapper stops before the shell), so the
			// run ends there.
			if (commandLineHandler.HasCredentials || commandLineHandler.HasProxyCredentials)
			{
				Shutdown();
				return;
			}

			OpenShell(commandLineHandler.Links);
		}

		/// <summary>
		/// Opens the links of a command line handed over by a later start of the program (once the
		/// shell is open).
		/// </summary>
		public void OpenCommandLine(string[] args)
		{
			if (Resolver != null)
				OpenShell(new CommandLineHandler(args).Links);
		}

		protected override void OnExit(ExitEventArgs e)
		{
			m_bootstrapper?.Dispose();
			base.OnExit(e);
		}
	}
}
