/*
 * Keeps a nested collection of document variables together with a dictionary lookup derived from
 * it, and wires both into the manuscript property machinery. ApplyTo copies the lookup and the
 * collection to another instance under an optional per-property filter.
 * LoadRecordFromStoreGenerated fills the collection from the store's Variables tree. The static
 * constructor registers ApplyVariablesGenerated so that stored nested variables can be rewritten
 * with new values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties
{
    public class VariableProperties : PropertyChangedBase, IGeneratedApplyProperties<VariableProperties>,
        IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Starts as an empty collection, so loading normally goes through the branch that fills
        /// the existing instance rather than the factory branch.
        /// </summary>
        private NestedItems<DocumentVariable> m_variables = new NestedItems<DocumentVariable>();

        [ManuscriptNestedProperty]
        public NestedItems<DocumentVariable> Variables
        {
            get { return this.m_variables; }
            set { this.UpdateProperty(ref this.m_variables, value); }
        }

        private IReadOnlyDictionary<string, DocumentVariable> m_variableLookup;

        [PresentationProperty]
        public IReadOnlyDictionary<string, DocumentVariable> VariableLookup
        {
            get { return this.m_variableLookup; }
            set { this.UpdateProperty(ref this.m_variableLookup, value); }
        }

        public void UpdateLookup()
        {
            // Rebuilds the lookup from the current items and assigns it as a whole. Keys take the
            // form Variable\ plus the channel id, so channel id 42 gives Variable\42. Within the
            // code shown, nothing else refreshes the lookup when Variables changes.
            this.VariableLookup = this.Variables.Items
                .Where(v => string.IsNullOrEmpty(v["Name"]))
                .ToDictionaryLastIfKeyDuplicate(v => "Variable\\" + v.ChannelId);
        }

        static VariableProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<VariableProperties>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory,
            Func<object, string, bool> filter)
        {
            this.ApplyTo((VariableProperties)target, recordFactory, filter);
        }

        public virtual void ApplyTo(VariableProperties target, IRecordFactory recordFactory,
            Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // A null filter copies every property. Otherwise the filter receives this source and
            // the property name, and it decides for each property.
            if (filter == null || filter(this, "VariableLookup"))
            {
                target.VariableLookup = this.VariableLookup;
            }

            if (filter == null || filter(this, "Variables"))
            {
                var source = this.Variables;
                if (source == null)
                {
                    // A null source collection is an error rather than a request to clear the
                    // target's collection.
                    throw new ArgumentException("Nested property 'Variables' in source must not be null.");
                }

                var destination = target.Variables;
                if (destination == null)
                {
                    // A target without a collection gets one from the record factory, or a default
                    // instance if the factory returns null. It is assigned to target before the
                    // nested items are applied into it.
                    destination = (NestedItems<DocumentVariable>)recordFactory.Create(
                            typeof(NestedItems<DocumentVariable>), "Variables", source)
                        ?? Activator.CreateInstance<NestedItems<DocumentVariable>>();
                    target.Variables = destination;
                }

                ManuscriptUtilities.ApplyProperties2<NestedItems<DocumentVariable>>(source, destination, recordFactory, filter);
            }
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase store,
            IReadOnlyDictionary<string, DocumentVariable> variables, IConverter converter)
        {
            ManuscriptPropertiesBase nested;
            // Nothing happens when the store has no nested Variables entry. Otherwise the nested
            // store is updated and written back under the same key.
            if (store.TryGetNestedProperty("Variables", out nested))
            {
                nested.ApplyVariables(typeof(NestedItems<DocumentVariable>), variables, converter);
                store.StoreProperty("Variables", nested.ManuscriptPropertyStore);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase store, IConverter converter,
            IRecordFactory factory)
        {
            this.LoadRecordFromStoreGenerated(store, converter, factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase store, IConverter converter,
            IRecordFactory factory)
        {
            // A missing entry, or one of another type, becomes null through the as cast and is
            // replaced by an empty tree, so loading still proceeds.
            var tree = store.GetPropertyObject("Variables") as ImmutableSearchTree<string, object>;
            var variables = this.Variables;
            if (variables != null)
            {
                var nested = new AnalysisChannelProperties("Variables", tree ?? ImmutableSearchTree<string, object>.Empty);
                nested.LoadRecord<NestedItems<DocumentVariable>>(variables, converter, factory);
            }
            else
            {
                var nested = new AnalysisChannelProperties("Variables", tree ?? ImmutableSearchTree<string, object>.Empty);
                var created = (NestedItems<DocumentVariable>)factory.Create(
                    typeof(NestedItems<DocumentVariable>), "Variables", nested);
                // When the factory returns null, Variables is left null.
                if (created != null)
                {
                    nested.LoadRecord<NestedItems<DocumentVariable>>(created, converter, factory);
                    this.Variables = created;
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
