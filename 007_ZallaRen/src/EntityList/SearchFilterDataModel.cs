using System.Xml.Linq;
using ZallaRen.Common;

namespace ZallaRen.EntityList
{
    /// <summary>
    /// A search filter as it is used and stored: its entity list, whether it includes or excludes
    /// what the list holds, whether it is switched off, its name and where it is stored.
    /// </summary>
    public sealed class SearchFilterDataModel : ISearchFilterDataModel
    {
        public SearchFilterDataModel(IEntityListDataModel entityList, bool isInclude = true)
        {
            EntityList = entityList;
            IsInclude = isInclude;
            FilterName = entityList.Name;
        }

        public bool IsInclude { get; set; }

        public bool IsDisabled { get; set; }

        public string FilterName { get; set; }

        public Mri Source { get; set; }

        public Mri VirtualPath { get; set; }

        public IEntityListDataModel EntityList { get; set; }

        public void SaveToXml(XElement document)
        {
            var ns = document.Name.Namespace;
            document.SetAttributeValue(ns + "FilterName", FilterName);
            document.SetAttributeValue(ns + "IsInclude", IsInclude);
            document.SetAttributeValue(ns + "IsDisabled", IsDisabled);
            var list = new XElement(ns + "EntityList");
            EntityList.SaveToXml(list);
            document.Add(list);
        }
    }
}
