/*
 * Holds a list definition read from XML and raises a notification on each property change until
 * the object is frozen. LoadFromXml accepts two layouts: a ListProperties wrapper around a
 * serialized property tree, or an entity list that LoadFromXmlAsEntityList turns into one channel
 * entry per entity. In both cases an AnalysisProperties wrapper copies the tree into this object
 * through LoadRecord with the stored converter. Loading ends by making this object and each of its
 * channels read-only, after which OnPropertyChanged throws. SaveToXml always throws
 * NotSupportedException, so the class only loads.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Analytics.Document;
using ZallaRen.Collections;
using ZallaRen.Communication;
using ZallaRen.EntityList;
using ZallaRen.FileStorage;
using ZallaRen.Utilities;
using System;
using ZallaRen.Common;
using ZallaRen.Common.Collections;

namespace ZallaRen.Analytics.Lists
{
    /// <summary>
    ///     Class for containing list parameters.
    ///     This class contains input parameters used to build list objects
    ///     in list editor.
    /// </summary>
    public class MyListPropertiesBase : PropertyChangedBase, IXmlLoadSave
    {
        #region Fields

        /// <summary>
        /// Stays null when the parameterless constructor is used; it is handed to LoadRecord on
        /// every load.
        /// </summary>
        private readonly IConverter m_converter;
        private string m_identifier;
        private string m_name;
        private string m_description;
        private string m_comment;
        private Mri m_source;
        private string m_sourceId;
        private Mri m_parent;
        private string m_parentSourceId;
        private string m_keyType;
        private string m_listType;
        private string m_regionKey;
        /// <summary>
        /// Set once by MakeReadOnly and never cleared; OnPropertyChanged checks it before every
        /// notification.
        /// </summary>
        private bool m_isReadOnly;

        #endregion

        #region Properties

        /// <summary>
        ///     The unique Id of this instance.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string Id { get; set; } = ManuscriptPropertiesBase.CreateChannelPropertiesId();

        /// <summary>
        ///     The list items.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<ListChannelProperties> Channels { get; } = new();

        /// <summary>
        ///     The identifier of this instance.
        /// </summary>
        [ManuscriptProperty("Identifier", Default = "")]
        public string Identifier
        {
            get { return m_identifier; }
            set { UpdateProperty(ref m_identifier, value, "Identifier"); }
        }

        /// <summary>
        ///     The name of this instance.
        /// </summary>
        [ManuscriptProperty("Name", Default = "")]
        public string Name
        {
            get { return m_name; }
            set { UpdateProperty(ref m_name, value, "Name"); }
        }

        /// <summary>
        ///     The description of this instance.
        /// </summary>
        [ManuscriptProperty("Description", Default = null)]
        public string Description
        {
            get { return m_description; }
            set { UpdateProperty(ref m_description, value, "Description"); }
        }

        /// <summary>
        ///     The comment of this instance.
        /// </summary>
        [ManuscriptProperty("Comment", Default = null)]
        public string Comment
        {
            get { return m_comment; }
            set { UpdateProperty(ref m_comment, value, "Comment"); }
        }

        /// <summary>
        ///     The data source.
        /// </summary>
        [ManuscriptProperty("Source", Default = null)]
        public Mri Source
        {
            get { return m_source; }
            set { UpdateProperty(ref m_source, value, "Source"); }
        }

        /// <summary>
        ///     The id of the data source.
        /// </summary>
        [ManuscriptProperty("SourceId", Default = null)]
        public string SourceId
        {
            get { return m_sourceId; }
            set { UpdateProperty(ref m_sourceId, value, "SourceId"); }
        }

        /// <summary>
        ///     The data source of the parent list.
        /// </summary>
        [ManuscriptProperty("Parent", Default = null)]
        public Mri Parent
        {
            get { return m_parent; }
            set { UpdateProperty(ref m_parent, value, "Parent"); }
        }

        /// <summary>
        ///     The id of the data source of the parent list.
        /// </summary>
        [ManuscriptProperty("ParentSourceId", Default = null)]
        public string ParentSourceId
        {
            get { return m_parentSourceId; }
            set { UpdateProperty(ref m_parentSourceId, value, "ParentSourceId"); }
        }

        /// <summary>
        /// Left as loaded for a ListProperties document; set to "Region" for an entity-list
        /// document.
        /// </summary>
        [ManuscriptProperty("KeyType", Default = null)]
        public string KeyType
        {
            get { return m_keyType; }
            set { UpdateProperty(ref m_keyType, value, "KeyType"); }
        }

        [ManuscriptProperty("ListType", Default = null)]
        public string ListType
        {
            get { return m_listType; }
            set { UpdateProperty(ref m_listType, value, "ListType"); }
        }

        [ManuscriptProperty("RegionKey", Default = null)]
        public string RegionKey
        {
            get { return m_regionKey; }
            set { UpdateProperty(ref m_regionKey, value, "RegionKey"); }
        }

        /// <summary>
        ///     The parent list containing the underlying child list.
        /// </summary>
        [PresentationProperty]
        public MyListPropertiesBase ParentList { get; set; }


        #endregion

        #region Lifetime

        /// <summary>
        ///     Initializes a new instance of the <see cref="MyListPropertiesBase" /> class.
        ///     Default constructor.
        /// </summary>
        public MyListPropertiesBase()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="MyListPropertiesBase" /> class.
        /// </summary>
        public MyListPropertiesBase(IConverter converter)
        {
            // Kept for LoadFromXml, which passes it to LoadRecord.
            m_converter = converter;
        }

        /// <summary>
        ///     Path to the list definition schema.
        /// </summary>
        public static XNamespace DocumentXmlNamespace { get; } =
            (XNamespace) "http://schemas.garderen.eu/2021/listdocument";

        #endregion

        #region Public Methods

        /// <summary>
        /// The document either wraps a ListProperties element or is an entity list itself. The
        /// method ends by freezing the object, so notifications routed through OnPropertyChanged
        /// afterwards throw. Any adjustment to loaded values must therefore happen here, before
        /// MakeReadOnly.
        /// </summary>
        public void LoadFromXml(XElement document)
        {
            // Element returns null when ListProperties is absent, which selects the entity-list
            // branch.
            XElement properties = document.Element(DocumentXmlNamespace + "ListProperties");
            if (properties != null)
            {
                // The inner Properties element uses the analysis-properties namespace, not the
                // list namespace checked above.
                XElement propertiesInner = properties.ElementOrThrow(AnalysisProperties.DocumentXmlNamespace + "Properties");
                // This AnalysisProperties instance only carries the tree to LoadRecord, so its id
                // is Guid.Empty.
                var props = new AnalysisProperties(Guid.Empty, AnalysisProperties.DeserializeAnalysisProperties(propertiesInner));
                props.LoadRecord(this, m_converter);
            }
            else
            {
                var props = new AnalysisProperties(Guid.Empty, LoadFromXmlAsEntityList(document));
                props.LoadRecord(this, m_converter);
                // Entity lists carry no key or list type, so both are set after LoadRecord. They
                // must be set before MakeReadOnly, after which their change notifications would
                // throw.
                KeyType = "Region";
                ListType = "Region";
            }

            MakeReadOnly();
        }

        /// <summary>
        /// Builds a property tree with one channel per entity name, storing its position as Index,
        /// the name as Key and, when present, its description as KeyDescription. For names A and B
        /// with descriptions null and "Bee", channel A gets Index 0 and Key A, and channel B gets
        /// Index 1, Key B and KeyDescription Bee. EntityDescriptions is read at the same index, so
        /// it needs at least as many entries as EntityNames.
        /// </summary>
        public static ImmutableSearchTree<string, object> LoadFromXmlAsEntityList(XElement element)
        {
            var entityList = new StaticAttributeEntityList(element);
            // An empty-store wrapper collects the channels, and its store is what the method
            // returns.
            var props = new AnalysisProperties(Guid.Empty, ImmutableSearchTree<string, object>.Empty);

            for (int i = 0; i < entityList.EntityNames.Count; i++)
            {
                AnalysisChannelProperties channelProperties =
                    ManuscriptPropertiesBase.CreateChannelProperties(entityList.EntityNames[i]);

                channelProperties.StoreProperty("Index", i);
                channelProperties.StoreProperty("Key", entityList.EntityNames[i]);
                string? decription = entityList.EntityDescriptions[i];
                if (decription is not null)
                {
                    channelProperties.StoreProperty("KeyDescription", decription);
                }

                props.StoreChannelProperties(channelProperties);
            }
            return props.ManuscriptPropertyStore;
        }

        /// <summary>
        /// Repeat calls return at once; the flag is set first, then each channel currently in
        /// Channels is frozen.
        /// </summary>
        private void MakeReadOnly()
        {
            if (m_isReadOnly)
            {
                return;
            }
            m_isReadOnly = true;

            foreach(ListChannelProperties channel in Channels)
            {
                channel.MakeReadOnly();
            }
        }

        public void SaveToXml(XElement document)
        {
            throw new NotSupportedException("Saving list properties is not supported.");
        }

        #endregion

        [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Every notification routed through this override fails once the object is frozen, so
            // a change that raises PropertyChanged throws InvalidOperationException instead of
            // reaching listeners.
            if (m_isReadOnly)
            {
                throw new InvalidOperationException("Cannot modify read only object.");
            }
            base.OnPropertyChanged(args);
        }
    }
}
