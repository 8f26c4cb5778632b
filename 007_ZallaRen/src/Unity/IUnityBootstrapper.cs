/*
 * Exposes a Unity dependency-injection container alongside a Run method.
 */
using Unity;

namespace ZallaRen.Unity
{
	public interface IUnityBootstrapper
	{
		IUnityContainer Container { get; }

		void Run();
	}
}
