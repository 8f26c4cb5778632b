/*
 * An update lock released by an explicit Release call, since it is not IDisposable.
 */
namespace ZallaRen.WpfClient.Modules.SeriesEditor.ViewModels
{
    public interface ISimpleUpdateLock
	{
        void Release();
	}
}
