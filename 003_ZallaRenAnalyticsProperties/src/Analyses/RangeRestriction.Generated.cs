/*
 * Loads the Min and Max bounds of a range restriction over T from a property store, after the base
 * class has loaded its own members. It also registers a variable handler for each closed type, and
 * that handler treats the store as a VariableRestriction.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    // Members that [GenerateLoadRecordMethod] and [GenerateApplyVariablesMethod] stand for, written
    // in the form of the checked-in generator output (see VariableRestriction).
    public abstract partial class RangeRestriction<T>
    {
        /// <summary>
        /// A static constructor runs once per closed generic type. Each T therefore registers its
        /// own handler the first time RangeRestriction&lt;T&gt; is used.
        /// </summary>
        static RangeRestriction()
        {
            ManuscriptUtilities.RegisterApplyVariables<RangeRestriction<T>>(ApplyVariablesGenerated);
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(VariableRestriction), __store, __variables, __converter);
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            Min = LoadBound("Min", __store, __converter);
            Max = LoadBound("Max", __store, __converter);
        }

        // Stored value, then declared default, then the converter's default for T.
        private T LoadBound(string name, ManuscriptPropertiesBase __store, IConverter __converter)
        {
            var __value = __store.GetPropertyObject(name);
            if (__value is not null)
                return __value is T __typed ? __typed : __converter.ChangeType<T>(__value);
            if (this is IPropertyDefault __d && __d.HasDefaultValue(name))
            {
                var __dv = __d.GetDefaultValue(name);
                // A declared default of null gives default(T) without calling the converter: null
                // for a reference T, 0 for an int T.
                return __dv is T __dt ? __dt : __dv is not null ? __converter.ChangeType<T>(__dv) : default!;
            }
            return (T)__converter.CreateType(typeof(T));
        }
    }
}
