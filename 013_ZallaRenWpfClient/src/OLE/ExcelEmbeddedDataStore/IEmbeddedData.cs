/*
 * Describes an embedded data store that loads and saves as XML: its name, sheet, type,
 * target-selection and creation flags, and XML root name.
 */
#nullable enable

using ZallaRen.Communication;

namespace ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore
{
	public interface IEmbeddedData : IXmlLoadSave
	{
		string DataStoreName { get; set; }
		string DataStoreSheetName { get; set; }
		string DataStoreType { get; set; }
		bool CanSelectTarget { get; set; }
		bool NewTarget { get; set; }
		bool IsCreate { get; set; }

		string XmlRootName { get; }
	}
}
