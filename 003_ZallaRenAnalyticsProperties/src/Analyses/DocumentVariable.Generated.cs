using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
#nullable enable

namespace ZallaRen.AnalyticsProperties.Analyses;

[GeneratedCode("ZallaRen.AnalyticsProperties.SourceGenerator", "8.4")]
public partial class DocumentVariable : IGeneratedApplyProperties<DocumentVariable>, IGeneratedApplyProperties, IGeneratedLoadRecord
{
    /// <summary>
    /// Metadata for the class, enabling code generation
    /// to avoid reflection for ApplyProperties, LoadRecord,
    /// and ApplyVariables operations.
    /// This class is the root of the inheritance hierarchy.
    /// </summary>
    static DocumentVariable()
    {
        ManuscriptUtilities.RegisterApplyVariables<DocumentVariable>(ApplyVariablesGenerated);
    }


    void ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(
        object target, IRecordFactory recordFactory, Func<object, string, bool>? filter)
    {
        ApplyTo((DocumentVariable)target, recordFactory, filter);
    }

    /// <summary>
    /// Copies the values of this instance into a target.
    /// </summary>
    /// <param name="target">The target to copy the values to.</param>
    /// <param name="recordFactory">An optional record factory to create nested properties, if needed.</param>
    /// <param name="filter">An optional filter to filter the properties to copy.
    /// If not provided, all properties will be copied.</param>
    public virtual void ApplyTo(DocumentVariable target, IRecordFactory recordFactory,
        Func<object, string, bool>? filter = null)
    {
        if (target is null)
        {
            throw new ArgumentNullException(nameof(target));
        }

        if (filter == null || filter(this, "Name"))
        {
            target.Name = Name;
        }

        if (filter == null || filter(this, "Description"))
        {
            target.Description = Description;
        }

        if (filter == null || filter(this, "Restriction"))
        {
            if (Restriction is not { } nestedValue)
            {
                throw new ArgumentException("Nested property 'Restriction' in source must not be null.");
            }

            if (target.Restriction is not { } nestedTarget)
            {
                // Create it if it doesn't exist
                nestedTarget = (VariableRestriction?)recordFactory.Create(
                        typeof(VariableRestriction), "Restriction", nestedValue)
                    ?? Activator.CreateInstance<VariableRestriction>();

                target.Restriction = nestedTarget;
            }

            // Copy from intermediate store to target
            ManuscriptUtilities.ApplyProperties2(nestedValue, nestedTarget, recordFactory, filter);
        }
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store,
        IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        if (__store.TryGetNestedProperty("Restriction", out var nestedProp))
        {
            nestedProp.ApplyVariables(typeof(VariableRestriction), __variables, __converter);
            __store.StoreProperty("Restriction", nestedProp.ManuscriptPropertyStore);
        }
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
        // ---- Simple property "Name" decoding (type: string) ----
        {
            var __value = __store.GetPropertyObject("Name");
            if (__value is not null)
            {
                if (__value is string __s) { Name = __s; }
                else { Name = __converter.ChangeType<string>(__value); }
            }
            else if (this is IPropertyDefault __d && __d.HasDefaultValue("Name"))
            {
                var __dv = __d.GetDefaultValue("Name");
                if (__dv is string __ds) { Name = __ds; }
                else if (__dv is not null) { Name = __converter.ChangeType<string>(__dv); }
                else { Name = null; }
            }
            else { Name = null; }
        }
        // ---- Simple property "Description" decoding (type: string) ----
        {
            var __value = __store.GetPropertyObject("Description");
            if (__value is not null)
            {
                if (__value is string __s) { Description = __s; }
                else { Description = __converter.ChangeType<string>(__value); }
            }
            else if (this is IPropertyDefault __d && __d.HasDefaultValue("Description"))
            {
                var __dv = __d.GetDefaultValue("Description");
                if (__dv is string __ds) { Description = __ds; }
                else if (__dv is not null) { Description = __converter.ChangeType<string>(__dv); }
                else { Description = null; }
            }
            else { Description = null; }
        }
        // ---- Nested property "Restriction" decoding (type: VariableRestriction) ----
        {
            var __val = __store.GetPropertyObject("Restriction") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            if (Restriction is { } __target)
            {
                AnalysisChannelProperties __childStore = new AnalysisChannelProperties(
                    "Restriction", __val ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                __childStore.LoadRecord<VariableRestriction>(__target, __converter, __factory);
            }
            else
            {
                AnalysisChannelProperties __childStore = new AnalysisChannelProperties(
                    "Restriction", __val ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                if ((VariableRestriction?)__factory.Create(typeof(VariableRestriction), "Restriction", __childStore) is { } record1)
                {
                    __childStore.LoadRecord<VariableRestriction>(record1, __converter, __factory);
                    Restriction = record1;
                }
            }
        }
        // ---- Mark as done ----
        (this as ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
}
