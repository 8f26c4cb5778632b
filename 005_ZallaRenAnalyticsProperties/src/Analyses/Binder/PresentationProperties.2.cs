/*
 * Holds the settings of a binder item that represents a presentation: the document path in a
 * string form and an Mri form, the presentation, document and instance ids, and a nested
 * TextProperties for chart text. ApplyTo copies these values into another instance, property by
 * property, optionally through a filter. LoadRecordFromStoreGenerated fills them from a property
 * store, falling back to defaults when a value is missing. The static constructor registers
 * ApplyVariablesGenerated, which applies document variables to this class's store and to the
 * nested ChartText store. Base-class work runs first in both ApplyTo and loading, so the base
 * properties are set before this class's own.
 */
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public partial class PresentationProperties : BinderItemPropertiesBase
    {
        string? m_documentPath;
        /// <summary>
        /// Mri form of the document path, kept beside the string form in m_documentPath.
        /// </summary>
        Mri? m_documentPath2;
        Guid m_presentationId;
        string? m_documentInstanceId;

        /// <summary>
        /// Gives the item its own new TextProperties, so ChartText is never null when this
        /// constructor is used.
        /// </summary>
        public PresentationProperties()
            : this(new TextProperties())
        {
        }

        /// <summary>
        /// The passed instance is stored as it is, so the caller and this object share one
        /// TextProperties; ChartText has no setter, so this is the only way to supply it.
        /// </summary>
        public PresentationProperties(TextProperties chartText)
        {
            ItemType = BinderItemType.Presentation;
            ChartText = chartText;
        }

        /// <summary>
        /// Double dispatch: the visitor's overload for PresentationProperties is chosen here at
        /// compile time.
        /// </summary>
        public override void Accept(ItemPropertiesVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// The actual document path to the file that contains the analysis.  This property
        /// is intelligent in both its getter and setter.  The getter will return
        /// DocumentPath2 if it is not null.  If DocumentPath2 is null, it will return
        /// DocumentPath if it is not null.  If both DocumentPath and DocumentPath2 are
        /// null, it returns null.  The setter sets DocumentPath to value.UnescapedString
        /// and DocumentPath2 to value.
        /// </summary>
        public Mri ActualDocumentPath
        {
            get
            {
                // The Mri form wins over the string form when both are set.
                if (DocumentPath2 != null)
                    return DocumentPath2;
                // A new Mri is built from the string on every get, so two reads return different
                // instances.
                if (DocumentPath != null)
                    return new Mri(DocumentPath, false);
                return null;
            }

            set
            {
                // Setting null clears both forms, so the getter then returns null; a non-null
                // value fills both, and the getter then returns the Mri itself.
                DocumentPath = value?.ToUnescapedString();
                DocumentPath2 = value;
            }
        }

        [ManuscriptProperty("The document path")]
        public string? DocumentPath
        {
            get => m_documentPath;
            set => UpdateProperty(ref m_documentPath, value);
        }

        [ManuscriptProperty("The document path")]
        public Mri? DocumentPath2 
        {
            get => m_documentPath2;
            set => UpdateProperty(ref m_documentPath2, value);
        }

        [ManuscriptProperty("The presentation id")]
        public Guid PresentationId
        {
            get => m_presentationId;
            set => UpdateProperty(ref m_presentationId, value);
        }

        /// <summary>
        /// The CommunityToolkit source generator supplies the body of this partial property, so
        /// unlike its neighbours it has no hand-written backing field.
        /// </summary>
        [ObservableProperty]
        [ManuscriptProperty("The document id")]
        public partial string? DocumentId
        {
            get;
            set;
        }

        [ManuscriptProperty("The document instance id")]
        public string? DocumentInstanceId
        {
            get => m_documentInstanceId;
            set => UpdateProperty(ref m_documentInstanceId, value);
        }

        /// <summary>
        /// Read-only, so ApplyTo and LoadRecordFromStoreGenerated change the existing instance in
        /// place rather than replacing it.
        /// </summary>
        [ManuscriptNestedProperty]
        public TextProperties ChartText { get; }

        static PresentationProperties()
        {
            // Runs once, before the type is first used, so the variable handler is registered
            // before any instance exists.
            ManuscriptUtilities.RegisterApplyVariables<PresentationProperties>(ApplyVariablesGenerated);
        }

        public override void ApplyTo(OrderedChannelPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            // The base properties are copied even when the target is not a PresentationProperties;
            // the early return below then skips only this class's own properties.
            base.ApplyTo(target, recordFactory, filter);
            if (!(target is PresentationProperties target2))
                return;
            
            // A null filter copies every property; otherwise the filter is asked with this source
            // object and the property name, for example (this, "DocumentPath").
            if (filter == null || filter(this, nameof(DocumentPath)))
                target2.DocumentPath = DocumentPath;

            if (filter == null || filter(this, nameof(DocumentPath2)))
                target2.DocumentPath2 = DocumentPath2;

            if (filter == null || filter(this, nameof(PresentationId)))
                target2.PresentationId = PresentationId;

            if (filter == null || filter(this, nameof(DocumentId)))
                target2.DocumentId = DocumentId;

            if (filter == null || filter(this, nameof(DocumentInstanceId)))
                target2.DocumentInstanceId = DocumentInstanceId;

            if (filter == null || filter(this, nameof(ChartText)))
            {
                // ChartText has no setter, so its values are copied into the target's existing
                // TextProperties instead of assigning the reference, and both sides must be
                // non-null.
                var source = ChartText;
                if (source == null)
                    throw new ArgumentException("Nested property 'ChartText' in source must not be null.");

                var target3 = target2.ChartText;
                if (target3 == null)
                    throw new ArgumentException("Nested target property 'ChartText' must not be null because it does not have a setter.");

                // The same filter and record factory are passed on, so the filter also decides,
                // one by one, which of the nested properties are copied.
                ManuscriptUtilities.ApplyProperties2<TextProperties>(source, target3, recordFactory, filter);
            }
        }
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Applies the variables for the properties known under BinderItemPropertiesBase
            // directly on the given store.
            ManuscriptUtilities.ApplyVariables(typeof(BinderItemPropertiesBase), __store, __variables, __converter);
            // The nested ChartText store is handled on its own and written back under the same
            // key, so the updated nested values end up in __store.
            if (__store.TryGetNestedProperty("ChartText", out var nestedStore))
            {
                nestedStore.ApplyVariables(typeof(TextProperties), __variables, __converter);
                __store.StoreProperty("ChartText", nestedStore.ManuscriptPropertyStore);
            }
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Loads the base properties first; the blocks below then set this class's properties,
            // each in its own scope so the local names can be reused.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            {
                var lPropertyObject = __store.GetPropertyObject("DocumentPath");
                if (lPropertyObject != null)
                {
                    // A stored value of the exact type is used as it is; any other stored type
                    // goes through the converter, which decides how or whether it converts.
                    if (lPropertyObject is string lTypedObject)
                    {
                        DocumentPath = lTypedObject;
                    }
                    else
                    {
                        DocumentPath = __converter.ChangeType<string>(lPropertyObject);
                    }
                }
                else
                {
                    // With no stored value, a default from IPropertyDefault is used if this object
                    // supplies one; a null default and the lack of any default both set the
                    // property to null.
                    if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("DocumentPath"))
                    {
                        var defaultValue = propertyDefault.GetDefaultValue("DocumentPath");
                        if (defaultValue is string)
                        {
                            DocumentPath = (string)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            DocumentPath = __converter.ChangeType<string>(defaultValue);
                        }
                        else
                        {
                            DocumentPath = null;
                        }
                    }
                    else
                    {
                        DocumentPath = null;
                    }
                }
            }

            {
                var lPropertyObject = __store.GetPropertyObject("DocumentPath2");
                if (lPropertyObject != null)
                {
                    if (lPropertyObject is Mri lTypedObject)
                    {
                        DocumentPath2 = lTypedObject;
                    }
                    else
                    {
                        DocumentPath2 = __converter.ChangeType<Mri>(lPropertyObject);
                    }
                }
                else
                {
                    if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("DocumentPath2"))
                    {
                        var defaultValue = propertyDefault.GetDefaultValue("DocumentPath2");
                        if (defaultValue is Mri)
                        {
                            DocumentPath2 = (Mri)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            DocumentPath2 = __converter.ChangeType<Mri>(defaultValue);
                        }
                        else
                        {
                            DocumentPath2 = null;
                        }
                    }
                    else
                    {
                        DocumentPath2 = null;
                    }
                }
            }

            {
                var lPropertyObject = __store.GetPropertyObject("PresentationId");
                if (lPropertyObject != null)
                {
                    // Guid is a value type, so the stored object is unboxed with a cast instead of
                    // a pattern variable.
                    if (lPropertyObject is Guid)
                    {
                        var lTypedObject = (Guid)lPropertyObject;
                        PresentationId = lTypedObject;
                    }
                    else
                    {
                        PresentationId = __converter.ChangeType<Guid>(lPropertyObject);
                    }
                }
                else
                {
                    if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("PresentationId"))
                    {
                        var defaultValue = propertyDefault.GetDefaultValue("PresentationId");
                        // A null default cannot become a Guid, so in that case PresentationId
                        // keeps whatever value it already had.
                        if (defaultValue is Guid)
                        {
                            PresentationId = (Guid)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            PresentationId = __converter.ChangeType<Guid>(defaultValue);
                        }
                    }
                    else
                    {
                        // With neither a stored value nor a default, the converter creates the
                        // Guid value, rather than the null used for the reference-typed
                        // properties.
                        PresentationId = (Guid)__converter.CreateType(typeof(Guid));
                    }
                }
            }

            {
                var lPropertyObject = __store.GetPropertyObject("DocumentId");
                if (lPropertyObject != null)
                {
                    if (lPropertyObject is string lTypedObject)
                    {
                        DocumentId = lTypedObject;
                    }
                    else
                    {
                        DocumentId = __converter.ChangeType<string>(lPropertyObject);
                    }
                }
                else
                {
                    if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("DocumentId"))
                    {
                        var defaultValue = propertyDefault.GetDefaultValue("DocumentId");
                        if (defaultValue is string)
                        {
                            DocumentId = (string)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            DocumentId = __converter.ChangeType<string>(defaultValue);
                        }
                        else
                        {
                            DocumentId = null;
                        }
                    }
                    else
                    {
                        DocumentId = null;
                    }
                }
            }

            {
                var lPropertyObject = __store.GetPropertyObject("DocumentInstanceId");
                if (lPropertyObject != null)
                {
                    if (lPropertyObject is string lTypedObject)
                    {
                        DocumentInstanceId = lTypedObject;
                    }
                    else
                    {
                        DocumentInstanceId = __converter.ChangeType<string>(lPropertyObject);
                    }
                }
                else
                {
                    if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("DocumentInstanceId"))
                    {
                        var defaultValue = propertyDefault.GetDefaultValue("DocumentInstanceId");
                        if (defaultValue is string)
                        {
                            DocumentInstanceId = (string)defaultValue;
                        }
                        else if (defaultValue != null)
                        {
                            DocumentInstanceId = __converter.ChangeType<string>(defaultValue);
                        }
                        else
                        {
                            DocumentInstanceId = null;
                        }
                    }
                    else
                    {
                        DocumentInstanceId = null;
                    }
                }
            }


            {
                // The as cast yields null when the entry is missing or is not an
                // ImmutableSearchTree; the empty tree below is then used, so the nested load still
                // runs.
                var nestedStore = __store.GetPropertyObject("ChartText") as ImmutableSearchTree<string, object>;
                var nestedObject = (global::ZallaRen.AnalyticsProperties.Analyses.Binder.TextProperties)ChartText;
                if (nestedObject != null)
                {
                    // Loads into the existing ChartText instance, since the property cannot be
                    // reassigned; the nested store is wrapped with the name "ChartText".
                    new AnalysisChannelProperties("ChartText", nestedStore ?? ImmutableSearchTree<string, object>.Empty).LoadRecord<global::ZallaRen.AnalyticsProperties.Analyses.Binder.TextProperties>(nestedObject, __converter, __factory);
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
