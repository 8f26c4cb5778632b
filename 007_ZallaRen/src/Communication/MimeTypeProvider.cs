/*
 * Maps a file id's extension to a MIME type from a fixed table, falling back to
 * application/octet-stream.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZallaRen.Communication
{
	/// <summary>
	/// The MIME type of a stored file by the extension of its id.
	/// </summary>
	public sealed class MimeTypeProvider : IMimeTypeProvider
	{
		/// <summary>
		/// Keys include the leading dot, as Path.GetExtension returns it, and are compared without
		/// regard to case.
		/// </summary>
		private static readonly Dictionary<string, string> MimeTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{ ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
			{ ".xlsm", "application/vnd.ms-excel.sheet.macroEnabled.12" },
			{ ".xls", "application/vnd.ms-excel" },
			{ ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
			{ ".pptx", "application/vnd.openxmlformats-officedocument.presentationml.presentation" },
			{ ".csv", "text/csv" },
			{ ".txt", "text/plain" },
			{ ".xml", "application/xml" },
			{ ".json", "application/json" },
			{ ".pdf", "application/pdf" },
			{ ".zip", "application/zip" },
			{ ".png", "image/png" },
			{ ".jpg", "image/jpeg" },
			{ ".svg", "image/svg+xml" },
		};

		public string GetMimeTypeFromFileId(string fileId)
		{
			// A null id is read as empty and so has no extension. For example, "Report.XLSX" finds
			// the spreadsheet type, while "data.tar.gz" looks up ".gz" and gets the fallback.
			return MimeTypes.TryGetValue(Path.GetExtension(fileId ?? string.Empty), out var mimeType) ? mimeType : "application/octet-stream";
		}
	}
}
