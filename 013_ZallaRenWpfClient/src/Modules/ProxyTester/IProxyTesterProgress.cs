/*
 * Progress sink for proxy testing that signals when all tasks are done and exposes whether a
 * cancel is pending.
 */
namespace ZallaRen.WpfClient.Modules.ProxyTester
{
	public interface IProxyTesterProgress
	{
		void AllTasksDone();
		bool IsCancelPending { get; }
	}
}
