/*
 * Holds one sort-level flag, ExcludeMissingRelativeObservations, and connects it to the manuscript
 * property machinery through two explicit interface implementations. ApplyPropertiesToTarget casts
 * the untyped target and forwards to the virtual ApplyTo, which copies the flag when the filter
 * allows it. LoadRecordFromStore likewise forwards to the virtual LoadRecordFromStoreGenerated.
 * That method resolves the flag from the store, then from a default, then falls back to false, and
 * then signals completion. The static constructor registers a variable hook whose body is empty.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Sort
{
    /// <summary>
    /// Represents SortProperties.
    /// </summary>
    public class SortProperties : PropertyChangedBase, IGeneratedApplyProperties<SortProperties>, IGeneratedLoadRecord
    {
        /// <summary>
        /// A value indicating whether the output should exclude source observations without corresponding master observations.
        /// </summary>
        private bool m_excludeMissingRelativeObservations;

        /// <summary>
        /// Gets or sets a value indicating whether the output should exclude source observations without corresponding master observations.
        /// </summary>
        [ManuscriptProperty("Exclude values that are missing in the master series", Default = false)]
        public bool ExcludeMissingRelativeObservations
        {
            get {
                return m_excludeMissingRelativeObservations;
            }

            set {
                UpdateProperty(ref m_excludeMissingRelativeObservations, value);
            }
        }

        static SortProperties()
        {
            // Runs once per type, before first use, so ManuscriptUtilities has the hook before any
            // instance exists.
            ManuscriptUtilities.RegisterApplyVariables<SortProperties>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            // A direct cast: a target of another type throws InvalidCastException here, while a
            // null target passes the cast and is rejected by ApplyTo.
            this.ApplyTo((SortProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// Apply properties in the current instance to the target instance.
        /// </summary>
        /// <param name="target">The target to which to write properties.</param>
        /// <param name="recordFactory">Factory to create records in the ManuscriptPropertiesBase.</param>
        /// <param name="filter">A function to filter properties that are written.</param>
        public virtual void ApplyTo(SortProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // A null filter copies the flag. Otherwise the filter gets this source instance and
            // the property name, and a false result leaves the target's flag as it was.
            if (filter == null || filter(this, "ExcludeMissingRelativeObservations"))
            {
                target.ExcludeMissingRelativeObservations = ExcludeMissingRelativeObservations;
            }
        }

        /// <summary>
        /// The registered hook does nothing, so applying document variables changes nothing on this
        /// type.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            // The interface call goes to the protected virtual method, so a derived type's
            // override is what runs.
            this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            // variable property: 'ExcludeMissingRelativeObservations'
            {
                object __value = __store.GetPropertyObject("ExcludeMissingRelativeObservations");

                if (__value != null)
                {
                    // A stored bool is used as is, and any other non-null value is passed to the
                    // converter.
                    if (__value is bool)
                    {
                        var __var = (bool)__value;
                        ExcludeMissingRelativeObservations = __var;
                    }
                    else
                    {
                        ExcludeMissingRelativeObservations = __converter.ChangeType<bool>(__value);
                    }
                }
                else
                {
                    var __default = this as IPropertyDefault;
                    if (__default != null && __default.HasDefaultValue("ExcludeMissingRelativeObservations"))
                    {
                        var __defaultValue = __default.GetDefaultValue("ExcludeMissingRelativeObservations");
                        // When the default is present but null, no assignment happens and the flag
                        // keeps its current value.
                        if (__defaultValue is bool)
                        {
                            var __var = (bool)__defaultValue;
                            ExcludeMissingRelativeObservations = __var;
                        }
                        else if (__defaultValue != null)
                        {
                            ExcludeMissingRelativeObservations = __converter.ChangeType<bool>(__defaultValue);
                        }
                    }
                    else
                    {
                        // The fallback is false, the same as the attribute's Default.
                        ExcludeMissingRelativeObservations = false;
                    }
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
