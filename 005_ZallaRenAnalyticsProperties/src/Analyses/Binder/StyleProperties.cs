/*
 * Models a named style with a description and nested span and paragraph property groups, built on
 * the ordered channel base. Values move three ways. ApplyTo copies members onto another instance
 * under an optional filter. ApplyVariablesGenerated, registered once by the static constructor,
 * resolves document variables in a stored property tree, including the nested stores.
 * LoadRecordFromStoreGenerated reads a store back into the properties and falls back to defaults
 * for missing keys. Both nested groups are getter-only, so they are always copied or loaded into
 * in place and never replaced.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public class StyleProperties : OrderedChannelPropertiesBase
    {
        /// <summary>
        /// Starts as "Normal", the same value as the attribute default and the final fallback used
        /// when loading finds neither a stored value nor an IPropertyDefault default.
        /// </summary>
        string m_name = "Normal";
        string m_description;

        /// <summary>
        /// Creates a fresh span group; subclasses can supply their own through the protected
        /// constructor instead.
        /// </summary>
        public StyleProperties() : this(new SpanStyleProperties())
        {
        }

        /// <summary>
        /// Span has no setter, so this is its only assignment; a null argument leaves Span null,
        /// which ApplyTo rejects with an exception and loading silently skips.
        /// </summary>
        protected StyleProperties(SpanStyleProperties span)
        {
            Span = span;
        }


        [ManuscriptProperty("The name", Default = "Normal")]
        public string Name
        {
            get => m_name;
            set => UpdateProperty(ref m_name, value);
        }

        [ManuscriptProperty("Description", Default = null)]
        public string Description
        {
            get => m_description;
            set => UpdateProperty(ref m_description, value);
        }

        [ManuscriptNestedProperty()]
        public SpanStyleProperties Span { get; }

        [ManuscriptNestedProperty]
        public ParagraphStyleProperties Paragraph { get; } = new ParagraphStyleProperties();

        static StyleProperties()
        {
            // A static constructor runs before the type is first used, so the variable resolver is
            // registered before any store of this type is processed.
            ManuscriptUtilities.RegisterApplyVariables<StyleProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Base members are applied first, then the members declared here. The filter is called
        /// with this source instance and the member name, and a null filter copies everything.
        /// </summary>
        public override void ApplyTo(OrderedChannelPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            base.ApplyTo(target, recordFactory, filter);

            // A target that is only the base type receives the base members and nothing else.
            if (!(target is StyleProperties styleTarget))
            {
                return;
            }

            if (filter == null || filter(this, "Name"))
            {
                styleTarget.Name = Name;
            }
            if (filter == null || filter(this, "Description"))
            {
                styleTarget.Description = Description;
            }
            // The nested groups cannot be replaced on the target, so they are merged into the
            // target's existing instance and the filter is passed down to their members. A null
            // group on either side throws rather than being skipped.
            if (filter == null || filter(this, "Span"))
            {
                var sourceNested = Span;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'Span' in source must not be null.");
                }

                var targetNested = styleTarget.Span;
                if (targetNested == null)
                {
                    throw new ArgumentException("Nested target property 'Span' must not be null because it does not have a setter.");
                }

                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, "Paragraph"))
            {
                var sourceNested = Paragraph;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'Paragraph' in source must not be null.");
                }

                var targetNested = styleTarget.Paragraph;
                if (targetNested == null)
                {
                    throw new ArgumentException("Nested target property 'Paragraph' must not be null because it does not have a setter.");
                }

                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
        }

        /// <summary>
        /// Resolves variables for the base type's members first, then for each nested store that is
        /// present. The nested store is written back under the same key, so the parent store holds
        /// the resolved tree.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(OrderedChannelPropertiesBase), __store, __variables, __converter);
            // A store with no "Span" entry leaves that nested group untouched.
            if (__store.TryGetNestedProperty("Span", out var __nested_Span))
            {
                __nested_Span.ApplyVariables(typeof(SpanStyleProperties), __variables, __converter);
                __store.StoreProperty("Span", (ImmutableSearchTree<string, object>)__nested_Span.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("Paragraph", out var __nested_Paragraph))
            {
                __nested_Paragraph.ApplyVariables(typeof(ParagraphStyleProperties), __variables, __converter);
                __store.StoreProperty("Paragraph", (ImmutableSearchTree<string, object>)__nested_Paragraph.ManuscriptPropertyStore);
            }
        }

        /// <summary>
        /// Each scalar is resolved in order. A stored value is used first; if it is not a string,
        /// it is converted, so a stored 42 becomes ChangeType&lt;String&gt;(42). Otherwise an
        /// IPropertyDefault default is used if one exists. Otherwise a hard fallback applies:
        /// "Normal" for Name, null for Description.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            if (__store.GetPropertyObject("Name") is object __prop_Name)
            {
                if (__prop_Name is String __prop_Name_conv)
                {
                    Name = __prop_Name_conv;
                }
                else
                {
                    Name = __converter.ChangeType<String>(__prop_Name);
                }
            }
            else if (this is IPropertyDefault __prop_default_Name && __prop_default_Name.HasDefaultValue("Name"))
            {
                var value = __prop_default_Name.GetDefaultValue("Name");
                if (value is String typedDefault)
                {
                    Name = typedDefault;
                }
                else if (value != null)
                {
                    Name = __converter.ChangeType<String>(value);
                }
                else
                {
                    // A registered default of null sets Name to null, not to "Normal".
                    Name = default(String);
                }
            }
            else
            {
                Name = "Normal";
            }
            if (__store.GetPropertyObject("Description") is object __prop_Description)
            {
                if (__prop_Description is String __prop_Description_conv)
                {
                    Description = __prop_Description_conv;
                }
                else
                {
                    Description = __converter.ChangeType<String>(__prop_Description);
                }
            }
            else if (this is IPropertyDefault __prop_default_Description && __prop_default_Description.HasDefaultValue("Description"))
            {
                var value = __prop_default_Description.GetDefaultValue("Description");
                if (value is String typedDefault)
                {
                    Description = typedDefault;
                }
                else if (value != null)
                {
                    Description = __converter.ChangeType<String>(value);
                }
                else
                {
                    Description = default(String);
                }
            }
            else
            {
                Description = default(String);
            }
            // A missing entry, or one that is not a search tree, becomes null here and is replaced
            // by an empty tree below, so the nested load still runs.
            var __nestedStore_Span = __store.GetPropertyObject("Span") as ImmutableSearchTree<string, object>;
            // The nested load is skipped only when Span is null, which only the protected
            // constructor allows.
            if (Span is object __nestedObj_Span)
            {
                var targetNestedProperties = new AnalysisChannelProperties("Span", __nestedStore_Span ?? ImmutableSearchTree<string, object>.Empty);
                targetNestedProperties.LoadRecord(__nestedObj_Span, __converter, __factory);
            }
            var __nestedStore_Paragraph = __store.GetPropertyObject("Paragraph") as ImmutableSearchTree<string, object>;
            if (Paragraph is object __nestedObj_Paragraph)
            {
                var targetNestedProperties = new AnalysisChannelProperties("Paragraph", __nestedStore_Paragraph ?? ImmutableSearchTree<string, object>.Empty);
                targetNestedProperties.LoadRecord(__nestedObj_Paragraph, __converter, __factory);
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
