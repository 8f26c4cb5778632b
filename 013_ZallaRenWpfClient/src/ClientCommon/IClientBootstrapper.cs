/*
 * Startup contract that exposes the Unity container, resets user and proxy credentials, and runs
 * the client. It implements IDisposable.
 */
using System;
using System.Windows;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.ClientCommon;

public interface IClientBootstrapper : IDisposable
{
	global::Unity.IUnityContainer Container { get; }

	void ResetCredentials(string username, string password);

	void ResetProxyCredentials(string proxyUsername, string proxyPassword);

	void Run();
}
