/*
 * One alias entry: a channel id that ties it to a stored channel, and an alias string. ApplyTo
 * copies Alias after the base copy, but not the channel id, so the target keeps its own identity.
 * Loading runs the base load, reads Alias with the usual default fallback, and then signals
 * completion.
 */
using System;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Formula
{
    public class FormulaSeriesAliasProperties : ListChannelBase, IChannelItem
    {
        /// <summary>
        /// Starts empty, matching the attribute default and the load's fixed fallback.
        /// </summary>
        private string m_alias = string.Empty;

        /// <summary>
        /// The key that the alias collection uses to match this item to a stored channel; it is
        /// assigned when the collection creates the item.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string AnalysisChannelId { get; set; }

        [ManuscriptProperty("Series alias", Default = "")]
        public string Alias
        {
            get { return m_alias; }
            set { this.UpdateProperty(ref m_alias, value, nameof(Alias)); }
        }

        static FormulaSeriesAliasProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<FormulaSeriesAliasProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// A target of another ListChannelBase subtype receives only the base properties. Alias is
        /// copied only when the filter is null or returns true for it.
        /// </summary>
        public override void ApplyTo(ListChannelBase target, AnalyticsProperties.IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            base.ApplyTo(target, recordFactory, filter);

            var typedTarget = target as FormulaSeriesAliasProperties;
            if (typedTarget == null)
            {
                return;
            }

            if (filter == null || filter(this, nameof(Alias))) {
                typedTarget.Alias = this.Alias;
            }
        }

        /// <summary>
        /// Only the inherited properties take part in variable application; Alias is not passed
        /// over here.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // A stored string is assigned as is; any other stored type is converted to string.
            var __AliasObject = __store.GetPropertyObject(nameof(Alias));
            if (__AliasObject != null)
            {
                if (__AliasObject is string __AliasValue)
                {
                    this.Alias = __AliasValue;
                }
                else
                {
                    this.Alias = __converter.ChangeType<string>(__AliasObject);
                }
            }
            else
            {
                // Unlike the enum and bool properties elsewhere, a null default here sets Alias to
                // null. When there is no default at all, Alias becomes the empty string.
                if (this is IPropertyDefault __AliasDefault && __AliasDefault.HasDefaultValue(nameof(Alias)))
                {
                    var __AliasDefaultValue = __AliasDefault.GetDefaultValue(nameof(Alias));
                    if (__AliasDefaultValue is string TypedAliasDefaultValue)
                    {
                        this.Alias = TypedAliasDefaultValue;
                    }
                    else if (__AliasDefaultValue != null)
                    {
                        this.Alias = __converter.ChangeType<string>(__AliasDefaultValue);
                    }
                    else
                    {
                        this.Alias = null;
                    }
                }
                else
                {
                    this.Alias = "";
                }
                
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
