#region Using Directives

using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;

#endregion

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public partial class VariableProperties
    {
        #region ApplyProperties Extensions

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            if (__store.TryGetNestedProperty(nameof(Variables), out ManuscriptPropertiesBase nestedStore))
            {
                nestedStore.ApplyVariables(typeof(NestedItems<DocumentVariable>), __variables, __converter);
                __store.StoreProperty(nameof(Variables), nestedStore.ManuscriptPropertyStore);
            }
        }

        static VariableProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<VariableProperties>(ApplyVariablesGenerated);
        }

        #endregion

        #region Model Record Handling

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
            => ApplyTo((VariableProperties)target, recordFactory, filter);

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
            => LoadRecordFromStoreGenerated(__store, __converter, __factory);

        #region Public Methods We Keep

        public virtual void ApplyTo(VariableProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            if (filter is null || filter(this, nameof(VariableLookup)))
            {
                target.VariableLookup = VariableLookup;
            }
            if (filter is null || filter(this, nameof(Variables)))
            {
                var source = Variables;
                if (source == null) throw new System.ArgumentException($"Nested property '{nameof(Variables)}' in source must not be null.");
                var __targetPropertyInstance = target.Variables;
                if (__targetPropertyInstance is null)
                {
                    __targetPropertyInstance = (NestedItems<DocumentVariable>)recordFactory.Create(typeof(NestedItems<DocumentVariable>), nameof(Variables), source) ?? new NestedItems<DocumentVariable>();
                    target.Variables = __targetPropertyInstance;
                }
                ManuscriptUtilities.ApplyProperties2(source, __targetPropertyInstance, recordFactory, filter);
            }
        }
        #endregion

        #region Protected Methods We Keep

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            var __nestedCopyOfStore1 = __store.GetPropertyObject(nameof(Variables)) as ImmutableSearchTree<string, object>;
            var __nestedPropertyInstance1 = Variables;
            if (!(__nestedPropertyInstance1 is null))
            {
                var __nestedCopy = new AnalysisChannelProperties(nameof(Variables), __nestedCopyOfStore1 ?? ImmutableSearchTree<string, object>.Empty);
                __nestedCopy.LoadRecord(__nestedPropertyInstance1, __converter, __factory);
            }
            else
            {
                var __nestedCopy = new AnalysisChannelProperties(nameof(Variables), __nestedCopyOfStore1 ?? ImmutableSearchTree<string, object>.Empty);
                var __newInstance1 = (NestedItems<DocumentVariable>)__factory.Create(typeof(NestedItems<DocumentVariable>), nameof(Variables), __nestedCopy);
                if (!(__newInstance1 is null))
                {
                    __nestedCopy.LoadRecord(__newInstance1, __converter, __factory);
                    Variables = __newInstance1;
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
        #endregion
        #endregion
    }
}
