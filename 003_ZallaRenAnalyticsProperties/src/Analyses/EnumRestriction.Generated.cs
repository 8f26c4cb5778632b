/*
 * Lets the enum restrictions take part in variable binding and in loading from a store.
 * EnumRestriction<T> first handles the VariableRestriction members and then the nested Entries
 * list. Each sealed subclass registers its own handler, which forwards to the matching closed
 * EnumRestriction type. Loading runs the base load before Entries.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Collections;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    // Members that [GenerateLoadRecordMethod] and [GenerateApplyVariablesMethod] stand for.
    public abstract partial class EnumRestriction<T>
    {
        /// <summary>
        /// A static constructor in a generic class runs once per closed type, so each
        /// EnumRestriction&lt;T&gt; with a distinct T registers its own handler.
        /// </summary>
        static EnumRestriction()
        {
            ManuscriptUtilities.RegisterApplyVariables<EnumRestriction<T>>(ApplyVariablesGenerated);
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(VariableRestriction), __store, __variables, __converter);
            // Entries is handled only when the store holds a nested property under that name;
            // otherwise only the VariableRestriction members are bound.
            if (__store.TryGetNestedProperty("Entries", out var nestedProp))
            {
                nestedProp.ApplyVariables(typeof(ObservableNestedItems<EnumEntry<T>>), __variables, __converter);
                // The nested store is written back under Entries after its variables are applied,
                // so this line must follow the ApplyVariables call.
                __store.StoreProperty("Entries", nestedProp.ManuscriptPropertyStore);
            }
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // The base members load first; Entries is resolved after them.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // Entries is get-only and starts with one enabled entry per value; a stored list
            // replaces them, no stored list keeps them.
            if (__store.GetPropertyObject("Entries") is ImmutableSearchTree<string, object> __Entries_store)
            {
                // Reached only for a stored ImmutableSearchTree<string, object>; a stored value of
                // any other type is skipped just like a missing one.
                var __instance = new AnalysisChannelProperties("Entries", __Entries_store);
                // Entries is passed in to be filled rather than assigned.
                __instance.LoadRecord(Entries, __converter, __factory);
            }
        }
    }

    public sealed partial class RateOfChangeMethodRestriction
    {
        static RateOfChangeMethodRestriction()
        {
            // Each derived type needs its own registration, because the one made by
            // EnumRestriction<T> is keyed to the closed base type.
            ManuscriptUtilities.RegisterApplyVariables<RateOfChangeMethodRestriction>(ApplyVariablesGenerated);
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Forwards to the EnumRestriction<RateOfChange.RateOfChangeMethod> handler, which
            // covers the VariableRestriction members and Entries.
            ManuscriptUtilities.ApplyVariables(typeof(EnumRestriction<RateOfChange.RateOfChangeMethod>), __store, __variables, __converter);
        }
    }

    public sealed partial class RateOfChangeModeRestriction
    {
        static RateOfChangeModeRestriction()
        {
            ManuscriptUtilities.RegisterApplyVariables<RateOfChangeModeRestriction>(ApplyVariablesGenerated);
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Same forwarding, with T closed as RateOfChange.RateOfChangeMode.
            ManuscriptUtilities.ApplyVariables(typeof(EnumRestriction<RateOfChange.RateOfChangeMode>), __store, __variables, __converter);
        }
    }

    public sealed partial class HPFilterFactorTypeRestriction
    {
        static HPFilterFactorTypeRestriction()
        {
            ManuscriptUtilities.RegisterApplyVariables<HPFilterFactorTypeRestriction>(ApplyVariablesGenerated);
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Same forwarding, with T closed as Smoothing.HPFilterFactorType.
            ManuscriptUtilities.ApplyVariables(typeof(EnumRestriction<Smoothing.HPFilterFactorType>), __store, __variables, __converter);
        }
    }
}
