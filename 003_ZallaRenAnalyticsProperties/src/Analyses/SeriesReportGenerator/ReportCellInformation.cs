/*
 * Describes one cell of a report grid: its row, column, class, style, parameter and series
 * channel. It moves these values between cell instances and a property store. ApplyTo copies each
 * value onto another cell, and each copy runs only if the optional filter accepts this instance
 * with that property's name; the explicit interface method casts an untyped target and forwards to
 * ApplyTo. Loading reads each value from the store by name, taking it as is when it already has
 * the property's type and converting it otherwise. Id serves as the channel id through
 * IChannelItem, and Copy builds a new cell whose Id is derived from its position.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesReportGenerator
{
    /// <summary>
    /// Describes how the cells of a table are defined
    /// </summary>
    /// <remarks> Described for <see cref="SeriesReportGeneratorGridPartProperties"/></remarks>
    public sealed class ReportCellInformation : PropertyChangedBase, IChannelItem, IGeneratedApplyProperties<ReportCellInformation>, IGeneratedLoadRecord
    {
        /// <summary>
        /// The channel id has no field of its own; reads and writes go to Id, so code that matches
        /// channels by AnalysisChannelId uses the same key as Id.
        /// </summary>
        string IChannelItem.AnalysisChannelId
        {
            get => Id;
            set => Id = value;
        }

        /// <summary>
        /// The unique identifier for the channel
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string Id { get; set; }

        /// <summary>
        /// <para>The row number for the cell</para>
        /// </summary>
        [ManuscriptProperty("Row")]
        public int Row
        {
            get => m_row;
            set => this.UpdateProperty(ref m_row, value, "Row");
        }
        /// <summary>
        /// In the grid part, GridRows only picks up cells whose Row lies between 0 and Rows - 1, so
        /// a cell with any other row number is left out of the rendered rows.
        /// </summary>
        private int m_row;

        /// <summary>
        /// <para>The column number for the cell</para>
        /// </summary>
        [ManuscriptProperty("Column")]
        public int Column
        {
            get => m_column;
            set => this.UpdateProperty(ref m_column, value, "Column");
        }
        /// <summary>
        /// Column is not checked against the grid's Columns; GridRows only uses it to sort the
        /// cells within a row, so cells with repeated or out-of-range columns still appear in their
        /// row.
        /// </summary>
        private int m_column;

        /// <summary>
        /// <para>Defines the functionality of the cell</para>
        /// </summary>
        [ManuscriptProperty("Class")]
        public ReportCellClass Class
        {
            get => m_class;
            set => this.UpdateProperty(ref m_class, value, "Class");
        }
        private ReportCellClass m_class;

        /// <summary>
        /// <para>The format style of the cell</para>
        /// </summary>
        [ManuscriptProperty("Style")]
        public ReportCellStyle CellStyle
        {
            get => m_cellStyle;
            set => this.UpdateProperty(ref m_cellStyle, value, "CellStyle");
        }
        private ReportCellStyle m_cellStyle;

        /// <summary>
        /// <para>Depending on the functionality of the cell, this has a specific meaning</para>
        /// </summary>
        [ManuscriptProperty("Parameter")]
        public string Parameter
        {
            get => m_parameter;
            set => this.UpdateProperty(ref m_parameter, value, "Parameter");
        }
        private string m_parameter;

        /// <summary>
        /// <para>Channel used for computations of this cell</para>
        /// </summary>
        [ManuscriptProperty("Series channel")]
        public string SeriesChannel
        {
            get => m_seriesChannel;
            set => this.UpdateProperty(ref m_seriesChannel, value, "SeriesChannel");
        }
        private string m_seriesChannel;

        /// <summary>
        /// Creates a copy of this instance, where the cloned channel properties are assigned a new series channel.
        /// </summary>
        /// <param name="newSeriesChannel">The Id of the new series channel</param>
        /// <returns>A copy of this instance</returns>
        public ReportCellInformation Copy(string newSeriesChannel)
        {
            // The copy's Id is not taken from this cell; it is built from Row and Column, each
            // padded to three digits with invariant formatting, so row 2, column 15 gives
            // "002015". Style, parameter and class are copied unchanged, and the series channel is
            // replaced by the argument.
            var copy = new ReportCellInformation
            {
                // Unique id identifying the cell using <Row><Column>
                Id = FormattableString.Invariant($"{this.Row:D3}{this.Column:D3}"),

                // Copy properties
                CellStyle = this.CellStyle,
                Parameter = this.Parameter,
                Class = this.Class,

                // Set supplied new channel
                SeriesChannel = newSeriesChannel,
                Row = Row,
                Column = Column
            };

            return copy;
        }

        /// <summary>
        /// The static constructor runs before the first instance is created or any static member is
        /// used, so ApplyVariablesGenerated is registered for this type before any variables can be
        /// applied to it.
        /// </summary>
        static ReportCellInformation()
        {
            ManuscriptUtilities.RegisterApplyVariables<ReportCellInformation>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// The cast throws InvalidCastException for a target of another type; a null target passes
        /// the cast, and ApplyTo then throws ArgumentNullException.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((ReportCellInformation)target, recordFactory, filter);
        }

        /// <summary>
        /// Applies these properties to the <paramref name="target"/> instance
        /// </summary>
        /// <param name="target">The target instance to modify</param>
        /// <param name="filter">An optional filter, which may be used to limit the properties that are applied to <paramref name="target"/></param>
        public void ApplyTo(ReportCellInformation target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // The null check happens before the filter is ever called, so a null target fails
            // without invoking the filter.
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // A null filter copies every property. The filter gets the C# property names, such as
            // "CellStyle" and "SeriesChannel", not the manuscript names "Style" and "Series
            // channel" from the attributes.
            if (filter == null || filter(this, "Row"))
            {
                target.Row = this.Row;
            }

            if (filter == null || filter(this, "Column"))
            {
                target.Column = this.Column;
            }

            if (filter == null || filter(this, "Class"))
            {
                target.Class = this.Class;
            }

            if (filter == null || filter(this, "CellStyle"))
            {
                target.CellStyle = this.CellStyle;
            }

            if (filter == null || filter(this, "Parameter"))
            {
                target.Parameter = this.Parameter;
            }

            // Id is not among the applied properties, so the target keeps its own Id while all
            // other values may be overwritten.
            if (filter == null || filter(this, "SeriesChannel"))
            {
                target.SeriesChannel = this.SeriesChannel;
            }
        }

        /// <summary>
        /// The body is empty, so applying variables leaves every value of a cell unchanged,
        /// including the string properties Parameter and SeriesChannel.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase store, IReadOnlyDictionary<string, DocumentVariable> variables, IConverter converter)
        {
        }

        /// <summary>
        /// The explicit interface member only forwards to the private loader, so loading a cell
        /// goes through LoadRecordFromStoreGenerated.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// The store is read by C# property names such as "CellStyle" and "SeriesChannel", and Id
        /// is not read at all. Every branch below assigns a value, so each load replaces all six
        /// properties and nothing from an earlier load survives.
        /// </summary>
        private void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Load property: Row
            object __obj_Row = __store.GetPropertyObject("Row");

            // A null from the store counts as an absent value.
            if (__obj_Row != null)
            {
                // A stored value that is already an int is assigned directly; only values of
                // another type go through the converter.
                if (__obj_Row is System.Int32 __typed_Row)
                {
                    Row = __typed_Row;
                }
                else
                {
                    Row = __converter.ChangeType<System.Int32>(__obj_Row);
                }
            }
            else
            {
                // If Row is absent, it gets whatever the converter creates for int. The same holds
                // for Column, Class and CellStyle; unlike the grid part's Rows, no attribute
                // default or IPropertyDefault is consulted.
                Row = (System.Int32)__converter.CreateType(typeof(System.Int32));
            }

            // Load property: Column
            object __obj_Column = __store.GetPropertyObject("Column");

            if (__obj_Column != null)
            {
                if (__obj_Column is System.Int32 __typed_Column)
                {
                    Column = __typed_Column;
                }
                else
                {
                    Column = __converter.ChangeType<System.Int32>(__obj_Column);
                }
            }
            else
            {
                Column = (System.Int32)__converter.CreateType(typeof(System.Int32));
            }

            // Load property: Class
            object __obj_Class = __store.GetPropertyObject("Class");

            if (__obj_Class != null)
            {
                if (__obj_Class is ReportCellClass __typed_Class)
                {
                    Class = __typed_Class;
                }
                else
                {
                    Class = __converter.ChangeType<ReportCellClass>(__obj_Class);
                }
            }
            else
            {
                Class = (ReportCellClass)__converter.CreateType(typeof(ReportCellClass));
            }

            // Load property: CellStyle
            object __obj_CellStyle = __store.GetPropertyObject("CellStyle");

            if (__obj_CellStyle != null)
            {
                if (__obj_CellStyle is ReportCellStyle __typed_CellStyle)
                {
                    CellStyle = __typed_CellStyle;
                }
                else
                {
                    CellStyle = __converter.ChangeType<ReportCellStyle>(__obj_CellStyle);
                }
            }
            else
            {
                CellStyle = (ReportCellStyle)__converter.CreateType(typeof(ReportCellStyle));
            }

            // Load property: Parameter
            object __obj_Parameter = __store.GetPropertyObject("Parameter");

            if (__obj_Parameter != null)
            {
                if (__obj_Parameter is String __typed_Parameter)
                {
                    Parameter = __typed_Parameter;
                }
                else
                {
                    Parameter = __converter.ChangeType<System.String>(__obj_Parameter);
                }
            }
            else
            {
                // An absent Parameter becomes null, clearing any value set earlier.
                Parameter = null;
            }

            // Load property: SeriesChannel
            object __obj_SeriesChannel = __store.GetPropertyObject("SeriesChannel");

            if (__obj_SeriesChannel != null)
            {
                if (__obj_SeriesChannel is String __typed_SeriesChannel)
                {
                    SeriesChannel = __typed_SeriesChannel;
                }
                else
                {
                    SeriesChannel = __converter.ChangeType<System.String>(__obj_SeriesChannel);
                }
            }
            else
            {
                // An absent SeriesChannel is likewise set to null rather than left as it was.
                SeriesChannel = null;
            }
        }
    }
}
