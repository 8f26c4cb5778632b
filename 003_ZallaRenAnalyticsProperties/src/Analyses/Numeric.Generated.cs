/*
 * Binds variables and loads StepLength for the integer and decimal restrictions. Each class
 * registers a handler that forwards to the RangeRestriction<int> or RangeRestriction<double>
 * handler. Each load runs the base load, then takes StepLength from the stored value, then from an
 * IPropertyDefault default, and otherwise falls back to 1 or 0.5.
 */
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    // Members that [GenerateLoadRecordMethod] and [GenerateApplyVariablesMethod] stand for.
    public partial class IntegerRestriction
    {
        static IntegerRestriction()
        {
            ManuscriptUtilities.RegisterApplyVariables<IntegerRestriction>(ApplyVariablesGenerated);
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(RangeRestriction<int>), __store, __variables, __converter);
        }

        /// <summary>
        /// The base load runs first; StepLength is resolved after it.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // A stored int is taken as it is; any other non-null stored value is passed to the
            // converter's ChangeType<int>.
            var __value = __store.GetPropertyObject("StepLength");
            if (__value is not null)
                StepLength = __value is int __i ? __i : __converter.ChangeType<int>(__value);
            else if (this is IPropertyDefault __d && __d.HasDefaultValue("StepLength"))
            {
                var __dv = __d.GetDefaultValue("StepLength");
                // A default entry whose value is null leaves StepLength as it was, not 1. The
                // literal 1 is used only when there is neither a stored value nor a default entry.
                if (__dv is not null)
                    StepLength = __dv is int __di ? __di : __converter.ChangeType<int>(__dv);
            }
            else
                StepLength = 1;
        }
    }

    public partial class DecimalRestriction
    {
        static DecimalRestriction()
        {
            ManuscriptUtilities.RegisterApplyVariables<DecimalRestriction>(ApplyVariablesGenerated);
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(RangeRestriction<double>), __store, __variables, __converter);
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // Same order as in IntegerRestriction, with double in place of int: a stored double is
            // used directly, and anything else goes to ChangeType<double>.
            var __value = __store.GetPropertyObject("StepLength");
            if (__value is not null)
                StepLength = __value is double __v ? __v : __converter.ChangeType<double>(__value);
            else if (this is IPropertyDefault __d && __d.HasDefaultValue("StepLength"))
            {
                var __dv = __d.GetDefaultValue("StepLength");
                // A null default value leaves StepLength unchanged; 0.5 applies only when there is
                // neither a stored value nor a default entry.
                if (__dv is not null)
                    StepLength = __dv is double __dd ? __dd : __converter.ChangeType<double>(__dv);
            }
            else
                StepLength = 0.5;
        }
    }
}
