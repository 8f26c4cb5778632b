/*
 * Formula analysis settings: whether input series are also output, how missing inputs are handled,
 * and a nested set of series aliases. ApplyTo copies the two scalar settings and then merges the
 * aliases into the target's existing FormulaAliasProperties. Variable application here touches
 * only the nested alias store. Loading reads each scalar from the store, falling back to an
 * IPropertyDefault default and then to a fixed value. It then loads the aliases from their nested
 * store and finally calls DoneSettingPropertiesFromSet.
 */
using System;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Formula
{
    public class FormulaProperties : PropertyChangedBase, IGeneratedApplyProperties<FormulaProperties>, IGeneratedLoadRecord
    {
        /// <summary>
        /// Initialised to true, which agrees with the attribute default and with the load's fixed
        /// fallback.
        /// </summary>
        private bool m_includeInputSeriesAsOutput = true;
        /// <summary>
        /// Has no initializer, so it holds the enum's zero value until a load. A load with no
        /// stored value and no default sets it to MissingInputMode.Error.
        /// </summary>
        private MissingInputMode m_selectedMissingInputMode;

        [ManuscriptProperty("Output input series", Default = true)]
        public bool IncludeInputSeriesAsOutput
        {
            get { return m_includeInputSeriesAsOutput; }
            set { this.UpdateProperty(ref m_includeInputSeriesAsOutput, value, nameof(IncludeInputSeriesAsOutput)); }
        }

        [ManuscriptProperty("The way we should handle missing series", Default = MissingInputMode.Error)]
        public MissingInputMode SelectedMissingInputMode
        {
            get { return m_selectedMissingInputMode; }
            set { this.UpdateProperty(ref m_selectedMissingInputMode, value, nameof(SelectedMissingInputMode)); }
        }

        /// <summary>
        /// Get-only and created with the object; ApplyTo and loading both update this instance in
        /// place.
        /// </summary>
        [ManuscriptNestedProperty]
        public FormulaAliasProperties FormulaAlias { get; } = new FormulaAliasProperties();

        static FormulaProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<FormulaProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Throws on the cast if the target is of another type.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((FormulaProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// A null filter copies all three properties; otherwise filter(this, name) decides each
        /// one. The filter is also passed into the nested alias merge.
        /// </summary>
        public virtual void ApplyTo(FormulaProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (filter == null || filter(this, nameof(IncludeInputSeriesAsOutput))) {
                target.IncludeInputSeriesAsOutput = this.IncludeInputSeriesAsOutput;
            }

            if (filter == null || filter(this, nameof(SelectedMissingInputMode))) {
                target.SelectedMissingInputMode = this.SelectedMissingInputMode;
            }

            // Aliases are merged through ApplyProperties2 rather than assigned, because the target
            // property has no setter.
            if (filter == null || filter(this, nameof(FormulaAlias))) {
                var sourceProperties = this.FormulaAlias;
                var targetProperties = target.FormulaAlias;

                if (sourceProperties == null)
                {
                    throw new ArgumentException("Nested property 'FormulaAlias' in source must not be null.");
                }

                // The target's alias object must already exist; without a setter there is no way
                // to supply one here.
                if (targetProperties == null)
                {
                    throw new ArgumentException("Nested target property 'FormulaAlias' must not be null because it does not have a setter.");
                }

                ManuscriptUtilities.ApplyProperties2<FormulaAliasProperties>(sourceProperties, targetProperties, recordFactory, filter);
            }
        }

        /// <summary>
        /// Processes only the nested FormulaAlias entry. When it exists, variables are applied with
        /// the alias type, and the resulting store is written back under the same name.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            if (__store.TryGetNestedProperty(nameof(FormulaAlias), out var __nestedProperty))
            {
                __nestedProperty.ApplyVariables(typeof(FormulaAliasProperties), __variables, __converter);
                
                __store.StoreProperty(nameof(FormulaAlias), __nestedProperty.ManuscriptPropertyStore);
            }
        }

        /// <summary>
        /// Forwards to the virtual method so that subclasses can extend loading.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // A stored bool is taken as is; a stored value of any other type is converted with
            // __converter.ChangeType<bool>.
            var __IncludeInputSeriesAsOutputObject = __store.GetPropertyObject(nameof(IncludeInputSeriesAsOutput));
            if (__IncludeInputSeriesAsOutputObject != null)
            {
                if (__IncludeInputSeriesAsOutputObject is bool __IncludeInputSeriesAsOutputValue)
                {
                    this.IncludeInputSeriesAsOutput = __IncludeInputSeriesAsOutputValue;
                }
                else
                {
                    this.IncludeInputSeriesAsOutput = __converter.ChangeType<bool>(__IncludeInputSeriesAsOutputObject);
                }
            }
            else
            {
                // An IPropertyDefault default is used only when one exists for this name. A null
                // default assigns nothing, so the current value stays. For example, with no stored
                // value and no IPropertyDefault, the property becomes true.
                if (this is IPropertyDefault __IncludeInputSeriesAsOutputDefault && __IncludeInputSeriesAsOutputDefault.HasDefaultValue(nameof(IncludeInputSeriesAsOutput)))
                {
                    var __IncludeInputSeriesAsOutputDefaultValue = __IncludeInputSeriesAsOutputDefault.GetDefaultValue(nameof(IncludeInputSeriesAsOutput));
                    if (__IncludeInputSeriesAsOutputDefaultValue is bool TypedIncludeInputSeriesAsOutputDefaultValue)
                    {
                        this.IncludeInputSeriesAsOutput = TypedIncludeInputSeriesAsOutputDefaultValue;
                    }
                    else if (__IncludeInputSeriesAsOutputDefaultValue != null)
                    {
                        this.IncludeInputSeriesAsOutput = __converter.ChangeType<bool>(__IncludeInputSeriesAsOutputDefaultValue);
                    }
                }
                else
                {
                    this.IncludeInputSeriesAsOutput = true;
                }
                
            }

            // Same pattern for the missing-input mode. Its fixed fallback, Error, matches the
            // attribute default.
            var __SelectedMissingInputModeObject = __store.GetPropertyObject(nameof(SelectedMissingInputMode));
            if (__SelectedMissingInputModeObject != null)
            {
                if (__SelectedMissingInputModeObject is MissingInputMode __SelectedMissingInputModeValue)
                {
                    this.SelectedMissingInputMode = __SelectedMissingInputModeValue;
                }
                else
                {
                    this.SelectedMissingInputMode = __converter.ChangeType<MissingInputMode>(__SelectedMissingInputModeObject);
                }
            }
            else
            {
                // As with the bool, a null default from IPropertyDefault leaves
                // SelectedMissingInputMode unchanged.
                if (this is IPropertyDefault __SelectedMissingInputModeDefault && __SelectedMissingInputModeDefault.HasDefaultValue(nameof(SelectedMissingInputMode)))
                {
                    var __SelectedMissingInputModeDefaultValue = __SelectedMissingInputModeDefault.GetDefaultValue(nameof(SelectedMissingInputMode));
                    if (__SelectedMissingInputModeDefaultValue is MissingInputMode TypedSelectedMissingInputModeDefaultValue)
                    {
                        this.SelectedMissingInputMode = TypedSelectedMissingInputModeDefaultValue;
                    }
                    else if (__SelectedMissingInputModeDefaultValue != null)
                    {
                        this.SelectedMissingInputMode = __converter.ChangeType<MissingInputMode>(__SelectedMissingInputModeDefaultValue);
                    }
                }
                else
                {
                    this.SelectedMissingInputMode = MissingInputMode.Error;
                }
                
            }

            // The alias data is expected as an ImmutableSearchTree; a missing entry, or one of
            // another type, becomes null here.
            var __FormulaAliasObject = __store.GetPropertyObject(nameof(FormulaAlias)) as ImmutableSearchTree<string, object>;
            if (this.FormulaAlias != null)
            {
                // Wraps the tree, or an empty tree when there is none, as a channel named after
                // the property, then loads it into the existing alias object. That load runs the
                // alias collection's own add and remove logic.
                var __FormulaAliasChannel = new AnalysisChannelProperties(nameof(FormulaAlias), __FormulaAliasObject ?? ImmutableSearchTree<string, object>.Empty);
                __FormulaAliasChannel.LoadRecord(this.FormulaAlias, __converter, __factory);
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
