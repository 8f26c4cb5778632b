/*
 * Names an embedded data store, its sheet and its type, with target and creation flags and a
 * get-only XML root name.
 */
namespace ZallaRen.Analytics.ExcelEmbeddedDataStore
{
    public interface IEmbeddedData : Communication.IXmlLoadSave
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
