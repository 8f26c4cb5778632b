/*
 * Maps a file id to the local file it should be stored as.
 */
using System;
using System.IO;

namespace ZallaRen.WpfClient.Modules.EntityFiles {
	public interface IExcelLocalFileNameProvider {
		FileInfo GetLocalFileName(String fileId);
	}

}
