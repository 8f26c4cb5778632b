/*
 * Loads and saves cloneable settings, each paired with its storage directory item, and can be
 * reset.
 */
using ZallaRen.Collections;
using ZallaRen.FileStorage;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.EntityFavorites {
	public interface IRemoteSettingsRepository<TSetting> where TSetting:ICloneable {
		Task<IReadOnlyCollection<Pair<IDirectoryItem, TSetting>>> LoadSettings();

		Task SaveSettings(IReadOnlyCollection<Pair<IDirectoryItem, TSetting>> settings);

		/// <summary>
		/// Runs a repository action for one directory item; the callback gets the item and setting
		/// pair and returns a Boolean.
		/// </summary>
		Task PerformRepositoryAction(IDirectoryItem directoryItem, Func<Pair<IDirectoryItem, TSetting>, Boolean> evaluate);

		void Reset();
	}
}
