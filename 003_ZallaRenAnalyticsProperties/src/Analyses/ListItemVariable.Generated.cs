using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
#nullable enable

namespace ZallaRen.AnalyticsProperties.Analyses;

[GeneratedCode("ZallaRen.AnalyticsProperties.SourceGenerator", "8.4")]
public partial class ListItemVariable
{
    /// <summary>
    /// Metadata for the class, enabling code generation
    /// to avoid reflection for ApplyProperties, LoadRecord,
    /// and ApplyVariables operations.
    /// </summary>
    static ListItemVariable()
    {
        ManuscriptUtilities.RegisterApplyVariables<ListItemVariable>(ApplyVariablesGenerated);
    }

    /// <summary>
    /// Copies the values of this instance into a target.
    /// </summary>
    /// <param name="target">The target to copy the values to.</param>
    /// <param name="recordFactory">An optional record factory to create nested properties, if needed.</param>
    /// <param name="filter">An optional filter to filter the properties to copy.
    /// If not provided, all properties will be copied.</param>
    public override void ApplyTo(DocumentVariable target, IRecordFactory recordFactory,
        Func<object, string, bool>? filter = null)
    {
        if (target is null)
        {
            throw new ArgumentNullException(nameof(target));
        }

        base.ApplyTo(target, recordFactory, filter);

        if (target is not ListItemVariable nextTarget)
        {
            return;
        }

        if (filter == null || filter(this, "Value"))
        {
            nextTarget.Value = Value;
        }

        if (filter == null || filter(this, "ListIdentifier"))
        {
            nextTarget.ListIdentifier = ListIdentifier;
        }

        if (filter == null || filter(this, "ListKeyItems"))
        {
            nextTarget.ListKeyItems = ListKeyItems;
        }

        if (filter == null || filter(this, "ChildLists"))
        {
            if (ChildLists is not { } nestedValue)
            {
                throw new ArgumentException("Nested property 'ChildLists' in source must not be null.");
            }

            if (nextTarget.ChildLists is not { } nestedTarget)
            {
                throw new ArgumentException(
                    "Nested target property 'ChildLists' must not be null because it does not have a setter."
                    );
            }

            // Copy from intermediate store to target
            ManuscriptUtilities.ApplyProperties2(nestedValue, nestedTarget, recordFactory, filter);
        }
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store,
        IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        ManuscriptUtilities.ApplyVariables(typeof(DocumentVariable), __store, __variables, __converter);
        if (__store.TryGetNestedProperty("ChildLists", out var nestedProp))
        {
            nestedProp.ApplyVariables(typeof(NestedItems<ChildListItemVariable>), __variables, __converter);
            __store.StoreProperty("ChildLists", nestedProp.ManuscriptPropertyStore);
        }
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
    protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store,
        IConverter __converter, IRecordFactory __factory)
    {
        base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
        // ---- Simple property "Value" decoding (type: string) ----
        {
            var __value = __store.GetPropertyObject("Value");
            if (__value is not null)
            {
                if (__value is string __s) { Value = __s; }
                else { Value = __converter.ChangeType<string>(__value); }
            }
            else if (this is IPropertyDefault __d && __d.HasDefaultValue("Value"))
            {
                var __dv = __d.GetDefaultValue("Value");
                if (__dv is string __ds) { Value = __ds; }
                else if (__dv is not null) { Value = __converter.ChangeType<string>(__dv); }
                else { Value = null; }
            }
            else { Value = null; }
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
        // ---- Nested property "ChildLists" decoding (type: NestedItems<ChildListItemVariable>) ----
        {
            var __val = __store.GetPropertyObject("ChildLists") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            if (ChildLists is { } __target)
            {
                AnalysisChannelProperties __childStore = new AnalysisChannelProperties(
                    "ChildLists", __val ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                __childStore.LoadRecord<NestedItems<ChildListItemVariable>>(__target, __converter, __factory);
            }
        }
        // ---- Mark as done ----
        (this as ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
}
