/*
 * Builds read-only list properties from a downloaded XML document. LoadFromXml accepts two shapes.
 * One is a ListProperties block that holds serialized analysis properties. The other is a plain
 * entity list, which LoadFromXmlAsEntityList turns into one channel per entity and which is then
 * tagged as a Region list. Both paths fill this object through AnalysisProperties.LoadRecord and
 * then freeze it; after that, reported property changes throw and SaveToXml always refuses.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.EntityList;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;

namespace ZallaRen.Analytics.Lists
{
    /// <summary>
    /// List properties defined in the ListDocument schema.
    /// </summary>
    public sealed class DownloadedListProperties : MyListPropertiesBase, IXmlLoadSave
    {
        /// <summary>
        /// Handed to LoadRecord, which uses it while copying stored values into this object.
        /// </summary>
        readonly IConverter m_converter;

        /// <summary>
        /// Set once by MakeReadOnly and never cleared; OnPropertyChanged checks it to block later
        /// edits.
        /// </summary>
        bool m_isReadOnly;

        public DownloadedListProperties(IConverter converter)
        {
            m_converter = converter;
        }

        /// <summary>
        /// Deserializes the contents of the given XML element.
        /// </summary>
        /// <param name="document">The XML element to read data from.</param>
        public void LoadFromXml(XElement document)
        {
            var analysisPropertiesElement = document.Element(DocumentXmlNamespace + "ListProperties");
            if (analysisPropertiesElement != null)
            {
                var propertiesElement = analysisPropertiesElement.ElementOrThrow(AnalysisProperties.DocumentXmlNamespace + "Properties");
                new AnalysisProperties(Guid.Empty, AnalysisProperties.DeserializeAnalysisProperties(propertiesElement)).LoadRecord(this, m_converter);
            }
            else
            {
                new AnalysisProperties(Guid.Empty, LoadFromXmlAsEntityList(document)).LoadRecord(this, m_converter);
                // These are set after LoadRecord and before MakeReadOnly, because once the object
                // is frozen any change reported through OnPropertyChanged throws.
                KeyType = "Region";
                ListType = "Region";
            }
            MakeReadOnly();
        }

        public static ImmutableSearchTree<string, object> LoadFromXmlAsEntityList(XElement element)
        {
            var entityListDocument = new StaticAttributeEntityList(element);
            var properties = new AnalysisProperties(Guid.Empty, ImmutableSearchTree<string, object>.Empty);

            // Each entity becomes a channel that stores its position as Index and its name as Key.
            // For names A and B, the channels get Index 0 and 1.
            for (int i = 0; i < entityListDocument.EntityNames.Count; i++)
            {
                var analysisChannelProperties = ManuscriptPropertiesBase.CreateChannelProperties(entityListDocument.EntityNames[i]);
                analysisChannelProperties.StoreProperty("Index", i);
                analysisChannelProperties.StoreProperty("Key", entityListDocument.EntityNames[i]);
                var entityDescription = entityListDocument.EntityDescriptions[i];
                // A description is stored only when it is non-null, so channels without one have
                // no KeyDescription entry at all.
                if (entityDescription != null)
                {
                    analysisChannelProperties.StoreProperty("KeyDescription", entityDescription);
                }
                properties.StoreChannelProperties(analysisChannelProperties);
            }

            // The temporary AnalysisProperties exists only to collect channels; its accumulated
            // store is what callers receive.
            return properties.ManuscriptPropertyStore;
        }

        void MakeReadOnly()
        {
            // This guard makes repeat calls do nothing, so the channels are frozen only on the
            // first call.
            if (m_isReadOnly)
            {
                return;
            }
            m_isReadOnly = true;
            // The flag guards only this object's own notifications, so each channel needs its own
            // MakeReadOnly call.
            foreach (var channel in Channels)
            {
                channel.MakeReadOnly();
            }
        }

        /// <summary>
        /// Saving is not supported for downloaded lists.
        /// </summary>
        /// <param name="document">The XML element to write data to.</param>
        public void SaveToXml(XElement document)
        {
            throw new NotSupportedException("Downloaded list properties cannot be saved.");
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Changes made during LoadFromXml pass because the flag is still false. Afterwards, a
            // change throws before any listener is notified.
            if (m_isReadOnly)
            {
                throw new System.InvalidOperationException("Cannot modify read only object.");
            }
            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// The XML namespace for the document schema
        /// </summary>
        public new static XNamespace DocumentXmlNamespace { get; } = "http://schemas.listdocs.example/2021/listdocument";
    }
}
