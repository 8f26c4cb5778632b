/*
 * Connects the arithmetic channel's settings to document variables and loads them from a
 * manuscript property store. ApplyVariablesGenerated, registered once by the static constructor,
 * works only on the store. After the ListChannelBase step it checks four source entries, and when
 * one names a known document variable it writes that variable's value into the matching target
 * entry. LoadRecordFromStoreGenerated then copies the store into the typed properties, the four
 * targets first and the four source strings last. Because the variable step changes the store and
 * the load reads it, variable values reach the properties when a load follows the variable step.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.Arithmetic
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;

    using ZallaRen.AnalyticsProperties;
    using ZallaRen.Common;
    using ZallaRen.Common.Entities;
    using ZallaRen.Common.Extensions;
    using System.Reflection;
    using System.Linq;
    
    public partial class ArithmeticChannelProperties
    {
        /// <summary>
        /// Runs once before the type is first used, so the callback is registered before any
        /// ArithmeticChannelProperties is created.
        /// </summary>
        static ArithmeticChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<ArithmeticChannelProperties>(ApplyVariablesGenerated);
        }

        /// <devdoc>
        ///     Applies the specified variables to this object.
        /// </devdoc>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Inherited variable sources are handled first, on the same store.
            ManuscriptUtilities.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.ListChannelBase), __store, __variables, __converter);
            // The source entry holds the key of a document variable. When the entry is absent the
            // result is null, and null skips the whole block.
            var __sourceVariable_SeriesOperation = __store.GetProperty<string>("SeriesOperationSource", null);
            // Only strings that begin with the literal prefix Variable\ (a single backslash,
            // compared ordinally and case-sensitively) count as variable references. Any other
            // source string is ignored, and so is its target. Example: "Variable\Rate" is looked
            // up, "variable\Rate" is not.
            if (__sourceVariable_SeriesOperation != null && __sourceVariable_SeriesOperation.StartsWith("Variable\\", System.StringComparison.Ordinal))
            {
                DocumentVariable __storedVariable;
                // The whole source string, prefix included, is the dictionary key. If no variable
                // has that key, null is stored as the source, which removes the reference, and
                // SeriesOperation keeps whatever value it already has in the store.
                if (!__variables.TryGetValue(__sourceVariable_SeriesOperation, out __storedVariable))
                {
                    __store.StoreProperty("SeriesOperationSource", null);
                }
                else
                {
                    // ValueFromField is asked for an ArithmeticOperation. A null result writes
                    // nothing, so the stored SeriesOperation is kept.
                    var __newValue = __storedVariable.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.Arithmetic.ArithmeticOperation), null);
                    if (__newValue != null)
                    {
                        // A value of another type is passed through the non-generic ChangeType
                        // before it is stored.
                        if (!(__newValue is global::ZallaRen.AnalyticsProperties.Analyses.Arithmetic.ArithmeticOperation))
                        {
                            __newValue = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.Arithmetic.ArithmeticOperation), __newValue);
                        }
                        // Trace: if SeriesOperationSource is "Variable\Op" and the dictionary has
                        // that key, the variable's value becomes the SeriesOperation entry, while
                        // SeriesOperationSource itself stays unchanged.
                        __store.StoreProperty("SeriesOperation", __newValue);
                    }
                }
            }

            // ValueOperation repeats the same steps, again asking for an ArithmeticOperation.
            var __sourceVariable_ValueOperation = __store.GetProperty<string>("ValueOperationSource", null);
            if (__sourceVariable_ValueOperation != null && __sourceVariable_ValueOperation.StartsWith("Variable\\", System.StringComparison.Ordinal))
            {
                DocumentVariable __storedVariable;
                if (!__variables.TryGetValue(__sourceVariable_ValueOperation, out __storedVariable))
                {
                    __store.StoreProperty("ValueOperationSource", null);
                }
                else
                {
                    var __newValue = __storedVariable.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.Arithmetic.ArithmeticOperation), null);
                    if (__newValue != null)
                    {
                        if (!(__newValue is global::ZallaRen.AnalyticsProperties.Analyses.Arithmetic.ArithmeticOperation))
                        {
                            __newValue = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.Arithmetic.ArithmeticOperation), __newValue);
                        }
                        __store.StoreProperty("ValueOperation", __newValue);
                    }
                }
            }

            // ValueOperand is numeric: the variable is read as a double and converted with
            // ChangeType when it is not already a double.
            var __sourceVariable_ValueOperand = __store.GetProperty<string>("ValueOperandSource", null);
            if (__sourceVariable_ValueOperand != null && __sourceVariable_ValueOperand.StartsWith("Variable\\", System.StringComparison.Ordinal))
            {
                DocumentVariable __storedVariable;
                if (!__variables.TryGetValue(__sourceVariable_ValueOperand, out __storedVariable))
                {
                    __store.StoreProperty("ValueOperandSource", null);
                }
                else
                {
                    var __newValue = __storedVariable.ValueFromField(typeof(double), null);
                    if (__newValue != null)
                    {
                        if (!(__newValue is double))
                        {
                            __newValue = __converter.ChangeType(typeof(double), __newValue);
                        }
                        __store.StoreProperty("ValueOperand", __newValue);
                    }
                }
            }

            // OperandChannelId reads the variable as a string, and a non-string value is converted
            // to string before it is stored.
            var __sourceVariable_OperandChannelId = __store.GetProperty<string>("OperandChannelIdSource", null);
            if (__sourceVariable_OperandChannelId != null && __sourceVariable_OperandChannelId.StartsWith("Variable\\", System.StringComparison.Ordinal))
            {
                DocumentVariable __storedVariable;
                if (!__variables.TryGetValue(__sourceVariable_OperandChannelId, out __storedVariable))
                {
                    __store.StoreProperty("OperandChannelIdSource", null);
                }
                else
                {
                    var __newValue = __storedVariable.ValueFromField(typeof(string), null);
                    if (__newValue != null)
                    {
                        if (!(__newValue is string))
                        {
                            __newValue = __converter.ChangeType(typeof(string), __newValue);
                        }
                        __store.StoreProperty("OperandChannelId", __newValue);
                    }
                }
            }
        }

        /// <devdoc>
        ///     Populates a record from a property store.
        /// </devdoc>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // The base class loads its properties before this class's eight properties are read.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // SeriesOperation tries the value in the store, then an IPropertyDefault default, then
            // ArithmeticOperation.None.
            var __obj_SeriesOperation = __store.GetPropertyObject("SeriesOperation");
            if (__obj_SeriesOperation != null)
            {
                if (__obj_SeriesOperation is global::ZallaRen.AnalyticsProperties.Analyses.Arithmetic.ArithmeticOperation)
                {
                    var __typedValue = (global::ZallaRen.AnalyticsProperties.Analyses.Arithmetic.ArithmeticOperation)__obj_SeriesOperation;
                    this.SeriesOperation = __typedValue;
                }
                else
                {
                    // Stored forms other than ArithmeticOperation, such as a string, go through
                    // ChangeType; nothing catches what it throws.
                    this.SeriesOperation = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.Arithmetic.ArithmeticOperation>(__obj_SeriesOperation);
                }
            }
            else if (!(this as ZallaRen.AnalyticsProperties.IPropertyDefault is null) && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("SeriesOperation"))
            {
                // A null default assigns nothing, so the property keeps its current value.
                var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("SeriesOperation");
                if (__defaultValue is global::ZallaRen.AnalyticsProperties.Analyses.Arithmetic.ArithmeticOperation)
                {
                    var __typedDefault = (global::ZallaRen.AnalyticsProperties.Analyses.Arithmetic.ArithmeticOperation)__defaultValue;
                    this.SeriesOperation = __typedDefault;
                }
                else if (__defaultValue != null)
                {
                    this.SeriesOperation = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.Arithmetic.ArithmeticOperation>(__defaultValue);
                }
            }
            else
            {
                // This fallback is the same value as Default = ArithmeticOperation.None on the
                // property's attribute.
                this.SeriesOperation = ArithmeticOperation.None;
            }
            var __obj_ValueOperation = __store.GetPropertyObject("ValueOperation");
            if (__obj_ValueOperation != null)
            {
                if (__obj_ValueOperation is global::ZallaRen.AnalyticsProperties.Analyses.Arithmetic.ArithmeticOperation)
                {
                    var __typedValue = (global::ZallaRen.AnalyticsProperties.Analyses.Arithmetic.ArithmeticOperation)__obj_ValueOperation;
                    this.ValueOperation = __typedValue;
                }
                else
                {
                    this.ValueOperation = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.Arithmetic.ArithmeticOperation>(__obj_ValueOperation);
                }
            }
            else if (!(this as ZallaRen.AnalyticsProperties.IPropertyDefault is null) && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("ValueOperation"))
            {
                var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("ValueOperation");
                if (__defaultValue is global::ZallaRen.AnalyticsProperties.Analyses.Arithmetic.ArithmeticOperation)
                {
                    var __typedDefault = (global::ZallaRen.AnalyticsProperties.Analyses.Arithmetic.ArithmeticOperation)__defaultValue;
                    this.ValueOperation = __typedDefault;
                }
                else if (__defaultValue != null)
                {
                    this.ValueOperation = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.Arithmetic.ArithmeticOperation>(__defaultValue);
                }
            }
            else
            {
                this.ValueOperation = ArithmeticOperation.None;
            }
            // ValueOperand example: a boxed double 2.5 in the store is unboxed directly. A boxed
            // int or the string "2.5" fails the "is double" test and goes through
            // ChangeType<double>. With nothing stored and no default, ValueOperand is 0.0.
            var __obj_ValueOperand = __store.GetPropertyObject("ValueOperand");
            if (__obj_ValueOperand != null)
            {
                if (__obj_ValueOperand is double)
                {
                    var __typedValue = (double)__obj_ValueOperand;
                    this.ValueOperand = __typedValue;
                }
                else
                {
                    this.ValueOperand = __converter.ChangeType<double>(__obj_ValueOperand);
                }
            }
            else if (!(this as ZallaRen.AnalyticsProperties.IPropertyDefault is null) && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("ValueOperand"))
            {
                var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("ValueOperand");
                if (__defaultValue is double)
                {
                    var __typedDefault = (double)__defaultValue;
                    this.ValueOperand = __typedDefault;
                }
                else if (__defaultValue != null)
                {
                    this.ValueOperand = __converter.ChangeType<double>(__defaultValue);
                }
            }
            else
            {
                this.ValueOperand = 0.0D;
            }
            // OperandChannelId is a string, so "as string" is used. Unlike the value-type
            // properties, an existing null default sets it to null, and with no default at all it
            // is also null.
            var __obj_OperandChannelId = __store.GetPropertyObject("OperandChannelId");
            if (__obj_OperandChannelId != null)
            {
                var __typedValue = __obj_OperandChannelId as string;
                if (!(__typedValue is null))
                {
                    this.OperandChannelId = __typedValue;
                }
                else
                {
                    this.OperandChannelId = __converter.ChangeType<string>(__obj_OperandChannelId);
                }
            }
            else if (!(this as ZallaRen.AnalyticsProperties.IPropertyDefault is null) && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("OperandChannelId"))
            {
                var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("OperandChannelId");
                var __typedDefault = __defaultValue as string;
                if (!(__typedDefault is null))
                {
                    this.OperandChannelId = __typedDefault;
                }
                else if (__defaultValue != null)
                {
                    this.OperandChannelId = __converter.ChangeType<string>(__defaultValue);
                }
                else
                {
                    this.OperandChannelId = null;
                }
            }
            else
            {
                this.OperandChannelId = null;
            }
            // The four source strings are loaded last and have no default step: a missing entry
            // sets the property to null. That is the same value ApplyVariablesGenerated stores for
            // a variable it cannot find.
            var __obj_SeriesOperationSource = __store.GetPropertyObject("SeriesOperationSource");
            if (__obj_SeriesOperationSource != null)
            {
                var __typedValue = __obj_SeriesOperationSource as string;
                if (!(__typedValue is null))
                {
                    this.SeriesOperationSource = __typedValue;
                }
                else
                {
                    // A source value that is not a string is converted with ChangeType<string>.
                    this.SeriesOperationSource = __converter.ChangeType<string>(__obj_SeriesOperationSource);
                }
            }
            else
            {
                this.SeriesOperationSource = null;
            }
            var __obj_ValueOperationSource = __store.GetPropertyObject("ValueOperationSource");
            if (__obj_ValueOperationSource != null)
            {
                var __typedValue = __obj_ValueOperationSource as string;
                if (!(__typedValue is null))
                {
                    this.ValueOperationSource = __typedValue;
                }
                else
                {
                    this.ValueOperationSource = __converter.ChangeType<string>(__obj_ValueOperationSource);
                }
            }
            else
            {
                this.ValueOperationSource = null;
            }
            var __obj_ValueOperandSource = __store.GetPropertyObject("ValueOperandSource");
            if (__obj_ValueOperandSource != null)
            {
                var __typedValue = __obj_ValueOperandSource as string;
                if (!(__typedValue is null))
                {
                    this.ValueOperandSource = __typedValue;
                }
                else
                {
                    this.ValueOperandSource = __converter.ChangeType<string>(__obj_ValueOperandSource);
                }
            }
            else
            {
                this.ValueOperandSource = null;
            }
            // OperandChannelIdSource is the last property loaded. The DoneSettingPropertiesFromSet
            // call that follows runs only after all eight properties of this class are set, and
            // only if this object implements IManuscriptPropertiesState.
            var __obj_OperandChannelIdSource = __store.GetPropertyObject("OperandChannelIdSource");
            if (__obj_OperandChannelIdSource != null)
            {
                var __typedValue = __obj_OperandChannelIdSource as string;
                if (!(__typedValue is null))
                {
                    this.OperandChannelIdSource = __typedValue;
                }
                else
                {
                    this.OperandChannelIdSource = __converter.ChangeType<string>(__obj_OperandChannelIdSource);
                }
            }
            else
            {
                this.OperandChannelIdSource = null;
            }
            (this as ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    
    }
}
