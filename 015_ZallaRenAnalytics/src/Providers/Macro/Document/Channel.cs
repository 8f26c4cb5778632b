/*
 * Gives macro code access to the settings of one arithmetic channel. Every property reads and
 * writes the shared ArithmeticChannelMacroProperties entry directly, so edits reach the document
 * through the listener set up in ArithmeticAnalysis.Initialize. Its channel id is the id of the
 * parent channel it wraps. The series operand is stored only as a parent channel id and is
 * resolved again through the parent each time it is read.
 */
using System;
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.AnalyticsProperties.Analyses.Arithmetic;

namespace ZallaRen.Analytics.Providers.Macro.Document
{
    public partial class ArithmeticAnalysis
    {
        /// <summary>
        /// A macro channel for an Arithmetic analysis.
        /// </summary>
        [MacroType("System", FullTypeName, NestedName = "Channel")]
        internal sealed class Channel : OutputChannel
        {
            /// <summary>
            /// The base channel gets this analysis's id together with the parent's channel id, so
            /// the channel reports this analysis as its owner while keeping the parent's id.
            /// </summary>
            internal Channel(DocumentBuilder owner, ArithmeticAnalysis analysis, ArithmeticAnalysis.ArithmeticChannelMacroProperties properties, bool isOrdinal)
                : base(owner, analysis.AnalysisId, properties.AnalysisChannelId, isOrdinal)
            {
                Analysis = analysis;
                // This is the same instance held in the analysis's Channels collection, not a
                // copy, so writes here are observed there.
                Properties = properties;
            }

            private ArithmeticAnalysis Analysis { get; }

            private ArithmeticAnalysis.ArithmeticChannelMacroProperties Properties { get; }

            /// <summary>
            /// Gets or sets the series operation.
            /// </summary>
            [MacroFunction]
            [MacroType("System", FullTypeName, NestedName = "Operation")]
            public ArithmeticOperation SeriesOperation
            {
                get => Properties.SeriesOperation;
                set => Properties.SeriesOperation = value;
            }

            /// <summary>
            /// Gets or sets the series operand as another <see cref="IOutputChannel"/>. Setting this
            /// property will set the value of <see cref="ArithmeticChannelProperties.OperandChannelId"/>.
            /// </summary>
            [MacroFunction]
            public IOutputChannel SeriesOperand
            {
                // Null means no operand has been set. Otherwise the stored id is resolved through
                // the parent on every read, so each read returns a newly resolved channel.
                get => Properties.OperandChannelId == null
                    ? null
                    : Analysis.Parent.GetOutputChannel(Properties.OperandChannelId);
                set
                {
                    // These checks mirror ArithmeticAnalysis.GetChannel, so an operand must come
                    // from the same document and the same parent analysis as the channel it
                    // modifies.
                    if (value.Owner != Owner)
                    {
                        throw new InvalidOperationException("Input must be created from the same document.");
                    }
                    if (value.AnalysisId != Analysis.Parent.AnalysisId)
                    {
                        throw new InvalidOperationException("Input must be created by the parent analysis.");
                    }
                    // Channels built by GetChannel are never ordinal, so in practice this requires
                    // a time-series operand.
                    if (value.IsOrdinal != IsOrdinal)
                    {
                        throw new InvalidOperationException("Input must be " + (IsOrdinal ? "ordinal." : "time series."));
                    }

                    // Only the id is stored. Because it is a parent channel id, the getter can
                    // resolve it again through the parent.
                    Properties.OperandChannelId = value.ChannelId;
                }
            }

            /// <summary>
            /// Gets or sets the value operation.
            /// </summary>
            [MacroFunction]
            [MacroType("System", FullTypeName, NestedName = "Operation")]
            public ArithmeticOperation ValueOperation
            {
                get => Properties.ValueOperation;
                set => Properties.ValueOperation = value;
            }

            /// <summary>
            /// Gets or sets the value operand as a floating point value.
            /// </summary>
            [MacroFunction]
            public double ValueOperand
            {
                // Stored as given, with no range check.
                get => Properties.ValueOperand;
                set => Properties.ValueOperand = value;
            }
        }
    }
}
