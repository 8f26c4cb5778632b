/*
 * Tests whether a directory item counts as used.
 */
using ZallaRen.FileStorage;
using System;

namespace ZallaRen.WpfClient.Modules.FileStore.ViewModels {
	public interface IFileRepositoryFilter {
		Boolean IsUsed(IDirectoryItem item);
	}
}
