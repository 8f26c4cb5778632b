/*
 * Holds two report-wide settings, the report date and whether rows without entity values are
 * hidden, and moves them between instances and a property store. ApplyTo copies each setting
 * unless the filter rejects its property name. Variable application does nothing, since neither
 * property is a string. Loading takes each value from the store, converting it if its type
 * differs. When a value is absent, loading falls back to an IPropertyDefault default and then to a
 * fixed fallback.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesReportGenerator
{
    public class SeriesReportGeneratorProperties : PropertyChangedBase, IGeneratedApplyProperties<SeriesReportGeneratorProperties>, IGeneratedLoadRecord
    {
        /// <summary>
        /// <para>The date of the report</para>
        /// </summary>
        [ManuscriptProperty("The date of the report", Default = "")]
        public PointInTime ReportDate
        {
            get => m_reportDate;
            set => this.UpdateProperty(ref m_reportDate, value, "ReportDate");
        }
        /// <summary>
        /// A new instance starts at PointInTime.Empty. Loading without a stored value or an
        /// IPropertyDefault default instead assigns whatever the converter makes of the empty
        /// string, so the two starting points need not be equal.
        /// </summary>
        private PointInTime m_reportDate = PointInTime.Empty;

        /// <summary>
        /// <para>Hide rows without any entity values</para>
        /// </summary>
        [ManuscriptProperty("Hide rows without any entity values", Default = false)]
        public bool HideRowsWithoutEntityValues
        {
            get => m_hideRowsWithoutEntityValues;
            set => this.UpdateProperty(ref m_hideRowsWithoutEntityValues, value, "HideRowsWithoutEntityValues");
        }
        /// <summary>
        /// Starts as false, the same value loading falls back to when nothing is stored and no
        /// default is provided.
        /// </summary>
        private bool m_hideRowsWithoutEntityValues;
        static SeriesReportGeneratorProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<SeriesReportGeneratorProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// The cast throws for a target of another type; a null target reaches ApplyTo, which
        /// throws ArgumentNullException.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((SeriesReportGeneratorProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// The type-specific implementation corresponding to <see cref="IGeneratedApplyProperties{TProperties}.ApplyPropertiesToTarget(Object, IRecordFactory, Func{Object,String,Boolean})"/>
        /// in this class. Refer to that method for documentation.
        /// </summary>
        public virtual void ApplyTo(SeriesReportGeneratorProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // The null check comes first, so the filter is never called for a null target.
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // A null filter copies both settings; otherwise each is copied only if the filter
            // returns true for this instance and the property's name.
            if (filter == null || filter(this, "ReportDate"))
            {
                target.ReportDate = this.ReportDate;
            }

            if (filter == null || filter(this, "HideRowsWithoutEntityValues"))
            {
                target.HideRowsWithoutEntityValues = this.HideRowsWithoutEntityValues;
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
            // No string properties found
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
            // Load property: ReportDate
            object __obj_ReportDate = __store.GetPropertyObject("ReportDate");

            // A stored PointInTime is used directly; any other non-null stored value goes through
            // the converter.
            if (__obj_ReportDate != null)
            {
                if (__obj_ReportDate is ZallaRen.Common.Entities.PointInTime __typed_ReportDate)
                {
                    ReportDate = __typed_ReportDate;
                }
                else
                {
                    ReportDate = __converter.ChangeType<ZallaRen.Common.Entities.PointInTime>(__obj_ReportDate);
                }
            }
            else
            {
                // With no stored value, an IPropertyDefault implementation on this instance is
                // consulted before the fixed fallback.
                if (this is IPropertyDefault __def_ReportDate && __def_ReportDate.HasDefaultValue("ReportDate"))
                {
                    object __obj_ReportDate_default = __def_ReportDate.GetDefaultValue("ReportDate");

                    if (__obj_ReportDate_default is ZallaRen.Common.Entities.PointInTime __typed_ReportDate_default)
                    {
                        ReportDate = __typed_ReportDate_default;
                    }
                    else if (__obj_ReportDate_default != null)
                    {
                        ReportDate = __converter.ChangeType<ZallaRen.Common.Entities.PointInTime>(__obj_ReportDate_default);
                    }
                    else
                    {
                        // A null default explicitly sets ReportDate to null.
                        // HideRowsWithoutEntityValues, by contrast, keeps its current value when
                        // its default is null.
                        ReportDate = null;
                    }
                }
                else
                {
                    // The fixed fallback passes the attribute's Default of "" through the
                    // converter rather than assigning PointInTime.Empty, so the result depends on
                    // how the converter turns that string into a PointInTime.
                    ReportDate = __converter.ChangeType<ZallaRen.Common.Entities.PointInTime>("");
                }
            }

            // Load property: HideRowsWithoutEntityValues
            object __obj_HideRowsWithoutEntityValues = __store.GetPropertyObject("HideRowsWithoutEntityValues");

            // A stored bool is used directly; other stored types are converted through the
            // converter.
            if (__obj_HideRowsWithoutEntityValues != null)
            {
                if (__obj_HideRowsWithoutEntityValues is System.Boolean __typed_HideRowsWithoutEntityValues)
                {
                    HideRowsWithoutEntityValues = __typed_HideRowsWithoutEntityValues;
                }
                else
                {
                    HideRowsWithoutEntityValues = __converter.ChangeType<System.Boolean>(__obj_HideRowsWithoutEntityValues);
                }
            }
            else
            {
                // A null default from IPropertyDefault matches neither branch below, so the flag
                // keeps its current value.
                if (this is IPropertyDefault __def_HideRowsWithoutEntityValues && __def_HideRowsWithoutEntityValues.HasDefaultValue("HideRowsWithoutEntityValues"))
                {
                    object __obj_HideRowsWithoutEntityValues_default = __def_HideRowsWithoutEntityValues.GetDefaultValue("HideRowsWithoutEntityValues");

                    if (__obj_HideRowsWithoutEntityValues_default is System.Boolean __typed_HideRowsWithoutEntityValues_default)
                    {
                        HideRowsWithoutEntityValues = __typed_HideRowsWithoutEntityValues_default;
                    }
                    else if (__obj_HideRowsWithoutEntityValues_default != null)
                    {
                        HideRowsWithoutEntityValues = __converter.ChangeType<System.Boolean>(__obj_HideRowsWithoutEntityValues_default);
                    }
                }
                else
                {
                    // The fixed fallback of false matches the attribute's Default = false.
                    HideRowsWithoutEntityValues = false;
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
