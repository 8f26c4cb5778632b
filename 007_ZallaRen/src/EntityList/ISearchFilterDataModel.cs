/*
 * A named, mutable search filter that can be marked include or disabled, wrapping an entity list
 * model with its source and virtual paths.
 */
using ZallaRen.Common;
using System.Xml.Linq;

namespace ZallaRen.EntityList
{
    public interface ISearchFilterDataModel
    {
        bool IsInclude { get; set; }

        bool IsDisabled { get; set; }

        string FilterName { get; set; }
        
        Mri Source { get; set; }

        Mri VirtualPath { get; set; }

        IEntityListDataModel EntityList { get; set; }

        void SaveToXml(XElement document);
    }
}
