using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
#nullable enable

namespace ZallaRen.AnalyticsProperties.Analyses;

[GeneratedCode("ZallaRen.AnalyticsProperties.SourceGenerator", "8.4")]
public partial class ChildListItemVariable : IGeneratedApplyProperties<ChildListItemVariable>, IGeneratedApplyProperties, IGeneratedLoadRecord
{
    /// <summary>
    /// Metadata for the class, enabling code generation
    /// to avoid reflection for ApplyProperties, LoadRecord,
    /// and ApplyVariables operations.
    /// This class is the root of the inheritance hierarchy.
    /// </summary>
    static ChildListItemVariable()
    {
        ManuscriptUtilities.RegisterApplyVariables<ChildListItemVariable>(ApplyVariablesGenerated);
    }


    void ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(
        object target, IRecordFactory recordFactory, Func<object, string, bool>? filter)
    {
        ApplyTo((ChildListItemVariable)target, recordFactory, filter);
    }

    /// <summary>
    /// Copies the values of this instance into a target.
    /// </summary>
    /// <param name="target">The target to copy the values to.</param>
    /// <param name="recordFactory">An optional record factory to create nested properties, if needed.</param>
    /// <param name="filter">An optional filter to filter the properties to copy.
    /// If not provided, all properties will be copied.</param>
    public virtual void ApplyTo(ChildListItemVariable target, IRecordFactory recordFactory,
        Func<object, string, bool>? filter = null)
    {
        if (target is null)
        {
            throw new ArgumentNullException(nameof(target));
        }

        if (filter == null || filter(this, "VariableName"))
        {
            target.VariableName = VariableName;
        }

        if (filter == null || filter(this, "ListIdentifier"))
        {
            target.ListIdentifier = ListIdentifier;
        }
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store,
        IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
    }
    
    void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store,
        IConverter __converter, IRecordFactory __factory)
    {
        LoadRecordFromStoreGenerated(__store, __converter, __factory);
    }

    /// <summary>
    /// Loads an object from a ManuscriptPropertiesBase. If the target already has properties
    /// matching that exist in the store, then the values of those properties are copied from the store.
    /// Otherwise, a new instance set to the value of the store is created.
    /// </summary>
    /// <param name="__store"> The store to read from. </param>
    /// <param name="__converter"> The converter. </param>
    /// <param name="__factory"> The factory used to create child records if the record doesn't already have
    /// a value for the child. </param>
    /// <exception cref="ArgumentException"> When a nested property cannot find its corresponding method that
    /// can return an object. </exception>
    protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store,
        IConverter __converter, IRecordFactory __factory)
    {
        // ---- Simple property "VariableName" decoding (type: string) ----
        {
            var __value = __store.GetPropertyObject("VariableName");
            if (__value is not null)
            {
                if (__value is string __s) { VariableName = __s; }
                else { VariableName = __converter.ChangeType<string>(__value); }
            }
            else if (this is IPropertyDefault __d && __d.HasDefaultValue("VariableName"))
            {
                var __dv = __d.GetDefaultValue("VariableName");
                if (__dv is string __ds) { VariableName = __ds; }
                else if (__dv is not null) { VariableName = __converter.ChangeType<string>(__dv); }
                else { VariableName = null; }
            }
            else { VariableName = null; }
        }
        // ---- Simple property "ListIdentifier" decoding (type: string) ----
        {
            var __value = __store.GetPropertyObject("ListIdentifier");
            if (__value is not null)
            {
                if (__value is string __s) { ListIdentifier = __s; }
                else { ListIdentifier = __converter.ChangeType<string>(__value); }
            }
            else if (this is IPropertyDefault __d && __d.HasDefaultValue("ListIdentifier"))
            {
                var __dv = __d.GetDefaultValue("ListIdentifier");
                if (__dv is string __ds) { ListIdentifier = __ds; }
                else if (__dv is not null) { ListIdentifier = __converter.ChangeType<string>(__dv); }
                else { ListIdentifier = null; }
            }
            else { ListIdentifier = null; }
        }
        // ---- Mark as done ----
        (this as ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
}
