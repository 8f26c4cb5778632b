/*
 * Confirmation dialogs for deleting, renaming or cutting file store items that other documents
 * refer to. Each dialog takes the referring documents and a directory flag and returns a nullable
 * answer.
 */
using ZallaRen.FileStorage;
using System;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.FileStore {
	public interface IConfirmDeleteDialogController {
		/// <summary>
		/// Only this call takes canRecycle and canAffectChildren; canAffectChildren defaults to
		/// false.
		/// </summary>
		Boolean? ShowDialog(IReadOnlyCollection<ReferringFileItem> referringDocuments, Boolean isDirectory, Boolean canRecycle, String directoryName, Boolean canAffectChildren = false);
		Boolean? ShowRenameDialog(IReadOnlyCollection<ReferringFileItem> referringDocuments, Boolean isDirectory, String directoryName);
		Boolean? ShowCutDialog(IReadOnlyCollection<ReferringFileItem> referringDocuments, Boolean isDirectory, String directoryName);
		Boolean ShouldAffectChildren { get; }
	}
}
