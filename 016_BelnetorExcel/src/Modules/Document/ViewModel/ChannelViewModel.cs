/*
 * Wraps one channel or one channel list from the analytics calculation results as a bindable row,
 * with its description, scale factor, inclusion flag and discontinued state. Four constructors
 * give four kinds of row: a blank placeholder, a channel from a calculation result that may sit
 * inside a list, a plain channel from an id, description and scale, and a list node that is always
 * a root. Most settable properties store into private fields through the base class's
 * UpdateProperty, passing the property name. The explicit IListChannel members forward to members
 * inherited from ListChannelBase.
 */
using Belnetor.Excel.Core.Utilities;
using ZallaRen;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.Excel.Modules.SeriesAnalysisEditor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Belnetor.Excel.Modules.Document.ViewModel
{
    [Serializable]
    public sealed class ChannelViewModel : ListChannelBase, IDragDropItem, IPossiblyBlankOutputItem, IListChannel, IStandardChannelView
    {
        public ChannelViewModel()
        {
            // A blank row still gets a fresh GUID as its Id. Because IsBlank is true,
            // CanSetScaleFactor is always false for it.
            Id = Guid.NewGuid().ToString();
            IsBlank = true;
            LoadPropertiesFromList = false;
        }

        public ChannelViewModel(ReadOnlyChannelCalculationResult channel, [MaybeNull] ReadOnlyListChannelCalculationResult list, bool useFlatView, IReadOnlyCollection<EntityReference> entityReferences)
        {
            ArgumentNullExceptionEx.ThrowIfNull(channel, "channel");

            Id = channel.Id;

            // When MetaAttributes is null the lookup is skipped and description stays null.
            // Concatenating null then leaves channel.Description unchanged.
            string description = null;
            if (channel.MetaAttributes != null && channel.MetaAttributes.TryGetFirstValue("AnalysesDescription", out description))
            {
                // Example: "Sales" with an AnalysesDescription of "YoY" becomes "Sales [YoY]".
                description = " [" + description + "]";
            }
            Description = channel.Description + description;
            Meta = channel.MetaAttributes;

            // With entity references, the channel counts as discontinued if any referenced series
            // has a nonzero EntityState, and the loop stops at the first one found. A non-null but
            // empty collection leaves the channel not discontinued and never checks the channel's
            // own Meta.
            if (entityReferences != null)
            {
                foreach (EntityReference entityReference in entityReferences)
                {
                    if (IsEntityDiscontinued(entityReference.Series?.MetaAttributes))
                    {
                        IsDiscontinued = true;
                        break;
                    }
                }
            }
            else
            {
                IsDiscontinued = IsEntityDiscontinued(Meta);
            }

            LoadPropertiesFromList = false;
            // Without a list the channel stays a root row, with IsRoot true from its initializer
            // and no ListId.
            if (list == null)
            {
                return;
            }

            // In tree view the channel is nested under its list. In flat view it stays a root row
            // and the list name is appended instead, e.g. "Sales [YoY] [Region A]".
            if (!useFlatView)
            {
                ListId = list.Id;
                IsRoot = false;
            }
            else
            {
                Description += string.Format(CultureInfo.CurrentCulture, " [{0}]", list.Description);
            }
        }

        /// <summary>
        /// Neither IsBlank nor IsDiscontinued is set here, so the row is non-blank and not
        /// discontinued.
        /// </summary>
        public ChannelViewModel(string id, string description, int scaleFactor)
        {
            Id = id;
            Description = description;
            ScaleFactor = scaleFactor;
            LoadPropertiesFromList = false;
        }

        public ChannelViewModel(ReadOnlyListChannelCalculationResult list)
        {
            IsRoot = true;
            // ListChannels is replaced by a new empty collection. The null check on list runs only
            // after these assignments.
            ListChannels = new ObservableCollection<IListChannel>();
            m_isIncluded = true;

            ArgumentNullExceptionEx.ThrowIfNull(list, "list");
            // A list node uses the list's Id both as its own Id and as its ListId.
            ListId = Id = list.Id;
            Description = list.Description;
            IsList = true;
            LoadPropertiesFromList = false;
        }

        public bool IsRoot { get; } = true;

        /// <summary>
        /// Mirrors Id. Id is fixed at construction, so setting it throws NotSupportedException.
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

        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

        public bool IsBeingCut
        {
            get
            {
                return m_isBeingCut;
            }
            set
            {
                UpdateProperty(ref m_isBeingCut, value, "IsBeingCut");
            }
        }

        public bool HasError { get; set; }

        [MaybeNull]
        public MetaAttributeCollection Meta { get; }

        public bool IsBlank { get; }

        public string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                UpdateProperty(ref m_description, value, "Description");
            }
        }

        public bool HasInputError
        {
            get
            {
                return m_hasInputError;
            }
            set
            {
                UpdateProperty(ref m_hasInputError, value, "HasInputError");
            }
        }

        public bool IsIncluded
        {
            get
            {
                return m_isIncluded;
            }
            set
            {
                UpdateProperty(ref m_isIncluded, value, "IsIncluded");
            }
        }

        /// <summary>
        /// Blank rows, and rows the user has excluded, cannot take a scale factor.
        /// </summary>
        public bool CanSetScaleFactor
        {
            get
            {
                return IsIncluded && !IsBlank;
            }
        }

        public int ScaleFactor
        {
            get
            {
                return m_scaleFactor;
            }
            set
            {
                UpdateProperty(ref m_scaleFactor, value, "ScaleFactor");
            }
        }

        /// <summary>
        /// Yields 25 choices, from -12 to 12 inclusive, each labelled by
        /// ScaleToExpressionStringConverter. Being an iterator, it builds a new sequence on every
        /// enumeration.
        /// </summary>
        public static IEnumerable<ValueDescription<int>> AvailableScaleFactors
        {
            get
            {
                for (int i = -12; i < 13; i++)
                {
                    yield return new ValueDescription<int>(i, ScaleToExpressionStringConverter.GetExpressionFromScale(i), null);
                }
            }
        }

        public string Id { get; }

        public int DisplayIndex
        {
            get
            {
                return m_displayIndex;
            }
            set
            {
                UpdateProperty(ref m_displayIndex, value, "DisplayIndex");
            }
        }

        public bool HasMixedScales
        {
            get
            {
                return m_hasMixedScales;
            }
            set
            {
                UpdateProperty(ref m_hasMixedScales, value, "HasMixedScales");
            }
        }

        public bool IsDiscontinued
        {
            get
            {
                return m_isDiscontinued;
            }
            set
            {
                UpdateProperty(ref m_isDiscontinued, value, "IsDiscontinued");
            }
        }

        /// <summary>
        /// Returns false for null meta or a missing "EntityState". Any other integer value except 0
        /// means discontinued: 0 gives false, and 2 gives true.
        /// </summary>
        public static bool IsEntityDiscontinued(MetaAttributeCollection meta)
        {
            return meta != null && meta.TryGetFirstValue("EntityState", out int value) && value != 0;
        }

        bool IListChannel.IsList
        {
            get
            {
                return IsList;
            }
            set
            {
                IsList = value;
            }
        }

        string IListChannel.ListId
        {
            get
            {
                return ListId;
            }

            set
            {
                ListId = value;
            }
        }

        bool IListChannel.IsExpanded
        {
            get
            {
                return IsExpanded;
            }
            set
            {
                IsExpanded = value;
            }
        }

        bool IListChannel.IsCustom
        {
            get
            {
                return IsCustom;
            }
            set
            {
                IsCustom = value;
            }
        }

        /// <summary>
        /// Read-only through the interface, and every constructor sets it to false.
        /// </summary>
        bool IListChannel.LoadPropertiesFromList
        {
            get
            {
                return LoadPropertiesFromList;
            }
        }

        string IListChannel.SortString
        {
            get
            {
                return SortString;
            }
            set
            {
                SortString = value;
            }
        }

        private bool m_hasMixedScales;

        private bool m_isDiscontinued;

        /// <summary>
        /// Starts true, so channels are included until the user clears the flag.
        /// </summary>
        private bool m_isIncluded = true;

        private int m_scaleFactor;

        private bool m_isBeingCut;

        private string m_description;

        private bool m_hasInputError;

        private int m_displayIndex;
    }
}
