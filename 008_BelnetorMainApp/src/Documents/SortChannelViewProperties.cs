/*
 * Backs the editing of one sort channel in a WPF view. It turns a single pick from a list of
 * directions and sibling channels into the model's SortDirection and SortChannelId, keeps the
 * ObservationLimit text in step with the numeric OutputObservationLimit, and reports input errors
 * through IDataErrorInfo. OnPropertyChanged does the syncing, and a shared in-progress flag stops
 * the writes it makes from setting off further syncing. Initialize must supply the document and
 * sibling list before selections or validation are used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Sort;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class SortChannelViewProperties : SortChannelProperties, IStandardChannelView, IDataErrorInfo, IListChannel, IChannelWithRelativeChannels<SortChannelViewProperties>
    {
        /// <summary>
        /// The derived flags have no setters, so their change events are raised whenever a property
        /// they read changes.
        /// </summary>
        public SortChannelViewProperties()
        {
            Observe(nameof(Frequency), () => OnPropertyChanged(nameof(IsOrdinal)));
            Observe(nameof(SortDirection), () => OnPropertyChanged(nameof(IsSorted)));
            Observe(nameof(SortChannelId), () => OnPropertyChanged(nameof(IsSorted)));
        }
        
        private string _description;
        private bool _hasInputError;
        private string _frequency;
        private IManuscriptDataViewModel _document;
        /// <summary>
        /// Sibling channels of the same analysis, searched by the indexer for the channel that
        /// SortChannelId refers to.
        /// </summary>
        private ObservableCollection<SortChannelViewProperties> _channels;
        /// <summary>
        /// Claimed while this object writes its own properties in response to a change; while
        /// claimed, OnPropertyChanged skips its syncing so those writes do not loop back.
        /// </summary>
        private readonly InProgressFlag _isDoingInternalUpdates = new InProgressFlag();
        
        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();
        
        public string AnalysisChannelId { get; set; }

        public string Description
        {
            get => _description;
            set => UpdateProperty(ref _description, value);
        }
        
        public bool HasInputError
        {
            get => _hasInputError;
            set => UpdateProperty(ref _hasInputError, value);
        }

        public bool IsOrdinal => Frequency == "ordinal";

        [MetaProperty("Frequency")]
        public string Frequency
        {
            get => _frequency;
            set => UpdateProperty(ref _frequency, value);
        }

        /// <summary>
        /// Must run before the indexer or a selection change is used, since the indexer reads
        /// _channels and the undo transaction needs _document.
        /// </summary>
        public void Initialize(IManuscriptDataViewModel document, ObservableCollection<SortChannelViewProperties> channels)
        {
            _document = document;
            _channels = channels;
        }
        /// <summary>
        /// True for an own direction or a reference, e.g. None with SortChannelId "A" is sorted,
        /// None with an empty id is not.
        /// </summary>
        public bool IsSorted => SortDirection != SortDirection.None || !string.IsNullOrEmpty(SortChannelId);
        
        private string _observationLimit;
        public string ObservationLimit
        {
            get => _observationLimit;
            set
            {
                if (UpdateProperty(ref _observationLimit, value))
                {
                    // The claim keeps OnPropertyChanged from copying OutputObservationLimit back
                    // into this text, so typed text such as "007" is not replaced by "7".
                    using(_isDoingInternalUpdates.TryClaim())
                    {
                        // "25" stores 25; empty or null text clears the limit to null; anything
                        // else, such as "0" or "abc", stores -1.
                        if(int.TryParse(value, out var v) && v > 0)
                            OutputObservationLimit = v;
                        else if (string.IsNullOrEmpty(value))
                            OutputObservationLimit = null;
                        else
                            OutputObservationLimit = -1;                        
                    }
                }
            }
        }

        /// <summary>
        /// Unlike IsSorted, true only when the order comes from another channel with no direction
        /// of its own.
        /// </summary>
        public bool IsChannelSorted => SortDirection == SortDirection.None && !string.IsNullOrEmpty(SortChannelId);
        
        public string Error => null;
        
        /// <summary>
        /// Pseudo-channels for the plain directions; each holds the enum name in AnalysisChannelId,
        /// which OnPropertyChanged tells apart from real channel ids with Enum.TryParse.
        /// </summary>
        private static readonly ImmutableValueDescription<SortChannelViewProperties>[] AllDirections =
        {
            new ImmutableValueDescription<SortChannelViewProperties>(new SortChannelViewProperties() {AnalysisChannelId = SortDirection.None.ToString()}, "None", null),
            new ImmutableValueDescription<SortChannelViewProperties>(new SortChannelViewProperties() {AnalysisChannelId = SortDirection.Ascending.ToString()}, "Ascending", null),
            new ImmutableValueDescription<SortChannelViewProperties>(new SortChannelViewProperties() {AnalysisChannelId = SortDirection.Descending.ToString()}, "Descending", null)
        };

        public IEnumerable<ImmutableValueDescription<SortChannelViewProperties>> Setup(IEnumerable<ImmutableValueDescription<SortChannelViewProperties>> relativeChannels) => AllDirections.Concat(relativeChannels);
        
        private IReadOnlyList<ImmutableValueDescription<SortChannelViewProperties>> _relativeChannels;
        private ImmutableValueDescription<SortChannelViewProperties> _selectedRelativeChannel;

        public IReadOnlyList<ImmutableValueDescription<SortChannelViewProperties>> RelativeChannels
        {
            get => _relativeChannels;
            set => UpdateProperty(ref _relativeChannels, value);
        }

        public ImmutableValueDescription<SortChannelViewProperties> SelectedRelativeChannel
        {
            get => _selectedRelativeChannel;
            set
            {
                // No equality check, so assigning the same entry still raises a change and reruns
                // the syncing.
                _selectedRelativeChannel = value;
                OnPropertyChanged("SelectedRelativeChannel");
            }
        }

        /// <summary>
        /// The referenced channel id when set, otherwise the direction name; e.g. Ascending with an
        /// empty id gives "Ascending", matching the second AllDirections entry.
        /// </summary>
        public string SelectedRelativeChannelId => !string.IsNullOrEmpty(SortChannelId) ? SortChannelId : SortDirection.ToString();

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "SelectedRelativeChannel":
                        // Errors when the referenced channel has its own input error or no
                        // direction; an empty or unknown id finds nothing and passes.
                        var targetChannel = _channels.FirstOrDefault(v => v.AnalysisChannelId == SortChannelId);
                        if (targetChannel != null)
                        {
                            if (targetChannel.HasInputError)
                            {
                                return $"There is an error in the referenced series '{targetChannel.Description}'";
                            }
                            else if (targetChannel.SortDirection == SortDirection.None)
                                return $"The referenced series '{targetChannel.Description}' has no direction set";
                        }
                        break;
                    case "ObservationLimit":
                        // Empty text is valid and means no limit; other text must be a positive
                        // integer, so "0" and "-3" fail.
                        if (!int.TryParse(ObservationLimit, out var vv) || vv <= 0)
                        {
                            if (!string.IsNullOrEmpty(ObservationLimit))
                            {
                                return "Input could not be parsed as a positive integer.";
                            }
                        }
                        break;
                }
                return string.Empty;
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            
            if(_isDoingInternalUpdates.IsClaimed)
                return;
            
            if (args.PropertyName == nameof(SelectedRelativeChannel) && SelectedRelativeChannel != null)
            {
                // Every write below happens under the claim, so each one, including the nested
                // ObservationLimit reset, returns early from this method.
                using (_isDoingInternalUpdates.Claim())
                {
                    // Makes the direction and reference writes one undo step; Commit is reached
                    // only if nothing throws.
                    using (var undoTransaction = new ManuscriptViewModelUndoTransaction(_document, "Changed sorting"))
                    {
                        // A direction entry sets that direction and clears the reference; None
                        // also clears the limit text, which sets OutputObservationLimit to null.
                        if (Enum.TryParse(SelectedRelativeChannel.Value.AnalysisChannelId, false, out SortDirection direction))
                        {
                            SortDirection = direction;
                            if(SortDirection == SortDirection.None)
                                ObservationLimit = null;
                            SortChannelId = string.Empty;
                        }
                        else
                        {
                            // Any other entry is a channel reference, so the own direction goes
                            // back to None.
                            SortDirection = SortDirection.None;
                            SortChannelId = SelectedRelativeChannel.Value.AnalysisChannelId;
                        }
                        undoTransaction.Commit();
                    }
                }
            }
            else if (args.PropertyName == nameof(SortChannelId) || args.PropertyName == nameof(SortDirection))
            {
                // A change made elsewhere moves the selection to the matching entry; the claim
                // stops that selection from being decoded into new writes.
                using (_isDoingInternalUpdates.Claim())
                {
                    if (RelativeChannels != null)
                        SelectedRelativeChannel = RelativeChannels.FirstOrDefault(r => r.Value.AnalysisChannelId == SelectedRelativeChannelId);
                }
            }
            else if (args.PropertyName == nameof(OutputObservationLimit))
            {
                // Mirrors the number into the text, e.g. 12 gives "12" and null gives null.
                ObservationLimit = OutputObservationLimit?.ToString();
            }
        }

        /// <summary>
        /// The explicit IListChannel members forward to the base members of the same name.
        /// </summary>
        bool IListChannel.IsList
        {
            get => IsList;
            set => IsList = value;
        }

        string IListChannel.ListId
        {
            get => ListId;
            set => ListId = value;
        }

        bool IListChannel.IsExpanded
        {
            get => IsExpanded;
            set => IsExpanded = value;
        }

        bool IListChannel.IsCustom
        {
            get => IsCustom;
            set => IsCustom = value;
        }

        bool IListChannel.LoadPropertiesFromList => LoadPropertiesFromList;

        string IListChannel.SortString
        {
            get => SortString;
            set => SortString = value;
        }
    }
}
