/*
 * Shows file store dialogs for saving, for opening one or several documents, for opening
 * read-only, for choosing a file to publish and for choosing documents whose charts are uploaded.
 * Results come back as Mri paths.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient.Utilities;
using System;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.FileStore {
	public interface IFileStoreController {
		/// <summary>
		/// dependencies and fullPath are optional and default to null.
		/// </summary>
		DocumentSaveResult ShowSaveDialog(String defaultExtension, DialogFilter[] localFilters, Mri initialDirectory, DocumentSaveData saveData, IReadOnlyCollection<Mri> dependencies = null, Mri fullPath = null);

		/// <summary>
		/// params lets callers list filters directly or pass none.
		/// </summary>
		IReadOnlyCollection<Mri> ShowOpenDialog(String defaultExtension, params DialogFilter[] localFilters);
		IReadOnlyCollection<Mri> ShowReadOnlyOpenDialog(String defaultExtension, DialogFilter[] localFilters);
		/// <summary>
		/// operation defaults to "Open", local files are allowed by default, and the server-only
		/// switch is off unless set.
		/// </summary>
		Mri ShowOpenSingleFileDialog(String defaultExtension, DialogFilter[] localFilters, Boolean allowHistory, String operation = "Open", Boolean allowLocalFiles = true, Boolean onlyQuanovelServer = false);
		Mri ShowSelectFileToPublishDialog(String defaultExtension);
		/// <summary>
		/// Picks the documents whose charts are uploaded.
		/// </summary>
		IReadOnlyCollection<Mri> ShowUploadChartDialog(String defaultExtension, DialogFilter[] localFilters);
	}
}
