/*
 * File system item that can be renamed, exposing its current name, type, extension and read-only
 * flag.
 */
using System;

namespace ZallaRen.WpfClient.Modules.FileStore.ViewModels {
	public interface IRenameCapableFileSystemItem {
		String CurrentName { get; }
		String ItemType { get; }
		void RenameTo(String targetName);
		Boolean IsReadOnly { get; }
		String FileExtension { get; }
	}
}
