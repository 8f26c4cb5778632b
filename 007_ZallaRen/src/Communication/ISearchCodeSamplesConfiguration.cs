/*
 * Read-only configuration holding one value: the web API server URL.
 */
namespace ZallaRen.Communication
{
	public interface ISearchCodeSamplesConfiguration
	{
		string WebApiServerUrl { get; }
	}
}
