using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Analytics.Document;
using ZallaRen.Common;

namespace Belnetor.Excel.Modules.Document
{
    /// <summary>
    /// Loads a Quanovel document from the file store, and its data model from the document XML.
    /// </summary>
    public interface IManuscriptDataLoader
    {
        Task<ManuscriptDataModel.ManuscriptLoadData> LoadDocument(Mri path);

        Task<XDocument> LoadDocumentXml(Mri path);

        Task<ManuscriptDataModel> LoadFromXml(XDocument document);
    }
}
