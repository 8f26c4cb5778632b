/*
 * Model over an entity list, adding a name, a plain and a translated description, and an
 * asynchronously built value description. It also supports equivalence checks against another
 * model, saving to XML and matching an attribute id and value id.
 */
using ZallaRen.Common.Translations;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ZallaRen.EntityList
{
    public interface IEntityListDataModel
    {  
        string Name { get; }
        string Description { get; }
        StringWithTranslation DescriptionWithTranslation { get; }
        Task<string> GetValueDescription();
        IEntityList EntityList { get; }

        bool IsEquivalentTo(IEntityListDataModel other);

        void SaveToXml(XElement document);

        bool IsMatch(string attributeId, string valueId);
    }
}
