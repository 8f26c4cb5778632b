/*
 * Parses an Atom 1.0 feed from an XML element into a SyndicationFeed exposed through Feed. The
 * type is load-only, and Feed stays null until LoadFromXml runs.
 */
using System;
using System.ServiceModel.Syndication;
using System.Xml;
using System.Xml.Linq;
using ZallaRen.Communication;

namespace ZallaRen.WpfClient.Communication
{
    public sealed class NewsfeedItem : IXmlLoadSave
    {
        public SyndicationFeed Feed { get; private set; }

        public void LoadFromXml(XElement document)
        {
            var formatter = new Atom10FeedFormatter();
            using (XmlReader reader = document.CreateReader())
            {
                formatter.ReadFrom(reader);
            }
            Feed = formatter.Feed;
        }

        public void SaveToXml(XElement document)
        {
            throw new NotSupportedException();
        }
    }
}
