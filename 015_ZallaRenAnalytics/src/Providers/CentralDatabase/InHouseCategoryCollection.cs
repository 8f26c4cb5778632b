/*
 * Holds in-house category names read from XML. Loading clears the list, then adds the text of each
 * direct 'ihcategory' child in document order, duplicates included. Saving is not supported and
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public sealed class InHouseCategoryCollection : List<string>, IXmlLoadSave
    {
        void IXmlLoadSave.LoadFromXml(XElement document)
        {
            Clear();
            foreach (var idhCategory in document.Elements("ihcategory"))
                Add((string)idhCategory);
        }

        void IXmlLoadSave.SaveToXml(XElement document)
        {
            throw new NotSupportedException();
        }
    }
}
