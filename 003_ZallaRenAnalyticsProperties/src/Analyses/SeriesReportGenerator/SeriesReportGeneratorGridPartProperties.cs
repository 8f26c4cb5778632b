/*
 * Holds a report grid: the row and column counts plus a nested collection of ReportCellInformation
 * items, which GridRows arranges into rendering order. ApplyTo copies the counts and passes the
 * cell collection to ManuscriptUtilities.ApplyProperties2, with each step gated by the filter.
 * Loading reads Rows and Columns from the store. For a missing count it falls back first to an
 * IPropertyDefault value and then to 1. It loads Cells by wrapping the store's nested tree in an
 * AnalysisChannelProperties named "Cells". Variable application only touches the nested Cells
 * store and writes the result back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesReportGenerator
{
    public class SeriesReportGeneratorGridPartProperties : PropertyChangedBase, IGeneratedApplyProperties<SeriesReportGeneratorGridPartProperties>, IGeneratedLoadRecord
    {
        /// <summary>
        /// <para>The number of grid rows</para>
        /// </summary>
        [ManuscriptProperty("The number of grid rows", Default = 1)]
        public int Rows
        {
            get => m_rows;
            set => this.UpdateProperty(ref m_rows, value, "Rows");
        }
        /// <summary>
        /// A new instance starts with 0 rows even though the attribute declares Default = 1; the 1
        /// is only assigned when loading finds no stored value and no IPropertyDefault default.
        /// </summary>
        private int m_rows;

        /// <summary>
        /// <para>The number of grid columns</para>
        /// </summary>
        [ManuscriptProperty("The number of grid columns", Default = 1)]
        public int Columns
        {
            get => m_columns;
            set => this.UpdateProperty(ref m_columns, value, "Columns");
        }
        private int m_columns;
        /// <summary>
        /// Cells is get-only and created with the instance, so applying and loading fill this
        /// existing collection instead of replacing it.
        /// </summary>
        [ManuscriptNestedProperty]
        public NestedItems<ReportCellInformation> Cells { get; } = new NestedItems<ReportCellInformation>();

        /// <summary>
        /// Gets the cells of this grid as rows, where each row is ordered by the column index of the cell. <para/>
        /// This property is preferred when rendering the report.
        /// </summary>
        public List<List<ReportCellInformation>> GridRows
        {
            // A new list of lists is built on every read, so changing the result does not change
            // Cells. Each row scans all the cells. Example: with Rows = 2 and cells at (0,1),
            // (0,0), (1,0) and (3,0), the result is [[(0,0),(0,1)],[(1,0)]], and the row-3 cell is
            // dropped. A row with no cells gives an empty inner list, and Rows of 0 or less gives
            // an empty result.
            get
            {
                // Organize the cells by grid row: <Row number> = [ <cell>, <cell>, ... ]
                List<List<ReportCellInformation>> tableRows = new List<List<ReportCellInformation>>();

                for (int row = 0; row < Rows; row++)
                {
                    tableRows.Add(Cells.Items.Where(c => c.Row == row).OrderBy(c => c.Column).ToList());
                }

                return tableRows;
            }
        }

        /// <summary>
        /// Registers ApplyVariablesGenerated for this type before the type is first used, so
        /// variable application reaches the nested Cells store.
        /// </summary>
        static SeriesReportGeneratorGridPartProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<SeriesReportGeneratorGridPartProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// The cast throws for a target of another type; a null target reaches ApplyTo, which
        /// throws ArgumentNullException.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((SeriesReportGeneratorGridPartProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// The type-specific implementation corresponding to <see cref="IGeneratedApplyProperties{TProperties}.ApplyPropertiesToTarget(Object, IRecordFactory, Func{Object,String,Boolean})"/>
        /// in this class. Refer to that method for documentation.
        /// </summary>
        public virtual void ApplyTo(SeriesReportGeneratorGridPartProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Rows and Columns are copied independently, so a filter can copy the counts without
            // the cells or the reverse.
            if (filter == null || filter(this, "Rows"))
            {
                target.Rows = this.Rows;
            }

            if (filter == null || filter(this, "Columns"))
            {
                target.Columns = this.Columns;
            }

            // The whole cell collection is gated under the single name "Cells". The same filter is
            // then passed into ApplyProperties2, so it is also consulted for the properties of the
            // nested items.
            if (filter == null || filter(this, "Cells"))
            {
                NestedItems<ReportCellInformation> source = this.Cells;

                if (source == null)
                {
                    throw new ArgumentException("Nested property 'Cells' in source must not be null.");
                }

                NestedItems<ReportCellInformation> target1 = target.Cells;

                if (target1 == null)
                {
                    throw new ArgumentException("Nested target property 'Cells' must not be null because it does not have a setter.");
                }

                // The cell items are merged into the target's existing collection by
                // ManuscriptUtilities.ApplyProperties2, because Cells has no setter to replace it.
                ManuscriptUtilities.ApplyProperties2(source, target1, recordFactory, filter);
            }
        }

        /// <summary>
        /// Applies any variables to this instance. The method will only be called when this instance has at least one string-typed
        /// properties with a possible non-null value.
        /// </summary>
        /// <param name="store">The property store</param>
        /// <param name="variables">The available source variables</param>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase store, IReadOnlyDictionary<string, DocumentVariable> variables, IConverter converter)
        {
            // Nothing happens when the store has no nested "Cells" entry. Otherwise variables are
            // applied through the NestedItems type, and the nested store is written back under
            // "Cells", so the outer store holds the result.
            if (store.TryGetNestedProperty("Cells", out ManuscriptPropertiesBase Cells_store))
            {
                Cells_store.ApplyVariables(typeof(NestedItems<ReportCellInformation>), variables, converter);
                store.StoreProperty("Cells", Cells_store.ManuscriptPropertyStore);
            }
        }

        /// <summary>
        /// Applies the values from the supplied <paramref name="store"/> to this instance.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// The type-specific implementation corresponding to <see cref="IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase, IConverter, IRecordFactory)"/>
        /// in this class. Refer to that method for documentation.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Load property: Rows
            object __obj_Rows = __store.GetPropertyObject("Rows");

            // A stored value is used when present, converted if it is not already an int.
            if (__obj_Rows != null)
            {
                if (__obj_Rows is System.Int32 __typed_Rows)
                {
                    Rows = __typed_Rows;
                }
                else
                {
                    Rows = __converter.ChangeType<System.Int32>(__obj_Rows);
                }
            }
            else
            {
                // With no stored value, an IPropertyDefault implementation on this instance takes
                // precedence. If it reports a default whose value is null, neither branch below
                // runs, and Rows keeps its current value.
                if (this is IPropertyDefault __def_Rows && __def_Rows.HasDefaultValue("Rows"))
                {
                    object __obj_Rows_default = __def_Rows.GetDefaultValue("Rows");

                    if (__obj_Rows_default is System.Int32 __typed_Rows_default)
                    {
                        Rows = __typed_Rows_default;
                    }
                    else if (__obj_Rows_default != null)
                    {
                        Rows = __converter.ChangeType<System.Int32>(__obj_Rows_default);
                    }
                }
                else
                {
                    // The fixed fallback of 1 matches the attribute's Default = 1.
                    Rows = 1;
                }
            }

            // Load property: Columns
            object __obj_Columns = __store.GetPropertyObject("Columns");

            if (__obj_Columns != null)
            {
                if (__obj_Columns is System.Int32 __typed_Columns)
                {
                    Columns = __typed_Columns;
                }
                else
                {
                    Columns = __converter.ChangeType<System.Int32>(__obj_Columns);
                }
            }
            else
            {
                // Columns follows the same order as Rows: the stored value, then the
                // IPropertyDefault default (a null default leaves Columns unchanged), then 1.
                if (this is IPropertyDefault __def_Columns && __def_Columns.HasDefaultValue("Columns"))
                {
                    object __obj_Columns_default = __def_Columns.GetDefaultValue("Columns");

                    if (__obj_Columns_default is System.Int32 __typed_Columns_default)
                    {
                        Columns = __typed_Columns_default;
                    }
                    else if (__obj_Columns_default != null)
                    {
                        Columns = __converter.ChangeType<System.Int32>(__obj_Columns_default);
                    }
                }
                else
                {
                    Columns = 1;
                }
            }

            // Load property: Cells
            object __obj_Cells = __store.GetPropertyObject("Cells");
            // The "as" cast yields null when the stored object is missing or not an
            // ImmutableSearchTree.
            var Cells_origStore = (__obj_Cells as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>);
            var __nestedProp_Cells = this.Cells;
            if (__nestedProp_Cells != null)
            {
                // An empty tree stands in for a missing Cells store, so LoadRecord still runs and
                // brings the collection into line with an empty store.
                var pcb = new AnalysisChannelProperties("Cells", Cells_origStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                pcb.LoadRecord(__nestedProp_Cells, __converter, __factory);
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
