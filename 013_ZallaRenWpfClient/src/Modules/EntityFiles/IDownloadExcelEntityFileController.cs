/*
 * Downloads an entity file by id, given the MIME type it is expected to have.
 */
using System;

using ZallaRen.Common;

namespace ZallaRen.WpfClient.Modules.EntityFiles {
	public interface IDownloadExcelEntityFileController {
		void DownloadFile(String fileId, String expectedMimeType);
	}

	
}
