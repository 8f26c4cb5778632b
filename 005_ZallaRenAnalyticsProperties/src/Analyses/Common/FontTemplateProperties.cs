/*
 * Adds margin settings on top of FontPropertiesBase: a Thickness margin, a flag for whether all
 * four sides are equal, and two source strings that can bind each of them to a document variable.
 * The UniformMargin and Margin setters keep each other consistent. Turning the flag on collapses
 * the margin to its left value, and storing an uneven margin turns the flag off. Values arrive in
 * two stages. ApplyVariablesGenerated, registered in the static constructor, rewrites the store
 * from the variables named by the source strings, and LoadRecordFromStoreGenerated then reads the
 * store into the properties.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Runtime.CompilerServices;
using Unity;

namespace ZallaRen.AnalyticsProperties.Analyses.Common
{
    [ManuscriptGenerator()]
    [CLSCompliant(false)]
    public class FontTemplateProperties : FontPropertiesBase
    {
        private bool m_uniformMargin;
        private Thickness m_margin;
        /// <summary>
        /// A source string that starts with "Variable\" is used by ApplyVariablesGenerated as the
        /// key of a document variable.
        /// </summary>
        private string m_uniformMarginSource;
        private string m_marginSource;

        [InjectionConstructor()]
        public FontTemplateProperties()
            : this(FontWeights.Regular)
        {
        }

        /// <summary>
        /// Both typed constructors pass the base a number along with the weight: 14 here, and 12 in
        /// the overload that also takes a family.
        /// </summary>
        public FontTemplateProperties(FontWeight defaultFontWeight)
            : base(defaultFontWeight, 14)
        {
            // nothin'
        }

        public FontTemplateProperties(FontWeight defaultFontWeight, FontFamily defaultFontFamily)
            : base(defaultFontWeight, 12, defaultFontFamily)
        {
            // nothin'
        }

        [ManuscriptProperty("Uniform margin", Default = true)]
        public bool UniformMargin
        {
            get { return m_uniformMargin; }
            set
            {
                UpdateProperty<bool>(ref m_uniformMargin, value);
                if (value == true)
                {
                    // Collapses the margin to its left side, so (5,2,5,2) becomes (5,5,5,5). The
                    // result is even, so the Margin setter does not switch the flag back off.
                    // Setting false leaves the margin unchanged.
                    Margin = new Thickness(Margin.Left);
                }
            }
        }

        [ManuscriptProperty("Text margin", Default = "0")]
        public Thickness Margin
        {
            get { return m_margin; }
            set
            {
                UpdateProperty<Thickness>(ref m_margin, value);
                // Compares left with right, right with top, and top with bottom, so a margin like
                // (5,5,5,2) clears UniformMargin. Clearing the flag takes the false branch of its
                // setter, which never writes Margin, so the two setters do not recurse. An even
                // margin never turns the flag on.
                if (value.Left != value.Right ||
                    value.Right != value.Top ||
                    value.Top != value.Bottom)
                {
                    UniformMargin = false;
                }
            }
        }

        /// <summary>
        /// Registers the variable handler once, before the type is first used.
        /// </summary>
        static FontTemplateProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<FontTemplateProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Throws on a null target and applies the base properties first. The four properties here
        /// are copied only to a FontTemplateProperties target. With a filter, each property is
        /// copied only when filter(this, name) returns true for it.
        /// </summary>
        public override void ApplyTo(FontPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            base.ApplyTo(target, recordFactory, filter);
            FontTemplateProperties typedTarget = target as FontTemplateProperties;

            if (typedTarget == null)
            {
                return;
            }

            if (filter != null)
            {
                if (filter(this, "UniformMargin"))
                {
                    typedTarget.UniformMargin = UniformMargin;
                }
                if (filter(this, "Margin"))
                {
                    typedTarget.Margin = Margin;
                }
                if (filter(this, "UniformMarginSource"))
                {
                    typedTarget.UniformMarginSource = UniformMarginSource;
                }
                if (filter(this, "MarginSource"))
                {
                    typedTarget.MarginSource = MarginSource;
                }
            }
            else
            {
                // UniformMargin goes first. If it is true, the target's current margin may
                // collapse, and then Margin overwrites it with this margin. If this margin is
                // uneven, that write also clears the target's flag.
                typedTarget.UniformMargin = UniformMargin;
                typedTarget.Margin = Margin;
                typedTarget.UniformMarginSource = UniformMarginSource;
                typedTarget.MarginSource = MarginSource;
            }
        }

        /// <summary>
        /// Runs the base type's variable handling first, then resolves this class's two source
        /// strings. Only strings beginning with "Variable\" (ordinal, case-sensitive) count, and
        /// the whole string, prefix included, is the dictionary key. Resolved values are written
        /// into the store under the target name, UniformMargin or Margin, rather than onto the
        /// object. They take effect only when LoadRecordFromStoreGenerated reads the store.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(FontPropertiesBase), __store, __variables, __converter);
            string UniformMarginSource = __store.GetProperty<string>("UniformMarginSource", null);
            if (UniformMarginSource != null && UniformMarginSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable variable;
                if (!__variables.TryGetValue(UniformMarginSource, out variable))
                {
                    // An unknown variable clears the source in the store, which drops the link and
                    // leaves the stored UniformMargin as it was.
                    __store.StoreProperty("UniformMarginSource", null);
                }
                else
                {
                    // A null value leaves the stored UniformMargin untouched. A value of another
                    // type is converted to bool before it is stored.
                    var value = variable.ValueFromField(typeof(Boolean));
                    if (value != null)
                    {
                        if (!(value is bool))
                        {
                            value = __converter.ChangeType(typeof(Boolean), value);
                        }
                        __store.StoreProperty("UniformMargin", value);
                    }
                }
            }
            string MarginSource = __store.GetProperty<string>("MarginSource", null);
            if (MarginSource != null && MarginSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable variable;
                if (!__variables.TryGetValue(MarginSource, out variable))
                {
                    // Same handling for a missing variable: the link is cleared and the stored
                    // Margin is kept.
                    __store.StoreProperty("MarginSource", null);
                    return;
                }
                // Read as Thickness, and passed through the converter when the variable yields
                // another type.
                var value = variable.ValueFromField(typeof(Thickness));
                if (value != null)
                {
                    if (!(value is Thickness))
                    {
                        value = __converter.ChangeType(typeof(Thickness), value);
                    }
                    __store.StoreProperty("Margin", value);
                }
            }
        }
        
        /// <summary>
        /// Each property is read from the stored value, then from an IPropertyDefault default, then
        /// from a fixed fallback; the source strings skip the default step. UniformMargin is loaded
        /// before Margin. A true flag therefore first collapses the margin the object already held,
        /// and a stored uneven margin then clears the flag through the Margin setter, even when the
        /// store says true.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            var UniformMargin_value = (__store.GetPropertyObject("UniformMargin"));
            if (UniformMargin_value != null)
            {
                if (UniformMargin_value is bool)
                {
                    bool result = (bool)UniformMargin_value;
                    this.UniformMargin = result;
                }
                else
                {
                    this.UniformMargin = __converter.ChangeType<Boolean>(UniformMargin_value);
                }
            }
            else if (this is IPropertyDefault _this && _this.HasDefaultValue("UniformMargin"))
            {
                var defaultValue = _this.GetDefaultValue("UniformMargin");
                if (defaultValue is bool typedDefaultValue)
                {
                    this.UniformMargin = typedDefaultValue;
                }
                else if (defaultValue != null)
                {
                    this.UniformMargin = __converter.ChangeType<Boolean>(defaultValue);
                }
            }
            else
            {
                // Fallback matches Default = true in the attribute.
                this.UniformMargin = true;
            }
            var Margin_value = (__store.GetPropertyObject("Margin"));
            if (Margin_value != null)
            {
                if (Margin_value is Thickness)
                {
                    var result = (Thickness)Margin_value;
                    this.Margin = result;
                }
                else
                {
                    this.Margin = __converter.ChangeType<Thickness>(Margin_value);
                }
            }
            else if (this is IPropertyDefault _this && _this.HasDefaultValue("Margin"))
            {
                var defaultValue = _this.GetDefaultValue("Margin");
                if (defaultValue is Thickness typedDefaultValue)
                {
                    this.Margin = typedDefaultValue;
                }
                else if (defaultValue != null)
                {
                    this.Margin = __converter.ChangeType<Thickness>(defaultValue);
                }
            }
            else
            {
                // Fallback runs the same "0" string used as Default in the attribute through the
                // converter.
                this.Margin = __converter.ChangeType<Thickness>("0");
            }
            // With nothing stored, a source resets to null. ApplyVariablesGenerated then performs
            // no variable lookup for that property.
            var UniformMarginSource_value = (__store.GetPropertyObject("UniformMarginSource"));
            if (UniformMarginSource_value != null)
            {
                if (UniformMarginSource_value is string typedUniformMarginSource_value)
                {
                    this.UniformMarginSource = typedUniformMarginSource_value;
                }
                else
                {
                    this.UniformMarginSource = __converter.ChangeType<String>(UniformMarginSource_value);
                }
            }
            else
            {
                this.UniformMarginSource = default(string);
            }
            var MarginSource_value = (__store.GetPropertyObject("MarginSource"));
            if (MarginSource_value != null)
            {
                if (MarginSource_value is string typedMarginSource_value)
                {
                    this.MarginSource = typedMarginSource_value;
                }
                else
                {
                    this.MarginSource = __converter.ChangeType<String>(MarginSource_value);
                }
            }
            else
            {
                this.MarginSource = default(string);
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        /// <summary>
        /// Declares itself the variable source for UniformMargin, with writes going through
        /// SetProperty.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "UniformMargin" })]
        public string UniformMarginSource
        {
            get { return m_uniformMarginSource; }
            set { SetProperty<string>(ref m_uniformMarginSource, value); }
        }

        /// <summary>
        /// Declares itself the variable source for Margin, handled in the same way as
        /// UniformMarginSource.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Margin" })]
        public string MarginSource
        {
            get { return m_marginSource; }
            set { SetProperty<string>(ref m_marginSource, value); }
        }
    }
}
