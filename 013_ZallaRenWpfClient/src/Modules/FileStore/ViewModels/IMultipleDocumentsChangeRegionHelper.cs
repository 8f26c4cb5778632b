/*
 * Changes the region of several documents, optionally as duplicates, returning a nullable result.
 */
using ZallaRen.Common;
using System;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.FileStore.ViewModels {
	public interface IMultipleDocumentsChangeRegionHelper {
		Boolean? ChangeRegion(IList<Mri> files, Boolean duplicate);
	}
}
