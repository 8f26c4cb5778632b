/*
 * Implements a document variable whose value is a single string, kept observable so that listeners
 * and the attached restriction stay in step. Values move between variables through UpdateValue and
 * ApplyTo. LoadRecordFromStoreGenerated fills the value from a property store, falling back to a
 * declared default and then to null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses;

public partial class ListVariable : DocumentVariable
{
    /// <summary>
    /// The "Value" key in the attribute matches the key read from the store and the one passed to
    /// the ApplyTo filter, so renaming one without the others breaks loading or filtering.
    /// </summary>
    [ObservableProperty]
    [property: ManuscriptProperty("Value")]
    private string _value;

    public override string TypeName => "List";

    public override string BaseName => "list";

    public override VariableType InstanceType => VariableType.List;

    public override void AddUpdateCallback(Action action)
    {
        Observe(nameof(Value), action);
    }

    public override void UpdateValue(DocumentVariable variable)
    {
        // Copies only from another ListVariable; any other kind of variable is ignored without
        // error.
        if (variable is ListVariable list)
            Value = list.Value;
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);

        // Each newly assigned Restriction gets a callback that re-raises a Value change, so
        // anything bound to Value re-evaluates when the restriction itself updates.
        if (e.PropertyName == nameof(Restriction))
        {
            Restriction?.AddUpdateCallback(() =>
            {
                OnPropertyChanged(nameof(Value));
            });
        }
    }

    public override object? ValueFromField(Type type, string field)
    {
        return Value;
    }

    static ListVariable()
    {
        ManuscriptUtilities.RegisterApplyVariables<ListVariable>(ApplyVariablesGenerated);
    }

    public override void ApplyTo(DocumentVariable target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
    {
        if (target == null)
            throw new ArgumentNullException(nameof(target));

        // Base properties are copied first. Value is copied only when the target is also a list
        // and the filter, given this source and the key "Value", allows it.
        base.ApplyTo(target, recordFactory, filter);

        if (target is not ListVariable local)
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
        // A stored value wins, then a declared default, then null. Non-string objects go through
        // the converter, so a stored 42 becomes whatever string form the converter produces.
        if (__valueValue is not null)
        {
            if (__valueValue is string __valueTyped0)
                Value = __valueTyped0;
            else
                Value = __converter.ChangeType<string>(__valueValue!);
        }
        else if (this is IPropertyDefault __default0 && __default0.HasDefaultValue("Value"))
        {
            var __defaultValue = __default0.GetDefaultValue("Value");
            if (__defaultValue is string __valueTypedDefault0)
                Value = __valueTypedDefault0;
            else if (__defaultValue is not null)
                Value = __converter.ChangeType<string>(__defaultValue!);
            else
                Value = null;
        }
        else
            Value = null;

        (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
}
