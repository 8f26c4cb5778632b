using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
#nullable enable

namespace ZallaRen.AnalyticsProperties.Analyses;

[GeneratedCode("ZallaRen.AnalyticsProperties.SourceGenerator", "8.4")]
public partial class ListKeyItem : IGeneratedApplyProperties<ListKeyItem>, IGeneratedApplyProperties
{
    /// <summary>
    /// Metadata for the class, enabling code generation
    /// to avoid reflection for ApplyProperties, LoadRecord,
    /// and ApplyVariables operations.
    /// This class is the root of the inheritance hierarchy.
    /// </summary>
    static ListKeyItem()
    {
        ManuscriptUtilities.RegisterApplyVariables<ListKeyItem>(ApplyVariablesGenerated);
    }


    void ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(
        object target, IRecordFactory recordFactory, Func<object, string, bool>? filter)
    {
        ApplyTo((ListKeyItem)target, recordFactory, filter);
    }

    /// <summary>
    /// Copies the values of this instance into a target.
    /// </summary>
    /// <param name="target">The target to copy the values to.</param>
    /// <param name="recordFactory">An optional record factory to create nested properties, if needed.</param>
    /// <param name="filter">An optional filter to filter the properties to copy.
    /// If not provided, all properties will be copied.</param>
    public virtual void ApplyTo(ListKeyItem target, IRecordFactory recordFactory,
        Func<object, string, bool>? filter = null)
    {
        if (target is null)
        {
            throw new ArgumentNullException(nameof(target));
        }

        if (filter == null || filter(this, "Key"))
        {
            target.Key = Key;
        }

        if (filter == null || filter(this, "Description"))
        {
            target.Description = Description;
        }
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store,
        IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
    }
}
