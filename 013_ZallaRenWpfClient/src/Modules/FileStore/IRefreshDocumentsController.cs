/*
 * Refreshes documents under a directory item in a storage repository and reports a Boolean.
 */
using ZallaRen.FileStorage;
using System;

namespace ZallaRen.WpfClient.Modules.FileStore {
	public interface IRefreshDocumentsController {
		Boolean Refresh(IDirectoryItem directoryItem, IStorageRepository storageRepository);
	}
}
