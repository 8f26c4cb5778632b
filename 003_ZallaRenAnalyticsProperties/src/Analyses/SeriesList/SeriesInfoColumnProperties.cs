/*
 * Describes one column of the series info view by its name and width, with a channel id the
 * constructor requests for each new instance. ApplyTo copies the two values under an optional
 * per-name filter. LoadRecordFromStoreGenerated reads them from a store and falls back straight to
 * "{default}" and 90, with no IPropertyDefault lookup and no completion call afterwards.
 */
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Numerics;
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    public sealed class SeriesInfoColumnProperties : ChannelIdPropertiesBase, IGeneratedApplyProperties<SeriesInfoColumnProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        private string m_columnName = "{default}";
        private double m_width = 90;

        /// <summary>
        /// Each new instance asks Manuscript.CreateChannelId for its channel id. Code that creates
        /// columns may overwrite ChannelId later.
        /// </summary>
        public SeriesInfoColumnProperties()
        {
            ChannelId = Manuscript.CreateChannelId();
        }

        [ManuscriptProperty("The column name", Default = "{default}")]
        public string ColumnName { get { return m_columnName; } set { UpdateProperty(ref m_columnName, value); } }

        [ManuscriptProperty("The column width", Default = 90d)]
        public double Width
        {
            get { return m_width; }
            // Compares approximately instead of using ==. Assigning a value that
            // NumericalUtilities treats as equal to the current width changes nothing and raises
            // no notification; only a real change stores the value and calls OnPropertyChanged for
            // Width.
            set { if (!NumericalUtilities.AreValuesApproximatelyEqual(value, m_width)) { m_width = value; OnPropertyChanged(nameof(Width)); } }
        }

        #region Generated methods
#pragma warning disable 108,114

        static SeriesInfoColumnProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<SeriesInfoColumnProperties>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((SeriesInfoColumnProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// Not virtual because the class is sealed. ColumnName is copied before Width, each only
        /// when filter is null or filter(this, name) returns true.
        /// </summary>
        public void ApplyTo(SeriesInfoColumnProperties target, IRecordFactory recordFactory, System.Func<object, string, bool> filter = null)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            if (filter == null || filter(this, "ColumnName")) 
            {
                target.ColumnName = ColumnName;
            }

            if (filter == null || filter(this, "Width")) 
            {
                target.Width = Width;
            }
        }

        /// <summary>
        /// Has an empty body, so the registered callback leaves this type's values as they are.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// A missing stored value goes straight to the literal default. For example, a store
        /// without Width sets Width to 90 even if the instance held 120. Nothing is called once
        /// both values are set.
        /// </summary>
        private void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            {
                object __v = __store.GetPropertyObject("ColumnName");

                if (__v != null)
                {
                    if (__v is string)
                    {
                        ColumnName = (string)__v;
                    }
                    else
                    {
                        ColumnName = __converter.ChangeType<string>(__v);
                    }
                }
                else 
                {
                    ColumnName = "{default}";
                }
            }
            {
                object __v = __store.GetPropertyObject("Width");

                if (__v != null)
                {
                    if (__v is double)
                    {
                        Width = (double)__v;
                    }
                    else
                    {
                        Width = __converter.ChangeType<double>(__v);
                    }
                }
                else 
                {
                    Width = 90d;
                }
            }
        }
#pragma warning restore 108,114
        #endregion
    }
}
