/*
 * One row in the channel list: a blank placeholder, a single channel, or a list that groups
 * channels. Each constructor fixes the row's Id, and most also set its description and how it
 * relates to a list. In the tree view, a channel inside a list gets that list's ListId and is not
 * a root. In the flat view, the list's name is appended to the channel's description instead.
 * Editable values such as inclusion, scale and display position raise change notifications through
 * UpdateProperty.
 */
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.Modules.SeriesAnalysisEditor;
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.DataAccess;
using ZallaRen.Analytics.Document;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Belnetor.Excel.Modules.Document.ViewModel
{
    [Serializable]
    public sealed class ChannelViewModel : ListChannelBase, IDragDropItem, IPossiblyBlankOutputItem, IListChannel, IStandardChannelView
    {
        private bool m_hasMixedScales;
        private int m_scaleFactor;
        private bool m_isBeingCut;
        private string? m_description;
        private bool m_hasInputError;
        private bool m_isIncluded = true;
        private int m_displayIndex;

        public bool IsRoot { get; } = true;
        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

        /// <summary>
        /// Blank placeholder row with a fresh random id. IsBlank is set only here, which keeps
        /// CanSetScaleFactor false for it.
        /// </summary>
        public ChannelViewModel()
        {
            Id = Guid.NewGuid().ToString();
            IsBlank = true;
            LoadPropertiesFromList = false;
        }

        /// <summary>
        /// For example, channel "GDP" with AnalysesDescription "Forecast" in list "Europe" gets the
        /// description "GDP [Forecast] [Europe]" in the flat view. In the tree view it keeps "GDP
        /// [Forecast]", takes the list's id as ListId and stops being a root.
        /// </summary>
        public ChannelViewModel(ReadOnlyChannelCalculationResult channel, ReadOnlyListChannelCalculationResult? list, bool useFlatView)
        {
            ArgumentNullExceptionEx.ThrowIfNull(channel, nameof(channel));

            //This always holds the Id of THIS channel, and should never be a listId
            Id = channel.Id;

            string? appendDescription = null;

            if (channel.MetaAttributes != null &&
                channel.MetaAttributes.TryGetFirstValue("AnalysesDescription", out string? meta))
            {
                appendDescription = $" [{meta}]";
            }

            Description = channel.Description + appendDescription;

            //Store the SeriesProperties of the series
            Meta = channel.MetaAttributes;
            LoadPropertiesFromList = false;

            // Without a list, the channel stays a root row with no ListId.
            if (list == null)
            {
                return;
            }

            if (!useFlatView)
            {
                ListId = list.Id; //OBS! Do not use the property here, we do not yet have an observer registered
                IsRoot = false;
            }
            else
            {
                //If we are using the flat view we need to add
                //the name of the list to the description
                Description += string.Format(CultureInfo.CurrentCulture, " [{0}]", list.Description);
            }
        }

        /// <summary>
        /// A non-blank root channel built from plain values, with no meta attributes.
        /// </summary>
        public ChannelViewModel(string id, string description, int scaleFactor)
        {
            Id = id;
            Description = description;
            ScaleFactor = scaleFactor;
            LoadPropertiesFromList = false;
        }

        /// <summary>
        /// A list row: Id and ListId are both the list's id, and IsList marks it as a container for
        /// ListChannels.
        /// </summary>
        public ChannelViewModel(ReadOnlyListChannelCalculationResult list)
        {
            IsRoot = true;
            ListChannels = new ObservableCollection<IListChannel>();
            
            m_isIncluded = true;

            ArgumentNullExceptionEx.ThrowIfNull(list, nameof(list));
            //This always holds the Id of THIS channel, and should never be a listId
            ListId = Id = list.Id;

            Description = list.Description;
            IsList = true;
            LoadPropertiesFromList = false;
        }

        /// <summary>
        /// Always equals Id; setting it throws NotSupportedException.
        /// </summary>
        public string AnalysisChannelId
        {
            get
            {
                return Id;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public bool IsBeingCut
        {
            get { return m_isBeingCut; }
            set { UpdateProperty(ref m_isBeingCut, value); }
        }

        /// <summary>
        /// Plain auto-property with no change notification, unlike HasInputError.
        /// </summary>
        public bool HasError { get; set; }

        public MetaAttributeCollection? Meta { get; }

        public bool IsBlank { get; }

        public string? Description
        {
            get { return m_description; }
            set { UpdateProperty(ref m_description, value); }
        }

        public bool HasInputError
        {
            get { return m_hasInputError; }
            set { UpdateProperty(ref m_hasInputError, value); }
        }

        public bool IsIncluded
        {
            get { return m_isIncluded; }
            set
            {
                UpdateProperty(ref m_isIncluded, value);
            }
        }

        /// <summary>
        /// False for blank rows and for rows excluded from output.
        /// </summary>
        public bool CanSetScaleFactor => (IsIncluded && !IsBlank);

        public int ScaleFactor
        {
            get { return m_scaleFactor; }
            set
            {
                UpdateProperty(ref m_scaleFactor, value);
            }
        }

        /// <summary>
        /// Yields 25 entries, for scales -12 through 12 inclusive, each paired with its expression
        /// text. A new sequence is built on every enumeration.
        /// </summary>
        public static IEnumerable<ValueDescription<int>> AvailableScaleFactors
        {
            get
            {
                for (int scale = -12; scale < 13; scale++)
                {
                    yield return new ValueDescription<int>(scale, ScaleToExpressionStringConverter.GetExpressionFromScale(scale));
                }
            }
        }

        public string Id { get; }

        public int DisplayIndex
        {
            get { return m_displayIndex; }
            set
            {
                UpdateProperty(ref m_displayIndex, value);
            }
        }

        public bool HasMixedScales
        {
            get { return m_hasMixedScales; }
            set { UpdateProperty(ref m_hasMixedScales, value); }
        }

        /// <summary>
        /// Each explicit IListChannel member forwards to the base-class property of the same name,
        /// so interface callers read and write the same state.
        /// </summary>
        bool IListChannel.IsList
        {
            get { return IsList; }
            set { IsList = value; }
        }

        string IListChannel.ListId
        {
            get { return ListId; }
            set { ListId = value; }
        }

        bool IListChannel.IsExpanded
        {
            get { return IsExpanded; }
            set { IsExpanded = value; }
        }

        bool IListChannel.IsCustom
        {
            get { return IsCustom; }
            set { IsCustom = value; }
        }

        /// <summary>
        /// Read-only through the interface; every constructor sets it to false.
        /// </summary>
        bool IListChannel.LoadPropertiesFromList => LoadPropertiesFromList;

        string? IListChannel.SortString
        {
            get { return SortString; }
            set
            {
                SortString = value;
            }
        }
    }
}
