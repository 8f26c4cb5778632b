/*
 * Loads and saves favorites settings against a storage directory item; Save also hands back a
 * settings instance asynchronously.
 */
using ZallaRen.FileStorage;
using ZallaRen.Settings2;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.ChartSizeCommon {
	public interface IFavoritesSettingsRepository<T> where T : ISettings {
		Task<T> Load(IDirectoryItem directoryItem);

		Task<T> Save(IDirectoryItem directoryItem, T settings);
	}
}
