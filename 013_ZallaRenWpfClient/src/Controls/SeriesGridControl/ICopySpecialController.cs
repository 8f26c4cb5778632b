/*
 * Shows a copy-special dialog and returns a CopySpecialInstruction. The overloads take a date
 * range with metadata, metadata alone, ordinal metadata, or just a document path with an optional
 * display-only flag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

using ZallaRen.WpfClient.Settings;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.Modules.AdditionalMetadataSelector;
using ZallaRen.WpfClient.Controls.SeriesGridControl;

namespace ZallaRen.WpfClient.Controls.SeriesGridControl;

public interface ICopySpecialController
{
	CopySpecialInstruction Show(DateTime fromDate, DateTime toDate, ICollection<MetaAttributeCollection> meta, Mri documentPath, bool talrotroData);

	CopySpecialInstruction Show(ICollection<MetaAttributeCollection> meta, Mri documentPath, bool talrotroData);

	/// <summary>
	/// ShowOrdinal takes the same parameter types as the date-free Show overload, so only the
	/// method name tells the two apart.
	/// </summary>
	CopySpecialInstruction ShowOrdinal(ICollection<MetaAttributeCollection> meta, Mri documentPath, bool talrotroData);

	/// <summary>
	/// Data that may only be displayed can't be copied as a data set.
	/// </summary>
	CopySpecialInstruction Show(Mri documentPath, bool talrotroData, bool containsDisplayOnlyData = false);
}
