/*
 * Provides the generic base for single-value document variables and its concrete integer, decimal,
 * text and boolean forms. The base keeps Value observable, copies it between variables of the same
 * closed type, and reloads it from a property store with default fallbacks. It also re-raises
 * Value changes whenever its restriction updates. The integer and decimal forms add RangedValue,
 * which maps Value to and from a fraction of the restriction's Min-to-Max span, and they convert
 * Value to a requested type for field lookups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json.Serialization;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses;

public abstract partial class PrimitiveVariable<T> : DocumentVariable
{
    /// <summary>
    /// default! lets reference types such as string start as null without a nullable warning; value
    /// types start at their zero value.
    /// </summary>
    [ObservableProperty]
    [property: ManuscriptProperty("Value")]
    private T _value = default!;

    public override void UpdateValue(DocumentVariable variable)
    {
        // Matches the exact closed type, so an IntegerVariable ignores a DecimalVariable. A
        // LineWidthVariable and a DecimalVariable, both PrimitiveVariable<double>, do accept each
        // other's value.
        if (variable is PrimitiveVariable<T> primitive)
            Value = primitive.Value;
    }

    public override void AddUpdateCallback(Action action)
    {
        Observe(nameof(Value), action);
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);

        if (e.PropertyName == nameof(Restriction))
        {
            Restriction?.AddUpdateCallback(() =>
            {
                OnPropertyChanged(nameof(Value));
            });
        }
    }

    /// <summary>
    /// Returns the boxed Value whatever type is requested; the integer and decimal forms override
    /// this to convert it.
    /// </summary>
    public override object? ValueFromField(Type type, string field)
    {
        return Value;
    }


    static PrimitiveVariable()
    {
        ManuscriptUtilities.RegisterApplyVariables<PrimitiveVariable<T>>(ApplyVariablesGenerated);
    }

    public override void ApplyTo(DocumentVariable target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
    {
        if (target == null)
            throw new ArgumentNullException(nameof(target));

        base.ApplyTo(target, recordFactory, filter);

        if (target is not PrimitiveVariable<T> local)
            return;

        if ((filter is null) || filter(this, "Value"))
            local.Value = Value;
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        ManuscriptUtilities.ApplyVariables(typeof(DocumentVariable), __store, __variables, __converter);
    }

    protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
        base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

        var __valueValue = __store.GetPropertyObject("Value");
        if (__valueValue is not null)
        {
            // A stored object already of type T is used directly; anything else, such as a string
            // "3" for an IntegerVariable, goes through the converter.
            if (__valueValue is T __valueTyped0)
                Value = __valueTyped0;
            else
                Value = __converter.ChangeType<T>(__valueValue!);
        }
        else if (this is IPropertyDefault __default0 && __default0.HasDefaultValue("Value"))
        {
            var __defaultValue = __default0.GetDefaultValue("Value");
            if (__defaultValue is T __valueTypedDefault0)
                Value = __valueTypedDefault0;
            else if (__defaultValue is not null)
                Value = __converter.ChangeType<T>(__defaultValue!);
            else
                Value = default(T);
        }
        else
            Value = default;

        (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
}

public class IntegerVariable : PrimitiveVariable<int>
{
    public override string TypeName => "Integer";

    public override string BaseName => "int";

    public override VariableType InstanceType => VariableType.Integer;

    /// <summary>
    /// Excluded from JSON because it is derived from Value and the restriction. It requires
    /// Restriction to be an IntegerRestriction: with Min 10 and Max 20, a Value of 15 reads as (15
    /// - 10) / 10 = 0.5. When Max equals Min, the double division yields infinity or NaN.
    /// </summary>
    [JsonIgnore]
    public double RangedValue
    {
        get => (double)(Value - ((IntegerRestriction)Restriction!).Min) / (((IntegerRestriction)Restriction).Max - ((IntegerRestriction)Restriction).Min);
        set
        {
            // Setting 0.25 gives 0.25 * 10 + 10 = 12.5, which the int cast truncates to 12;
            // RangedValue is announced only when that truncated value differs from the current
            // Value.
            var newValue = value * (((IntegerRestriction)Restriction!).Max - ((IntegerRestriction)Restriction).Min) + ((IntegerRestriction)Restriction!).Min;
            if ((int)newValue != Value)
            {
                Value = (int)newValue;
                OnPropertyChanged(nameof(RangedValue));
            }
        }
    }

    public override object? ValueFromField(Type type, string field)
    {
        // Converts with invariant culture, so asking for a string gives digits without
        // culture-specific formatting, and asking for double turns 3 into the double 3. Types
        // Convert cannot reach throw InvalidCastException.
        return Convert.ChangeType(Value, type, System.Globalization.CultureInfo.InvariantCulture);
    }


    static IntegerVariable()
    {
        ManuscriptUtilities.RegisterApplyVariables<IntegerVariable>(ApplyVariablesGenerated);
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        ManuscriptUtilities.ApplyVariables(typeof(PrimitiveVariable<int>), __store, __variables, __converter);
    }
}

public class DecimalVariable : PrimitiveVariable<double>
{
    public override string TypeName => "Decimal";

    public override string BaseName => "decimal";

    public override VariableType InstanceType => VariableType.Decimal;

    [JsonIgnore]
    public double RangedValue
    {
        // Same mapping without truncation: Min 0, Max 2 and Value 0.5 read as 0.25. The setter
        // compares exact doubles, so even a tiny rounding difference counts as a change.
        get => (Value - ((DecimalRestriction)Restriction!).Min) / (((DecimalRestriction)Restriction!).Max - ((DecimalRestriction)Restriction!).Min);
        set
        {
            var newValue = value * (((DecimalRestriction)Restriction!).Max - ((DecimalRestriction)Restriction!).Min) +
                           ((DecimalRestriction)Restriction!).Min;
            if (newValue != Value)
            {
                Value = newValue;
                OnPropertyChanged(nameof(RangedValue));
            }
        }
    }

    public override object? ValueFromField(Type type, string field)
    {
        // Invariant culture keeps the decimal separator a period when converting to string, so 1.5
        // becomes "1.5".
        return Convert.ChangeType(Value, type, System.Globalization.CultureInfo.InvariantCulture);
    }


    static DecimalVariable()
    {
        ManuscriptUtilities.RegisterApplyVariables<DecimalVariable>(ApplyVariablesGenerated);
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        ManuscriptUtilities.ApplyVariables(typeof(PrimitiveVariable<double>), __store, __variables, __converter);
    }
}

/// <summary>
/// A string-typed variable whose Value starts as null; having no override, ValueFromField returns
/// the string as stored.
/// </summary>
public class TextVariable : PrimitiveVariable<string>
{
    public override string TypeName => "Text";

    public override VariableType InstanceType => VariableType.Text;


    static TextVariable()
    {
        ManuscriptUtilities.RegisterApplyVariables<TextVariable>(ApplyVariablesGenerated);
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        ManuscriptUtilities.ApplyVariables(typeof(PrimitiveVariable<string>), __store, __variables, __converter);
    }
}

public class BooleanVariable : PrimitiveVariable<bool>
{
    public override string TypeName => "Boolean";
    public override string BaseName => "bool";
    public override VariableType InstanceType => VariableType.Boolean;

    static BooleanVariable()
    {
        ManuscriptUtilities.RegisterApplyVariables<BooleanVariable>(ApplyVariablesGenerated);
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        ManuscriptUtilities.ApplyVariables(typeof(PrimitiveVariable<bool>), __store, __variables, __converter);
    }
}
