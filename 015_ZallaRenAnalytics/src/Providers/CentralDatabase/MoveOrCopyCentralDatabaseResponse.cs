/*
 * Extends the base response parsing with two move/copy flags. Skipped is true only when a
 * 'skipped' attribute parses as true, and SourceNotFound is true when the server message is
 * exactly 'NOT FOUND'.
 */
using System.Xml.Linq;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public sealed class MoveOrCopyCentralDatabaseResponse : CentralDatabaseResponse
    {
        public bool Skipped { get; private set; }

        public bool SourceNotFound { get; private set; }

        public override void LoadFromXml(XElement document)
        {
            base.LoadFromXml(document);
            Skipped = (bool?)document.Attribute("skipped") == true;
            SourceNotFound = ServerMessage == "NOT FOUND";
        }
    }
}
