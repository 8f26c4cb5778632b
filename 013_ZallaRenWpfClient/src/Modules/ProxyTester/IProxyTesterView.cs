/*
 * A proxy tester view bound to ProxyTesterViewModel, which closes its dialog as accepted or not.
 */
namespace ZallaRen.WpfClient.Modules.ProxyTester
{
	public interface IProxyTesterView : IView<ProxyTesterViewModel>
	{
		void CloseDialog(bool accept);
	}
}
