/*
 * Asks for an item name, given the current name, the name type and a help topic; the set of
 * existing folder names is optional and defaults to null.
 */
using ZallaRen.Common;
using System;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.FileStore.ViewModels {
	public interface IFileSystemItemNameController {
		string GetName(string currentName, string nameType, string helpTopic, HashSet<String> currentFolderNames = null);
	}
}
