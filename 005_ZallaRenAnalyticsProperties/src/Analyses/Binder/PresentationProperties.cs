/*
 * Holds the properties of a presentation binder item: two forms of the document path, several
 * identifiers and a nested set of chart text properties. ApplyTo copies these values onto another
 * PresentationProperties, asking an optional filter about each property by name. A static
 * constructor registers a routine that applies document variables to a property store, including
 * the nested chart text store. LoadRecordFromStoreGenerated rebuilds each property from a store,
 * falling back to a declared default and then to null or a converter-created Guid. ChartText has
 * no setter, so copying and loading fill the existing nested instance in place.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using static ZallaRen.AnalyticsProperties.ManuscriptUtilities;
#pragma warning disable CA2227 // Collection properties should be read only
#pragma warning disable CA2232 // Mark attributes with AttributeUsageAttribute

namespace ZallaRen.AnalyticsProperties.Analyses.Binder;

/// <summary>
/// Properties for a presentation.
/// </summary>
public partial class PresentationProperties : BinderItemPropertiesBase
{
    /// <summary>
    /// Create new presentation properties.
    /// </summary>
    public PresentationProperties()
        : this(new TextProperties())
    {
    }

    /// <summary>
    /// Create new presentation properties.
    /// </summary>
    /// <param name="chartText">The chart text.</param>
    public PresentationProperties(TextProperties chartText)
    {
        ItemType = BinderItemType.Presentation;
        // ChartText is get-only, so this instance is the one that ApplyTo and record loading later
        // fill in place. The parameterless constructor passes a fresh TextProperties.
        ChartText = chartText;
    }

    #region Base class overrides

    /// <inheritdoc />
    public override void Accept(ItemPropertiesVisitor visitor)
    {
        // Calls the visitor overload for PresentationProperties, so a visitor can handle
        // presentations apart from other binder item types.
        visitor.Visit(this);
    }

    /// <summary>
    /// The actual document path, looking at the <see cref="DocumentPath2"/> and then at <see cref="DocumentPath"/>.
    /// </summary>
    public Mri? ActualDocumentPath
    {
        get
        {
            // The Mri form takes precedence. When only the string form is set, a new Mri is built
            // from it on each read. For example, DocumentPath2 null and DocumentPath "a/b" yields
            // new Mri("a/b", false). It is null only when both are null.
            if (DocumentPath2 != null) return DocumentPath2;
            if (DocumentPath != null)
                return new(DocumentPath, false);
            return null;
        }

        set
        {
            // Writes both backing properties so the two forms stay in step. Assigning null clears
            // both, and the getter then returns null.
            DocumentPath = value?.ToUnescapedString();
            DocumentPath2 = value;
        }
    }

    /// <summary>
    /// The document path.
    /// </summary>
    [ManuscriptProperty("The document path")]
    public string? DocumentPath
    {
        get => m_documentPath;

        set => UpdateProperty(ref m_documentPath, value);
    }

    /// <summary>
    /// The document path.
    /// </summary>
    [ManuscriptProperty("The document path")]
    public Mri? DocumentPath2
    {
        get => m_documentPath2;

        set => UpdateProperty(ref m_documentPath2, value);
    }

    /// <summary>
    /// The presentation id.
    /// </summary>
    [ManuscriptProperty("The presentation id")]
    public Guid PresentationId
    {
        get => m_presentationId;

        set => UpdateProperty(ref m_presentationId, value);
    }

    /// <summary>
    /// The document id.
    /// </summary>
    [ObservableProperty]
    [property: ManuscriptProperty("The document id")]
    private string? documentId;

    /// <summary>
    /// The document instance id.
    /// </summary>
    [ManuscriptProperty("The document instance id")]
    public string? DocumentInstanceId
    {
        get => m_documentInstanceId;

        set => UpdateProperty(ref m_documentInstanceId, value);
    }

    /// <summary>
    /// Chart text.
    /// </summary>
    [ManuscriptNestedProperty]
    public TextProperties ChartText { get; }

    /// <inheritdoc />
    public override void ApplyTo(OrderedChannelPropertiesBase target,
        IRecordFactory recordFactory,
        Func<object, string, bool>? filter = null)
    {
        // A null target throws before the base class copies anything.
        if (target == null) throw new ArgumentNullException(nameof(target));
        base.ApplyTo(target, recordFactory, filter);

        // The base class properties are copied to any target type. The presentation-specific ones
        // below are copied only when the target is also a PresentationProperties.
        if (target is not PresentationProperties ppTarget) return;

        // The filter receives this source and the property name. Returning false skips that
        // property and leaves the target's value unchanged. A null filter copies every property.
        if (filter == null || filter(this, nameof(DocumentPath)))
            ppTarget.DocumentPath = DocumentPath;
        if (filter == null || filter(this, nameof(DocumentPath2)))
            ppTarget.DocumentPath2 = DocumentPath2;
        if (filter == null || filter(this, nameof(PresentationId)))
            ppTarget.PresentationId = PresentationId;
        if (filter == null || filter(this, nameof(DocumentId)))
            ppTarget.DocumentId = DocumentId;
        if (filter == null || filter(this, nameof(DocumentInstanceId)))
            ppTarget.DocumentInstanceId = DocumentInstanceId;
        if (filter == null || filter(this, nameof(ChartText)))
        {
            var myChartText = ChartText;
            // ChartText can be null if the one-argument constructor was given null. Copying then
            // fails with an ArgumentException instead of dereferencing null.
            if (myChartText == null)
                throw new ArgumentException("Nested property 'ChartText' in source must not be null.");
            var tpTarget = ppTarget.ChartText;
            // The target's nested object cannot be replaced because ChartText has no setter, so it
            // must already exist before values can be applied into it.
            if (tpTarget == null)
                throw new ArgumentException(
                    "Nested target property 'ChartText' must not be null because it does not have a setter.");
            // The same filter is passed to the nested copy, so it also decides which chart text
            // properties are copied.
            ApplyProperties2(myChartText, tpTarget, recordFactory, filter);
        }
    }
    #endregion

    #region Variables

    static PresentationProperties()
    {
        // Runs once, before the type is first used. It registers the routine below as the variable
        // handler for PresentationProperties.
        RegisterApplyVariables<PresentationProperties>(ApplyVariablesGenerated);
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store,
        IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        // Applies variables to the base class properties first. The nested ChartText store is then
        // updated separately and written back under "ChartText". The write-back makes the store
        // hold the updated nested values.
        ApplyVariables(typeof(BinderItemPropertiesBase), __store, __variables, __converter);
        if (__store.TryGetNestedProperty("ChartText", out var ChartText))
        {
            ChartText.ApplyVariables(typeof(TextProperties), __variables, __converter);
            __store.StoreProperty("ChartText", ChartText.ManuscriptPropertyStore);
        }
    }

    #endregion
    #region Load by reflection

    /// <inheritdoc />
    protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter,
        IRecordFactory __factory)
    {
        // Loads the base class properties before this type's own.
        base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
        {
            // Each property follows the same steps. A stored value of the right type is used as
            // is, and any other non-null value goes through the converter. If no value is stored,
            // a default from IPropertyDefault is used, provided this object implements that
            // interface and reports one. Otherwise the property becomes null.
            var __val = __store.GetPropertyObject("DocumentPath");
            if (__val != null)
            {
                if (__val is string __valTyped) DocumentPath = __valTyped;
                else DocumentPath = __converter.ChangeType<string>(__val);
            }
            else if ((this as IPropertyDefault)?.HasDefaultValue("DocumentPath") is true)
            {
                var __dfault = (this as IPropertyDefault)!.GetDefaultValue("DocumentPath");
                if (__dfault is string __dValTyped) DocumentPath = __dValTyped;
                else if (__dfault != null) DocumentPath = __converter.ChangeType<string>(__dfault);
                else DocumentPath = null;
            }
            else
                DocumentPath = null;
        }
        {
            var __val = __store.GetPropertyObject("DocumentPath2");
            if (__val != null)
            {
                if (__val is Mri __valTyped) DocumentPath2 = __valTyped;
                else DocumentPath2 = __converter.ChangeType<Mri>(__val);
            }
            else if ((this as IPropertyDefault)?.HasDefaultValue("DocumentPath2") is true)
            {
                var __dfault = (this as IPropertyDefault)!.GetDefaultValue("DocumentPath2");
                if (__dfault is Mri __dValTyped) DocumentPath2 = __dValTyped;
                else if (__dfault != null) DocumentPath2 = __converter.ChangeType<Mri>(__dfault);
                else DocumentPath2 = null;
            }
            else
                DocumentPath2 = null;
        }
        {
            var __val = __store.GetPropertyObject("PresentationId");
            if (__val != null)
            {
                if (__val is Guid __valTyped) PresentationId = __valTyped;
                else PresentationId = __converter.ChangeType<Guid>(__val);
            }
            else if ((this as IPropertyDefault)?.HasDefaultValue("PresentationId") is true)
            {
                // Unlike the nullable properties, a null default leaves PresentationId unchanged
                // here. When there is no default at all, the converter creates a fresh Guid value
                // instead of null.
                var __dfault = (this as IPropertyDefault)!.GetDefaultValue("PresentationId");
                if (__dfault is Guid __dValTyped) PresentationId = __dValTyped;
                else if (__dfault != null) PresentationId = __converter.ChangeType<Guid>(__dfault);
            }
            else
                PresentationId = (Guid)__converter.CreateType(typeof(Guid));
        }
        {
            var __val = __store.GetPropertyObject("DocumentId");
            if (__val != null)
            {
                if (__val is string __valTyped) DocumentId = __valTyped;
                else DocumentId = __converter.ChangeType<string>(__val);
            }
            else if ((this as IPropertyDefault)?.HasDefaultValue("DocumentId") is true)
            {
                var __dfault = (this as IPropertyDefault)!.GetDefaultValue("DocumentId");
                if (__dfault is string __dValTyped) DocumentId = __dValTyped;
                else if (__dfault != null) DocumentId = __converter.ChangeType<string>(__dfault);
                else DocumentId = null;
            }
            else
                DocumentId = null;
        }
        {
            var __val = __store.GetPropertyObject("DocumentInstanceId");
            if (__val != null)
            {
                if (__val is string __valTyped) DocumentInstanceId = __valTyped;
                else DocumentInstanceId = __converter.ChangeType<string>(__val);
            }
            else if ((this as IPropertyDefault)?.HasDefaultValue("DocumentInstanceId") is true)
            {
                var __dfault = (this as IPropertyDefault)!.GetDefaultValue("DocumentInstanceId");
                if (__dfault is string __dValTyped) DocumentInstanceId = __dValTyped;
                else if (__dfault != null) DocumentInstanceId = __converter.ChangeType<string>(__dfault);
                else DocumentInstanceId = null;
            }
            else
                DocumentInstanceId = null;
        }
        {
            // A missing entry, or one that is not an ImmutableSearchTree, is loaded as an empty
            // tree. The nested properties are still loaded, then, and take their own defaults.
            // After all properties are set, DoneSettingPropertiesFromSet is called if this object
            // implements IManuscriptPropertiesState.
            var __val = __store.GetPropertyObject("ChartText") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            var __ChartText = ChartText;
            // A null ChartText is skipped silently here, whereas ApplyTo throws in the same case.
            if (__ChartText != null)
                new AnalysisChannelProperties("ChartText", __val ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object> .Empty).LoadRecord(__ChartText, __converter, __factory);
        }
        (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
    #endregion
    /// <summary>
    /// Backing fields for the hand-written properties above. DocumentId is backed instead by the
    /// documentId field, from which the toolkit's ObservableProperty attribute generates the
    /// DocumentId property. m_presentationId starts as Guid.Empty until it is set or loaded.
    /// </summary>
    private string? m_documentPath;
    private Mri? m_documentPath2;
    private Guid m_presentationId;
    private string? m_documentInstanceId;
}
