/*
 * States of a proxy test: not started, running, and three outcomes.
 */
namespace ZallaRen.WpfClient.Modules.ProxyTester
{
	public enum TesterState
	{
		Initial,
		Running,
		FoundSetting,
		FoundNoSetting,
		FoundNoSettingButProbablyProxy
	}
}
