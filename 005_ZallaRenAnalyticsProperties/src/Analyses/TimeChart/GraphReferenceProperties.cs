/*
 * Holds one string setting, GraphId, for a time-chart graph reference and moves it between a
 * property store and record objects. ApplyTo copies GraphId onto another instance, gated by an
 * optional filter, and the non-generic interface method casts and forwards to it.
 * LoadRecordFromStoreGenerated reads GraphId from the store, falls back to an IPropertyDefault
 * default, and then signals DoneSettingPropertiesFromSet. The static constructor registers a
 * variable hook whose body is empty.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public class GraphReferenceProperties : ChannelPropertiesBase, IGeneratedApplyProperties<GraphReferenceProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        private string m_graphId;

        [ManuscriptProperty("Graph id")]
        public required string GraphId
        {
            get { return m_graphId; }
            set
            {
                UpdateProperty(ref m_graphId, value, nameof(GraphId));
            }
        }

        /// <summary>
        /// Registers the variable hook for this type once, before the type is first used.
        /// </summary>
        static GraphReferenceProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<GraphReferenceProperties>((__store, __variables, __converter) =>
            {
                ApplyVariablesGenerated(__store, __variables, __converter);
            });
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
              // The cast throws InvalidCastException for a target of another type; a null target
              // passes the cast and is rejected in ApplyTo.
              ApplyTo((GraphReferenceProperties)target, recordFactory, filter);
        }

        public virtual void ApplyTo(GraphReferenceProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
                // The filter receives this source and the name "GraphId"; when it returns false,
                // target.GraphId keeps its old value, and a null filter always copies.
                if (filter == null || filter(this, "GraphId")) target.GraphId = GraphId;
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            {
                // Resolution order is a stored value first, then a default from IPropertyDefault
                // if this object implements it, then null.
                var __v = __store.GetPropertyObject("GraphId");
                if (__v != null)
                {
                    if (__v is string __s0)
                    {
                        GraphId = __s0;
                    }
                    else
                    {
                        // A stored non-string value, such as a number, is turned into a string
                        // through the converter rather than rejected.
                        GraphId = __converter.ChangeType<string>(__v);
                    }
                }
                else if (this is IPropertyDefault __pd && __pd.HasDefaultValue("GraphId"))
                {
                    var __defaultValue = __pd.GetDefaultValue("GraphId");
                    if (__defaultValue is string __s1)
                    {
                        GraphId = __s1;
                    }
                    else if (__defaultValue != null)
                    {
                        GraphId = __converter.ChangeType<string>(__defaultValue);
                    }
                    else
                    {
                        // The default exists but is null, so the setter receives null explicitly.
                        GraphId = null;
                    }
                }
                else
                {
                    // With neither a stored value nor a default, GraphId is cleared, so a value
                    // from an earlier load does not survive.
                    GraphId = default;
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
