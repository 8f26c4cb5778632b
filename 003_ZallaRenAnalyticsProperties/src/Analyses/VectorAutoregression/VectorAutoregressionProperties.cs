using ZallaRen.AnalyticsProperties;
using System;

namespace ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression
{
    /// <summary>
    /// Container of properties for the VAR analysis.
    /// </summary>
    public class VectorAutoregressionProperties : PropertyChangedBase, IGeneratedApplyProperties<VectorAutoregressionProperties>, IGeneratedLoadRecord
    {
        
        // Auto ensure nested record non-null.
        [ManuscriptNestedProperty]
        public VectorAutoregressionModels Models { get; set; } = new VectorAutoregressionModels();



        // Auto generated:
        // Register this type in the ManuscriptUtilities. For the property declaring type only!
        static VectorAutoregressionProperties()
        {
            // Registration is per type, so the nested Models type registers its own helper
            // separately.
            ManuscriptUtilities.RegisterApplyVariables<VectorAutoregressionProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Untyped entry point; a target that is not VectorAutoregressionProperties throws
        /// InvalidCastException at the cast.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(
            object target,
            IRecordFactory recordFactory,
            System.Func<object, string, bool> filter)
        {
            this.ApplyTo((VectorAutoregressionProperties) target, recordFactory, filter);
        }



        // Auto generated:
        // Implements the strongly typed interface IGenercicApplyProperties<T>.
        public virtual void ApplyTo(VectorAutoregressionProperties target, IRecordFactory recordFactory, System.Func<object, string, bool> filter = null)
        {
            if (target == null)
                throw new System.ArgumentNullException("target");

            // One filter answer covers the whole nested record, which is then passed the same
            // filter for its own properties.
            if (filter == null || filter(this, "Models"))
            {
                var source_Models = Models;
                // A null source is an error rather than a reason to clear the target.
                if (source_Models == null)
                    throw new System.ArgumentException("Nested property \'" + "Models" + "\' in source must not be null.");

                var target_Models = target.Models;
                if (target_Models == null)
                {
                    // The target's record is reused when present so its identity survives; a new
                    // one is created only when the target has none, with the factory allowed to
                    // return null.
                    target_Models = (VectorAutoregressionModels)recordFactory.Create(typeof(VectorAutoregressionModels), "Models", source_Models) ?? new VectorAutoregressionModels();
                    target.Models = target_Models;
                }
                // Copies into the existing target record instead of assigning the source's, so
                // source and target never share one Models object.
                ManuscriptUtilities.ApplyProperties2<VectorAutoregressionModels>(source_Models, target_Models, recordFactory, filter);
            }
        }



        // Auto generated:
        // Variable definitions property helper.
        private static void ApplyVariablesGenerated(
            ManuscriptPropertiesBase __store,
            System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables,
            ZallaRen.Common.IConverter __converter)
        {

            // No non nested properties.

            // No channel list properties.

            // Nested properties with variables.
            if (__store.TryGetNestedProperty("Models", out var __nested_Models))
            {
                // Variables are applied to the nested store and then written back, since the
                // nested view is separate from the outer store.
                __nested_Models.ApplyVariables(typeof(VectorAutoregressionModels), __variables, __converter);
                // Without this write-back the resolved values would be lost when the nested view
                // is discarded.
                __store.StoreProperty("Models", __nested_Models.ManuscriptPropertyStore);
            }
        }


        // Auto generated: a virtual method to allow overriding.
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }



        /// <summary>
        /// Implements the IGeneratedLoadRecord protocol to read properties
        /// from store into record.
        /// Declared protected and virtual to allow for intercepting in derived classes.
        /// </summary>
        /// <param name="__store">Store to read from</param>
        /// <param name="__converter">Converter to use</param>
        /// <param name="__factory">Record factory to use</param>
        protected virtual void LoadRecordFromStoreGenerated(
            ManuscriptPropertiesBase __store,
            ZallaRen.Common.IConverter __converter,
            IRecordFactory __factory)
        {

            ZallaRen.Common.Collections.ImmutableSearchTree<string, object> __Models_store;
            // A missing or wrongly typed entry yields null here and is replaced with an empty tree
            // below, so loading still runs and fills defaults.
            __Models_store = __store.GetPropertyObject("Models") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            var __target_Models = Models;
            if (__target_Models != null)
            {
                // Loading into the existing record keeps its identity for anyone already holding a
                // reference to it.
                var __instance = new AnalysisChannelProperties("Models", __Models_store ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                __instance.LoadRecord<VectorAutoregressionModels>(__target_Models, __converter, __factory);
            }
            else
            {
                var __instance = new AnalysisChannelProperties("Models", __Models_store ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                // Only reached if Models was set to null; the factory may decline, in which case
                // Models stays null.
                var __record = (VectorAutoregressionModels)__factory.Create(typeof(VectorAutoregressionModels), "Models", __instance);
                if (__record != null)
                {
                    __instance.LoadRecord<VectorAutoregressionModels>(__record, __converter, __factory);
                    // The record is assigned only after it is fully loaded, so observers never see
                    // a half-filled Models.
                    Models = __record;
                }
            }
            // Finally inform this instance that it has been initialized. We use the 'as' operator here in case
            // the client decides to override IManuscriptPropertiesState on a part of the type only.
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

    }
}
