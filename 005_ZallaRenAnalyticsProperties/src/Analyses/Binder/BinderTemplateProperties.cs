/*
 * Groups a binder's template settings into two nested objects, Page and StyleSheet, both read-only
 * references. The explicit interface members let generic helpers copy and load this type without
 * knowing it: ApplyPropertiesToTarget forwards to ApplyTo, and LoadRecordFromStore forwards to the
 * virtual load method. ApplyTo copies Page and then StyleSheet into the target's existing
 * instances. The variable step and the load step both work through each nested object's tree in
 * the store, stored under "Page" and "StyleSheet".
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    /// <summary>
    /// Template properties for a binder.
    /// </summary>
    public partial class BinderTemplateProperties : PropertyChangedBase, IGeneratedApplyProperties<BinderTemplateProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        public BinderTemplateProperties()
            : this(new PageTemplateProperties())
        {
        }

        /// <summary>
        /// StyleSheet is always built by its initializer; unlike Page, no constructor argument can
        /// replace it.
        /// </summary>
        [ManuscriptNestedProperty]
        public StyleSheetProperties StyleSheet { get; } = new StyleSheetProperties();

        /// <summary>
        /// Subclasses can supply their own Page here, and the public constructor passes a new
        /// PageTemplateProperties.
        /// </summary>
        protected BinderTemplateProperties(PageTemplateProperties pageTemplate)
        {
            Page = pageTemplate;
        }
        [ManuscriptNestedProperty]
        public PageTemplateProperties Page { get; }

        static BinderTemplateProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<BinderTemplateProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// The direct cast throws InvalidCastException when target is not a
        /// BinderTemplateProperties.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((BinderTemplateProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// Copies all the properties from this instance to <paramref name="target"/>.
        /// </summary>
        /// <param name="target">The target object to copy the properties on to.</param>
        /// <param name="recordFactory">Source of new classes that can be stored in channels.</param>
        /// <param name="filter">An optional filter lambda that returns true if the property should be transferred to the target.</param>
        public virtual void ApplyTo(BinderTemplateProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // A null Page on either side throws ArgumentException only when the filter lets Page
            // through; a filtered-out Page is never checked.
            if (filter == null || filter.Invoke(this, nameof(Page)))
            {
                var sourcePage = Page;
                if (sourcePage == null)
                    throw new ArgumentException("Nested property 'Page' in source must not be null.");
                var targetPage = target.Page;
                if (targetPage == null)
                    throw new ArgumentException("Nested target property 'Page' must not be null because it does not have a setter.");
                ManuscriptUtilities.ApplyProperties2<PageTemplateProperties>(sourcePage, targetPage, recordFactory, filter);
            }

            // StyleSheet is copied after Page, under the same null and filter rules.
            if (filter == null || filter.Invoke(this, nameof(StyleSheet)))
            {
                var sourceStyleSheet = StyleSheet;
                if (sourceStyleSheet == null)
                    throw new ArgumentException("Nested property 'StyleSheet' in source must not be null.");
                var targetStyleSheet = target.StyleSheet;
                if (targetStyleSheet == null)
                    throw new ArgumentException("Nested target property 'StyleSheet' must not be null because it does not have a setter.");
                ManuscriptUtilities.ApplyProperties2<StyleSheetProperties>(sourceStyleSheet, targetStyleSheet, recordFactory, filter);
            }
        }

        /// <summary>
        /// Only the nested trees are processed here, since the class has no flat properties of its
        /// own. Each processed tree is stored back under its key so the load step finds the updated
        /// version.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            if (__store.TryGetNestedProperty("Page", out ManuscriptPropertiesBase __nestedPage))
            {
                __nestedPage.ApplyVariables(typeof(PageTemplateProperties), __variables, __converter);
                __store.StoreProperty("Page", (object)(ImmutableSearchTree<string, object>)__nestedPage.ManuscriptPropertyStore);
            }

            if (__store.TryGetNestedProperty("StyleSheet", out ManuscriptPropertiesBase __nestedStyleSheet))
            {
                __nestedStyleSheet.ApplyVariables(typeof(StyleSheetProperties), __variables, __converter);
                __store.StoreProperty("StyleSheet", (object)(ImmutableSearchTree<string, object>)__nestedStyleSheet.ManuscriptPropertyStore);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// This is virtual so subclasses can extend loading. Each nested object is loaded from a
        /// temporary AnalysisChannelProperties over its tree, or over an empty tree when the key is
        /// missing or is not a tree.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            var __pageTree = __store.GetPropertyObject("Page") as ImmutableSearchTree<string, object>;
            var __page = Page;
            // A null Page is skipped, not created, because the property has no setter.
            if (__page != null)
            {
                ((ManuscriptPropertiesBase)new AnalysisChannelProperties("Page", __pageTree ?? ImmutableSearchTree<string, object>.Empty)).LoadRecord<PageTemplateProperties>(__page, __converter, __factory);
            }

            var __styleSheetTree = __store.GetPropertyObject("StyleSheet") as ImmutableSearchTree<string, object>;
            var __styleSheet = StyleSheet;
            if (__styleSheet != null)
            {
                ((ManuscriptPropertiesBase)new AnalysisChannelProperties("StyleSheet", __styleSheetTree ?? ImmutableSearchTree<string, object>.Empty)).LoadRecord<StyleSheetProperties>(__styleSheet, __converter, __factory);
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
