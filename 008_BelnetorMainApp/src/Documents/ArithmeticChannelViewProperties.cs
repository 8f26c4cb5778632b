/*
 * Holds the per-channel settings of an arithmetic analysis as shown in the view, keeps the chosen
 * operand channel and its id in step, and reports input errors through IDataErrorInfo. Choosing a
 * SelectedRelativeChannel writes its AnalysisChannelId into OperandChannelId. A change to
 * OperandChannelId looks the matching entry up again in RelativeChannels, so an id resolves to a
 * selection only once RelativeChannels is filled. OnPropertyChanged raises notifications for
 * derived and validated properties when their inputs change, so bound validation runs again. The
 * IListChannel members forward to the inherited list settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Arithmetic;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class ArithmeticChannelViewProperties :
        ArithmeticChannelProperties,
        IStandardChannelView,
        IDataErrorInfo,
        IListChannel,
        IChannelWithRelativeChannels<ArithmeticChannelViewProperties>
    {
        public ArithmeticChannelViewProperties()
        {
            // Copies the selected channel's id into the operand; clearing the selection, or
            // picking an entry whose Value is null, sets OperandChannelId to null.
            Observe(nameof(SelectedRelativeChannel), () => OperandChannelId = SelectedRelativeChannel?.Value?.AnalysisChannelId);
        }

        /// <summary>
        /// Enables the constant operand only when a value operation is chosen; OnPropertyChanged
        /// raises it again when ValueOperation changes.
        /// </summary>
        public bool CanSelectValueOperand => ValueOperation != ArithmeticOperation.None;

        public bool CanSelectSeriesOperand => SeriesOperation != ArithmeticOperation.None;

        /// <summary>
        /// Set by channel lists as a metadata property
        /// </summary>
        [MetaProperty("Frequency")]
        public string? Frequency
        {
            get => m_frequency;
            set => UpdateProperty(ref m_frequency, value);
        }

        public string? AnalysisChannelId { get; set; }

        public string Description
        {
            get => m_description;
            set => UpdateProperty(ref m_description, value);
        }

        public bool HasInputError
        {
            get => m_hasInputError;
            set => UpdateProperty(ref m_hasInputError, value);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            // The base notification runs first, then the dependent names are raised so bindings
            // and the validation indexer read them again.
            base.OnPropertyChanged(args);

            switch (args.PropertyName)
            {
                case nameof(ValueOperation):
                    OnPropertyChanged(nameof(CanSelectValueOperand));
                    OnPropertyChanged(nameof(ActualValueOperand));
                    break;

                case nameof(ValueOperand):
                    OnPropertyChanged(nameof(ActualValueOperand));
                    break;

                case nameof(SeriesOperation):
                    OnPropertyChanged(nameof(CanSelectSeriesOperand));
                    // SelectedRelativeChannel is raised again because its validation in the
                    // indexer depends on SeriesOperation.
                    OnPropertyChanged(nameof(SelectedRelativeChannel));
                    break;

                case nameof(OperandChannelId):
                    // Resolves the id back to an entry; if RelativeChannels is null or holds no
                    // match, the selection becomes null.
                    SelectedRelativeChannel = RelativeChannels?.FirstOrDefault(c => c.Value.AnalysisChannelId == OperandChannelId);
                    break;
            }
        }

        /// <summary>
        /// Passes the candidates through unchanged, so unlike the correlation channel the
        /// arithmetic operand list has no leading None entry.
        /// </summary>
        public IEnumerable<ImmutableValueDescription<ArithmeticChannelViewProperties>> Setup(IEnumerable<ImmutableValueDescription<ArithmeticChannelViewProperties>> relativeChannels)
        {
            return relativeChannels;
        }

        public IReadOnlyList<ImmutableValueDescription<ArithmeticChannelViewProperties>>? RelativeChannels
        {
            get => m_relativeChannels;
            set => UpdateProperty(ref m_relativeChannels, value);
        }

        public ImmutableValueDescription<ArithmeticChannelViewProperties>? SelectedRelativeChannel
        {
            get => m_selectedRelativeChannel;
            set => UpdateProperty(ref m_selectedRelativeChannel, value);
        }

        /// <summary>
        /// Reports the stored operand id, which can be set while SelectedRelativeChannel is still
        /// null if no matching entry exists yet.
        /// </summary>
        public string? SelectedRelativeChannelId => OperandChannelId;

        public MissingInputMode SelectedMissingInputMode
        {
            get => m_selectedMissingInputMode;
            // Passes SelectedRelativeChannel as the related name because that column's validation
            // depends on this mode.
            set => UpdateProperty(ref m_selectedMissingInputMode, value, nameof(SelectedRelativeChannel));
        }

        /// <summary>
        /// Returns an error message for each validated column, or an empty string when the value is
        /// valid or the column is not checked.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(SelectedRelativeChannel):
                        // For example, with SeriesOperation Add and no selection, mode Exclude
                        // plus a ListId gives no error, while the same state without a ListId
                        // gives "required".
                        if (SeriesOperation != ArithmeticOperation.None && SelectedRelativeChannel == null)
                        {
                            // Exclude mode excuses a missing series only for a channel in a list; a
                            // channel without a ListId always needs one.
                            if (SelectedMissingInputMode != MissingInputMode.Exclude || ListId == null)
                            {
                                return "required";
                            }
                        }

                        break;

                    case nameof(ActualValueOperand):
                        // Checked on ActualValueOperand rather than ValueOperand, and only for
                        // Divide; a zero operand with Add or Multiply is accepted.
                        if (ValueOperation == ArithmeticOperation.Divide && ValueOperand.Equals(0))
                            return "cannot divide by zero";
                        break;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Fixed choices for the operation pickers, each shown under its enum name, in this display
        /// order.
        /// </summary>
        private static readonly ImmutableValueDescription<ArithmeticOperation>[] Operations = {
            new ImmutableValueDescription<ArithmeticOperation>(ArithmeticOperation.None, nameof(ArithmeticOperation.None)),
            new ImmutableValueDescription<ArithmeticOperation>(ArithmeticOperation.Add, nameof(ArithmeticOperation.Add)),
            new ImmutableValueDescription<ArithmeticOperation>(ArithmeticOperation.Divide, nameof(ArithmeticOperation.Divide)),
            new ImmutableValueDescription<ArithmeticOperation>(ArithmeticOperation.Multiply, nameof(ArithmeticOperation.Multiply)),
            new ImmutableValueDescription<ArithmeticOperation>(ArithmeticOperation.Subtract, nameof(ArithmeticOperation.Subtract))
        };

        /// <summary>
        /// Static, so every channel row binds to the same list of operations.
        /// </summary>
        public static IEnumerable<ImmutableValueDescription<ArithmeticOperation>> ArithmeticOperations => Operations.Wrap();

        /// <summary>
        /// The explicit IListChannel members forward to the inherited list properties and add no
        /// logic.
        /// </summary>
        bool IListChannel.IsList
        {
            get => IsList;
            set => IsList = value;
        }

        /// <summary>
        /// The Id for the list this channel participates in
        /// </summary>
        string? IListChannel.ListId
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

        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();
        /// <summary>
        /// Wraps ValueOperand under its own name so the view binds and validates through this
        /// property; changes to ValueOperand raise it again.
        /// </summary>
        public double ActualValueOperand { get => base.ValueOperand; set => ValueOperand = value; }
        /// <summary>
        /// There is no object-level error; all validation happens per column in the indexer.
        /// </summary>
        public string Error => string.Empty;

        private string m_description;
        private bool m_hasInputError;
        private string? m_frequency;
        private ImmutableValueDescription<ArithmeticChannelViewProperties>? m_selectedRelativeChannel;
        private IReadOnlyList<ImmutableValueDescription<ArithmeticChannelViewProperties>>? m_relativeChannels;
        private MissingInputMode m_selectedMissingInputMode;
    }
}
