/*
 * Copies page template settings to another instance, fills them from document variables, and loads
 * them from a property store. Thirteen value properties each pair with a *Source string. ApplyTo
 * copies the values, then the sources, then the nested Header, Footer and ChartText templates,
 * each behind its own filter check. The variable handler, registered by the static constructor,
 * converts variables into the value entries of the store. It then recurses into the nested
 * templates and stores each updated template back. Loading reads values, sources and nested
 * templates from the store, each with a fallback default.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Common;
using ZallaRen.Common.Collections;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    // Members that [ManuscriptGenerator] stands for (no checked-in output for this class), written by
    // hand in the shape of the checked-in output of the other classes: the copy to another
    // instance, the variables named by the *Source properties, and the load from a store (stored
    // value, then an IPropertyDefault value, then the attribute default).
    public partial class PageTemplateProperties : IGeneratedLoadRecord
    {
        /// <summary>
        /// The static constructor runs once before the type is first used, so the handler is
        /// registered a single time for PageTemplateProperties.
        /// </summary>
        static PageTemplateProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<PageTemplateProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Casts the untyped target; a target of another type throws InvalidCastException.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((PageTemplateProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// This method is virtual, so a subclass can copy more members on top of these.
        /// </summary>
        public virtual void ApplyTo(PageTemplateProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            // The names are passed through nameof, so renaming a property also renames the key the
            // filter receives.
            if (filter == null || filter(this, nameof(ZoomFactor))) target.ZoomFactor = ZoomFactor;
            if (filter == null || filter(this, nameof(MarginSize))) target.MarginSize = MarginSize;
            if (filter == null || filter(this, nameof(UniformMarginSize))) target.UniformMarginSize = UniformMarginSize;
            if (filter == null || filter(this, nameof(Padding))) target.Padding = Padding;
            if (filter == null || filter(this, nameof(PageMargin))) target.PageMargin = PageMargin;
            if (filter == null || filter(this, nameof(UniformPageMargin))) target.UniformPageMargin = UniformPageMargin;
            if (filter == null || filter(this, nameof(BackgroundColor))) target.BackgroundColor = BackgroundColor;
            if (filter == null || filter(this, nameof(ScaleToFit))) target.ScaleToFit = ScaleToFit;
            if (filter == null || filter(this, nameof(FixedLayout))) target.FixedLayout = FixedLayout;
            if (filter == null || filter(this, nameof(InnerGridColor))) target.InnerGridColor = InnerGridColor;
            if (filter == null || filter(this, nameof(InnerGridWidth))) target.InnerGridWidth = InnerGridWidth;
            if (filter == null || filter(this, nameof(OuterGridColor))) target.OuterGridColor = OuterGridColor;
            if (filter == null || filter(this, nameof(OuterGridWidth))) target.OuterGridWidth = OuterGridWidth;
            // Source names are plain strings copied as they are; a null source on this instance
            // becomes null on the target.
            if (filter == null || filter(this, nameof(ZoomFactorSource))) target.ZoomFactorSource = ZoomFactorSource;
            if (filter == null || filter(this, nameof(MarginSizeSource))) target.MarginSizeSource = MarginSizeSource;
            if (filter == null || filter(this, nameof(UniformMarginSizeSource))) target.UniformMarginSizeSource = UniformMarginSizeSource;
            if (filter == null || filter(this, nameof(PaddingSource))) target.PaddingSource = PaddingSource;
            if (filter == null || filter(this, nameof(PageMarginSource))) target.PageMarginSource = PageMarginSource;
            if (filter == null || filter(this, nameof(UniformPageMarginSource))) target.UniformPageMarginSource = UniformPageMarginSource;
            if (filter == null || filter(this, nameof(BackgroundColorSource))) target.BackgroundColorSource = BackgroundColorSource;
            if (filter == null || filter(this, nameof(ScaleToFitSource))) target.ScaleToFitSource = ScaleToFitSource;
            if (filter == null || filter(this, nameof(FixedLayoutSource))) target.FixedLayoutSource = FixedLayoutSource;
            if (filter == null || filter(this, nameof(InnerGridColorSource))) target.InnerGridColorSource = InnerGridColorSource;
            if (filter == null || filter(this, nameof(InnerGridWidthSource))) target.InnerGridWidthSource = InnerGridWidthSource;
            if (filter == null || filter(this, nameof(OuterGridColorSource))) target.OuterGridColorSource = OuterGridColorSource;
            if (filter == null || filter(this, nameof(OuterGridWidthSource))) target.OuterGridWidthSource = OuterGridWidthSource;
            // Each nested template is copied into the target's existing object. The type argument
            // picks the property set: TextTemplateProperties for Header and Footer,
            // ChartTextTemplateProperties for ChartText.
            if (filter == null || filter(this, nameof(Header))) ManuscriptUtilities.ApplyProperties2(typeof(TextTemplateProperties), Header, target.Header, recordFactory, filter);
            if (filter == null || filter(this, nameof(Footer))) ManuscriptUtilities.ApplyProperties2(typeof(TextTemplateProperties), Footer, target.Footer, recordFactory, filter);
            if (filter == null || filter(this, nameof(ChartText))) ManuscriptUtilities.ApplyProperties2(typeof(ChartTextTemplateProperties), ChartText, target.ChartText, recordFactory, filter);
        }

        /// <summary>
        /// Each call pairs a *Source key with the value key it feeds, and gives the type to convert
        /// to. For example, ZoomFactorSource feeds ZoomFactor as a double.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            RecordSetLoader.ApplyVariable<double>(__store, __variables, __converter, nameof(ZoomFactorSource), nameof(ZoomFactor));
            RecordSetLoader.ApplyVariable<Size>(__store, __variables, __converter, nameof(MarginSizeSource), nameof(MarginSize));
            RecordSetLoader.ApplyVariable<bool>(__store, __variables, __converter, nameof(UniformMarginSizeSource), nameof(UniformMarginSize));
            RecordSetLoader.ApplyVariable<double>(__store, __variables, __converter, nameof(PaddingSource), nameof(Padding));
            // PageMargin converts to Thickness, while Padding, a single number, converts to
            // double.
            RecordSetLoader.ApplyVariable<Thickness>(__store, __variables, __converter, nameof(PageMarginSource), nameof(PageMargin));
            RecordSetLoader.ApplyVariable<bool>(__store, __variables, __converter, nameof(UniformPageMarginSource), nameof(UniformPageMargin));
            // All three color properties convert to Color, and the two grid widths convert to
            // double.
            RecordSetLoader.ApplyVariable<Color>(__store, __variables, __converter, nameof(BackgroundColorSource), nameof(BackgroundColor));
            RecordSetLoader.ApplyVariable<bool>(__store, __variables, __converter, nameof(ScaleToFitSource), nameof(ScaleToFit));
            RecordSetLoader.ApplyVariable<bool>(__store, __variables, __converter, nameof(FixedLayoutSource), nameof(FixedLayout));
            RecordSetLoader.ApplyVariable<Color>(__store, __variables, __converter, nameof(InnerGridColorSource), nameof(InnerGridColor));
            RecordSetLoader.ApplyVariable<double>(__store, __variables, __converter, nameof(InnerGridWidthSource), nameof(InnerGridWidth));
            RecordSetLoader.ApplyVariable<Color>(__store, __variables, __converter, nameof(OuterGridColorSource), nameof(OuterGridColor));
            RecordSetLoader.ApplyVariable<double>(__store, __variables, __converter, nameof(OuterGridWidthSource), nameof(OuterGridWidth));
            // A nested template is handled only when the store has an entry for it. The
            // variable-applied nested store is then written back under the same key.
            if (__store.TryGetNestedProperty(nameof(Header), out var __Header))
            {
                __Header.ApplyVariables(typeof(TextTemplateProperties), __variables, __converter);
                __store.StoreProperty(nameof(Header), __Header.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty(nameof(Footer), out var __Footer))
            {
                __Footer.ApplyVariables(typeof(TextTemplateProperties), __variables, __converter);
                __store.StoreProperty(nameof(Footer), __Footer.ManuscriptPropertyStore);
            }
            // ChartText is applied with ChartTextTemplateProperties, not with the text template
            // type used for Header and Footer.
            if (__store.TryGetNestedProperty(nameof(ChartText), out var __ChartText))
            {
                __ChartText.ApplyVariables(typeof(ChartTextTemplateProperties), __variables, __converter);
                __store.StoreProperty(nameof(ChartText), __ChartText.ManuscriptPropertyStore);
            }
        }

        /// <summary>
        /// Forwards to the protected virtual method. The explicit interface member cannot be
        /// overridden, so a subclass overrides that method and can call base.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // ZoomFactor falls back to default(double), which is 0.
            ZoomFactor = RecordSetLoader.Load(this, __store, __converter, nameof(ZoomFactor), default(double));
            // MarginSize falls back to 5 by 5, and UniformMarginSize to true.
            MarginSize = RecordSetLoader.Load(this, __store, __converter, nameof(MarginSize), new Size(5, 5));
            UniformMarginSize = RecordSetLoader.Load(this, __store, __converter, nameof(UniformMarginSize), true);
            Padding = RecordSetLoader.Load(this, __store, __converter, nameof(Padding), 0.0);
            // PageMargin falls back to a uniform Thickness of 0. The three colors fall back to
            // Transparent, and the grid widths to 0.
            PageMargin = RecordSetLoader.Load(this, __store, __converter, nameof(PageMargin), new Thickness(0.0));
            UniformPageMargin = RecordSetLoader.Load(this, __store, __converter, nameof(UniformPageMargin), true);
            BackgroundColor = RecordSetLoader.Load(this, __store, __converter, nameof(BackgroundColor), Colors.Transparent);
            ScaleToFit = RecordSetLoader.Load(this, __store, __converter, nameof(ScaleToFit), false);
            FixedLayout = RecordSetLoader.Load(this, __store, __converter, nameof(FixedLayout), false);
            InnerGridColor = RecordSetLoader.Load(this, __store, __converter, nameof(InnerGridColor), Colors.Transparent);
            InnerGridWidth = RecordSetLoader.Load(this, __store, __converter, nameof(InnerGridWidth), 0.0);
            OuterGridColor = RecordSetLoader.Load(this, __store, __converter, nameof(OuterGridColor), Colors.Transparent);
            OuterGridWidth = RecordSetLoader.Load(this, __store, __converter, nameof(OuterGridWidth), 0.0);
            // Every *Source falls back to null when the store and IPropertyDefault supply nothing.
            ZoomFactorSource = RecordSetLoader.Load(this, __store, __converter, nameof(ZoomFactorSource), (string)null);
            MarginSizeSource = RecordSetLoader.Load(this, __store, __converter, nameof(MarginSizeSource), (string)null);
            UniformMarginSizeSource = RecordSetLoader.Load(this, __store, __converter, nameof(UniformMarginSizeSource), (string)null);
            PaddingSource = RecordSetLoader.Load(this, __store, __converter, nameof(PaddingSource), (string)null);
            PageMarginSource = RecordSetLoader.Load(this, __store, __converter, nameof(PageMarginSource), (string)null);
            UniformPageMarginSource = RecordSetLoader.Load(this, __store, __converter, nameof(UniformPageMarginSource), (string)null);
            BackgroundColorSource = RecordSetLoader.Load(this, __store, __converter, nameof(BackgroundColorSource), (string)null);
            ScaleToFitSource = RecordSetLoader.Load(this, __store, __converter, nameof(ScaleToFitSource), (string)null);
            FixedLayoutSource = RecordSetLoader.Load(this, __store, __converter, nameof(FixedLayoutSource), (string)null);
            InnerGridColorSource = RecordSetLoader.Load(this, __store, __converter, nameof(InnerGridColorSource), (string)null);
            InnerGridWidthSource = RecordSetLoader.Load(this, __store, __converter, nameof(InnerGridWidthSource), (string)null);
            OuterGridColorSource = RecordSetLoader.Load(this, __store, __converter, nameof(OuterGridColorSource), (string)null);
            OuterGridWidthSource = RecordSetLoader.Load(this, __store, __converter, nameof(OuterGridWidthSource), (string)null);
            // Each nested template loads from its stored search tree. A missing entry, or one that
            // is not a tree, is replaced by ImmutableSearchTree.Empty, so LoadRecord still runs on
            // an empty tree.
            new AnalysisChannelProperties(nameof(Header), __store.GetPropertyObject(nameof(Header)) as ImmutableSearchTree<string, object> ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(Header, __converter, __factory);
            new AnalysisChannelProperties(nameof(Footer), __store.GetPropertyObject(nameof(Footer)) as ImmutableSearchTree<string, object> ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(Footer, __converter, __factory);
            new AnalysisChannelProperties(nameof(ChartText), __store.GetPropertyObject(nameof(ChartText)) as ImmutableSearchTree<string, object> ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(ChartText, __converter, __factory);
        }
    }
}
