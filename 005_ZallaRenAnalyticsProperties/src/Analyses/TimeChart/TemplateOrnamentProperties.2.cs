/*
 * Holds the look of a time-chart template ornament (a background gradient with a mirrored flat
 * background color, border color, width and rounding, margin, both alignments, arrow style and
 * arrow head size). For every one of these except BackgroundColor, a companion string can name a
 * document variable that supplies the value. ApplyTo copies all values from one instance to
 * another under an optional per-name filter. ApplyVariablesGenerated is registered once by the
 * static constructor and writes resolved variable values into a property store under the property
 * names that LoadRecordFromStoreGenerated later reads back with default fallbacks. Each of the
 * three runs the base font handling first, and both store paths tie BackgroundColor to the
 * gradient's start color.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using CommunityToolkit.Mvvm.Input;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    /// <summary>
    /// Every member of this class is listed again by string literal in ApplyTo,
    /// ApplyVariablesGenerated and LoadRecordFromStoreGenerated, and the compiler does not check
    /// those strings against the property names, so adding or renaming a property means changing
    /// all three methods as well as the attribute defaults and field initializers, which are kept
    /// equal by hand.
    /// </summary>
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public class TemplateOrnamentProperties : FontPropertiesBase, IOrnamentTemplate, ILabelTemplate, IFontTemplate
    {
        /// <summary>
        /// Background of the template ornament.
        /// </summary>
        [ManuscriptPropertyMirror("StartColor", "BackgroundColor", TransferBack = nameof(GradientColor.ApplyLegacy))]
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "#0C000000")]
        public GradientColor Background // (lowest alpha so that clickz are noticable on heat mpas)
        {
            get => m_background;
            set => UpdateProperty(ref m_background, value);
        }

        /// <summary>
        /// Starts as a gradient built from black at alpha 0x0C, which is 12 of 255 or just under 5
        /// percent opacity; this is the same ARGB value as the "#0C000000" string named in the
        /// attributes and converted by the load and variable paths when no value is given.
        /// </summary>
        private GradientColor m_background = new GradientColor(Color.FromArgb(0x0C, 0, 0, 0));
        
        /// <summary>
        /// Background color of the template ornament, declared as Color.
        /// </summary>
        /// <remarks>
        /// This property is mainly intended to be used by data browsers.
        /// In standard scenarios the property value is adopted from the corresponding Background property.
        /// </remarks>
        [ManuscriptProperty("Ornament background color", Default = "#0C000000", ReadOnly = true)]
        [JsonIgnore]
        public Color BackgroundColor
        {
            get => m_backgroundColor;
            // The setter stores only the flat color; pairing it with the gradient's start color
            // happens in ApplyVariablesGenerated and LoadRecordFromStoreGenerated, not here, so
            // setting it directly on an instance leaves Background as it was in this code.
            set => UpdateProperty(ref m_backgroundColor, value);
        }

        /// <summary>
        /// Holds the same ARGB value, black at alpha 12, as the Color passed to the Background
        /// initializer, so a new instance starts with both background fields built from one color.
        /// </summary>
        private Color m_backgroundColor = Color.FromArgb(0x0C, 0, 0, 0);
       
        /// <summary>
        /// Color of the border of the ornament.
        /// </summary>
        [ManuscriptProperty("Ornament border color", Default = "LightBlue")]
        public Color BorderColor
        {
            get => m_borderColor;
            set => UpdateProperty(ref m_borderColor, value);
        }

        /// <summary>
        /// Matches the "LightBlue" string that LoadRecordFromStoreGenerated converts when neither
        /// the store nor an IPropertyDefault default gives a border color.
        /// </summary>
        private Color m_borderColor = Colors.LightBlue;

        /// <summary>
        /// Width/thickness of the border of the ornament in WPF pixels.
        /// </summary>
        [ManuscriptProperty("Ornament border width", Default = 1.0)]
        public double BorderWidth
        {
            get => m_borderWidth;
            set => UpdateProperty(ref m_borderWidth, value);
        }

        /// <summary>
        /// Equal to the 1.0 fallback the load path assigns when no stored or default width exists;
        /// the value is used in WPF pixels per the summary above.
        /// </summary>
        private double m_borderWidth = 1.0;
        
        /// <summary>
        /// If true the corners of the border of the ornament are rounded.
        /// </summary>
        [ManuscriptProperty("Rounded corners on ornament border", Default = true)]
        public bool BorderRounding
        {
            get => m_borderRounding;
            set => UpdateProperty(ref m_borderRounding, value);
        }

        /// <summary>
        /// Equal to the true fallback used when loading finds no stored or default value for
        /// rounding.
        /// </summary>
        private bool m_borderRounding = true;
        
        /// <summary>
        /// Gap between data presentation (bars, graphs, axes or whatever) and the ornament (in WPF pixels).
        /// </summary>
        [ManuscriptProperty("Ornament margin", Default = 2.0)]
        public double Margin
        {
            get => m_margin;
            set => UpdateProperty(ref m_margin, value);
        }

        /// <summary>
        /// Equal to the 2.0 fallback used by the load path; ApplyTo copies it as a plain double
        /// with no range check in this class.
        /// </summary>
        private double m_margin = 2.0;
        
        /// <summary>
        /// Horizontal/line alignment of the ornament (left, center/middle or rigth).
        /// </summary>
        [ManuscriptProperty("Ornament horizontal alignment", Default = ContentAlignment.Center)]
        public ContentAlignment HorizontalAlignment
        {
            get => m_horizontalAlignment;
            set => UpdateProperty(ref m_horizontalAlignment, value);
        }

        /// <summary>
        /// Both alignments share the ContentAlignment type and start at Center, matching the
        /// attribute defaults and the load fallbacks.
        /// </summary>
        private ContentAlignment m_horizontalAlignment = ContentAlignment.Center;

        
        /// <summary>
        /// Vertical alignment the ornament (top, middle or bottom).
        /// </summary>
        [ManuscriptProperty("Ornament vertical alignment", Default = ContentAlignment.Center)]
        public ContentAlignment VerticalAlignment
        {
            get => m_verticalAlignment;
            set => UpdateProperty(ref m_verticalAlignment, value);
        }

        private ContentAlignment m_verticalAlignment = ContentAlignment.Center;

        /// <summary>
        /// Arrow style of the ornament.
        /// </summary>
        [ManuscriptProperty("Ornament arrow style", Default = ArrowStyle.None)]
        public ArrowStyle ArrowStyle
        {
            get => m_arrowStyle;
            set => UpdateProperty(ref m_arrowStyle, value);
        }

        /// <summary>
        /// Has no initializer, so a new instance holds the enum's default value, while
        /// LoadRecordFromStoreGenerated falls back explicitly to ArrowStyle.None when nothing is
        /// stored.
        /// </summary>
        private ArrowStyle m_arrowStyle;
        
        /// <summary>
        /// Size of the arrow heads.
        /// </summary>
        [ManuscriptProperty("Arrow head size", Default = 10)]
        public int ArrowHeadSize
        {
            get => m_arrowHeadSize;
            set => UpdateProperty(ref m_arrowHeadSize, value);
        }

        /// <summary>
        /// Set to 10 here, the same number as the attribute default and the load fallback.
        /// </summary>
        private int m_arrowHeadSize = 10;
        
        /// <summary>
        /// Variable to take value from.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new []{nameof(Background)})]
        public string? BackgroundSource
        {
            // Only names that begin with the exact, case-sensitive prefix Variable\ are resolved;
            // the resolved value is written to the Background and BackgroundColor entries of the
            // store, not to this string.
            get => m_backgroundSource;
            // The variable-name companions are set through SetProperty, while the styling
            // properties above go through UpdateProperty.
            set => SetProperty(ref m_backgroundSource, value);
        }
        private string? m_backgroundSource;

        /// <summary>
        /// Variable to take value from.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new []{nameof(BorderColor)})]
        public string? BorderColorSource
        {
            // A resolved variable for this name is read as a Color and stored under BorderColor.
            get => m_borderColorSource;
            set => SetProperty(ref m_borderColorSource, value);
        }
        private string? m_borderColorSource;

        /// <summary>
        /// Variable to take value from.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new []{nameof(BorderWidth)})]
        public string? BorderWidthSource
        {
            // A resolved variable for this name is read as a double and stored under BorderWidth.
            get => m_borderWidthSource;
            set => SetProperty(ref m_borderWidthSource, value);
        }
        private string? m_borderWidthSource;

        /// <summary>
        /// Variable to take value from.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new []{nameof(BorderRounding)})]
        public string? BorderRoundingSource
        {
            // A resolved variable for this name is read as a bool and stored under BorderRounding.
            get => m_borderRoundingSource;
            set => SetProperty(ref m_borderRoundingSource, value);
        }
        private string? m_borderRoundingSource;

        /// <summary>
        /// Variable to take value from.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new []{nameof(Margin)})]
        public string? MarginSource
        {
            // A resolved variable for this name is read as a double and stored under Margin.
            get => m_marginSource;
            set => SetProperty(ref m_marginSource, value);
        }
        private string? m_marginSource;

        /// <summary>
        /// Variable to take value from.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new []{nameof(HorizontalAlignment)})]
        public string? HorizontalAlignmentSource
        {
            // A resolved variable for this name is read as a ContentAlignment and stored under
            // HorizontalAlignment.
            get => m_horizontalAlignmentSource;
            set => SetProperty(ref m_horizontalAlignmentSource, value);
        }
        private string? m_horizontalAlignmentSource;

        /// <summary>
        /// Variable to take value from.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new []{nameof(VerticalAlignment)})]
        public string? VerticalAlignmentSource
        {
            // A resolved variable for this name is read as a ContentAlignment and stored under
            // VerticalAlignment.
            get => m_verticalAlignmentSource;
            set => SetProperty(ref m_verticalAlignmentSource, value);
        }
        private string? m_verticalAlignmentSource;

        /// <summary>
        /// Variable to take value from.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new []{nameof(ArrowStyle)})]
        public string? ArrowStyleSource
        {
            // A resolved variable for this name is read as an ArrowStyle and stored under
            // ArrowStyle.
            get => m_arrowStyleSource;
            set => SetProperty(ref m_arrowStyleSource, value);
        }
        private string? m_arrowStyleSource;

        /// <summary>
        /// Variable to take value from.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new []{nameof(ArrowHeadSize)})]
        public string? ArrowHeadSizeSource
        {
            // A resolved variable for this name is read as an int and stored under ArrowHeadSize.
            get => m_arrowHeadSizeSource;
            set => SetProperty(ref m_arrowHeadSizeSource, value);
        }
        private string? m_arrowHeadSizeSource;
        
        /// <inheritdoc cref="ManuscriptPropertiesBase"/>
        public TemplateOrnamentProperties()
            : base(default(FontWeight), 12.0, null)
        {
        }

        /// <inheritdoc cref="ManuscriptPropertiesBase"/>
        static TemplateOrnamentProperties()
        {
            // A static constructor runs once, before the type is first used, so the variable step
            // is registered per type rather than per instance; the private ApplyVariablesGenerated
            // method is referenced only through this registration in the code here.
            ManuscriptUtilities.RegisterApplyVariables<TemplateOrnamentProperties>(ApplyVariablesGenerated);
        }

        /// <inheritdoc cref="ManuscriptPropertiesBase"/>
        public override void ApplyTo(FontPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
        {
            // Checked before calling the base, so a null target fails here with
            // ArgumentNullException naming the parameter.
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            // Inherited font settings are copied first and are copied even when the target turns
            // out to be a different FontPropertiesBase subtype.
            base.ApplyTo(target, recordFactory, filter);
            // A target of another FontPropertiesBase type receives only the inherited settings and
            // the method returns here without touching any ornament values.
            if (!(target is TemplateOrnamentProperties typedTarget))
            {
                return;
            }

            // The filter is asked once per property with this source instance and the property
            // name, and a null filter copies everything; for example, a filter that returns true
            // only for "BorderColor" leaves every other ornament value on the target as it was,
            // including Background, which is then not rebuilt.
            if (filter == null || filter(this, "BackgroundColor"))
            {
                // The flat color is copied apart from the gradient, so a filter can pass one
                // without the other and leave the two out of step on the target.
                typedTarget.BackgroundColor = BackgroundColor;
            }
            if (filter == null || filter(this, "BorderColor"))
            {
                typedTarget.BorderColor = BorderColor;
            }
            if (filter == null || filter(this, "BorderWidth"))
            {
                typedTarget.BorderWidth = BorderWidth;
            }
            if (filter == null || filter(this, "BorderRounding"))
            {
                typedTarget.BorderRounding = BorderRounding;
            }
            if (filter == null || filter(this, "Margin"))
            {
                typedTarget.Margin = Margin;
            }
            if (filter == null || filter(this, "HorizontalAlignment"))
            {
                typedTarget.HorizontalAlignment = HorizontalAlignment;
            }
            if (filter == null || filter(this, "VerticalAlignment"))
            {
                typedTarget.VerticalAlignment = VerticalAlignment;
            }
            if (filter == null || filter(this, "ArrowStyle"))
            {
                typedTarget.ArrowStyle = ArrowStyle;
            }
            if (filter == null || filter(this, "ArrowHeadSize"))
            {
                typedTarget.ArrowHeadSize = ArrowHeadSize;
            }
            // The variable names are copied as plain strings; nothing here checks that they
            // resolve to a variable.
            if (filter == null || filter(this, "BackgroundSource"))
            {
                typedTarget.BackgroundSource = BackgroundSource;
            }
            if (filter == null || filter(this, "BorderColorSource"))
            {
                typedTarget.BorderColorSource = BorderColorSource;
            }
            if (filter == null || filter(this, "BorderWidthSource"))
            {
                typedTarget.BorderWidthSource = BorderWidthSource;
            }
            if (filter == null || filter(this, "BorderRoundingSource"))
            {
                typedTarget.BorderRoundingSource = BorderRoundingSource;
            }
            if (filter == null || filter(this, "MarginSource"))
            {
                typedTarget.MarginSource = MarginSource;
            }
            if (filter == null || filter(this, "HorizontalAlignmentSource"))
            {
                typedTarget.HorizontalAlignmentSource = HorizontalAlignmentSource;
            }
            if (filter == null || filter(this, "VerticalAlignmentSource"))
            {
                typedTarget.VerticalAlignmentSource = VerticalAlignmentSource;
            }
            if (filter == null || filter(this, "ArrowStyleSource"))
            {
                typedTarget.ArrowStyleSource = ArrowStyleSource;
            }
            if (filter == null || filter(this, "ArrowHeadSizeSource"))
            {
                typedTarget.ArrowHeadSizeSource = ArrowHeadSizeSource;
            }
            // Background is handled last and differently from the scalars above: instead of
            // assigning the source's reference, it fills the object the record factory returns and
            // assigns that.
            if (filter == null || filter(this, "Background"))
            {
                var nestedSource = Background;
                // A null source gradient is refused with ArgumentException rather than clearing
                // the target's Background; the check runs only when the filter admits Background.
                if (nestedSource == null)
                {
                    throw new ArgumentException("Nested property 'Background' in source must not be null.");
                }
                var nestedTarget = typedTarget.Background;
                // The factory receives the type, the property name and the source gradient; a null
                // result is replaced by a new GradientColor, while a non-null result of another
                // type fails the cast with InvalidCastException.
                var newNestedTarget = (GradientColor)recordFactory.Create(typeof(GradientColor), "Background", nestedSource) ?? new GradientColor();
                if (newNestedTarget == null)
                {
                    throw new InvalidOperationException("Could not create nested value for Background");
                }
                // The caller's filter is passed on to the nested copy rather than null.
                ManuscriptUtilities.ApplyProperties2(nestedSource, newNestedTarget, recordFactory, filter);
                // Assigned only after the new gradient has been filled, so the target's Background
                // property never refers to the object while it is still being filled.
                typedTarget.Background = newNestedTarget;
            }
        }

        /// <summary>
        /// Rewrites entries in the property store from document variables and never touches this
        /// object's fields: for each ornament property whose companion source string starts with
        /// Variable\, the name is looked up in __variables, the value is read as the property's
        /// type, converted if needed and stored under the property's name, which is the name
        /// LoadRecordFromStoreGenerated reads.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // The base type resolves its own variables on the same store before the ornament
            // blocks run.
            ManuscriptUtilities.ApplyVariables(typeof(FontPropertiesBase), __store, __variables, __converter);
            // The source string is read without a converter; a null value or any string without
            // the exact Variable\ prefix fails the test below and leaves Background and
            // BackgroundColor as stored.
            var __backgroundSource = __store.GetProperty<string?>("BackgroundSource", (IConverter?)null);
            if (__backgroundSource?.StartsWith("Variable\\", StringComparison.Ordinal) == true)
            {
                // A prefixed name that is not a key in the dictionary is cleared from the store
                // and the target entries keep their stored values; for example, "Variable\Fill"
                // with no "Variable\Fill" key ends with BackgroundSource null.
                if (!__variables.TryGetValue(__backgroundSource, out var __backgroundSourceVariable))
                {
                    __store.StoreProperty("BackgroundSource", null);
                }
                else
                {
                    // The variable is asked for its value as a GradientColor; a null result leaves
                    // the store unchanged for both background entries.
                    var __temporaryBackgroundValue = __backgroundSourceVariable.ValueFromField(typeof(GradientColor));
                    if (__temporaryBackgroundValue != null)
                    {
                        if (__temporaryBackgroundValue is not ZallaRen.AnalyticsProperties.Analyses.GradientColor)
                        {
                            // A value of another type goes through the converter first, because
                            // the cast below requires a GradientColor.
                            __temporaryBackgroundValue = __converter.ChangeType(typeof(GradientColor), __temporaryBackgroundValue);
                        }
                        // The gradient's start color is mirrored into BackgroundColor, the
                        // StartColor to BackgroundColor pair named in the mirror attribute on
                        // Background.
                        var __nestedValue = ((GradientColor)__temporaryBackgroundValue).StartColor;
                        if (__nestedValue != null)
                        {
                            // The default string is converted to the start color's runtime type
                            // when the two types differ and conversion succeeds; if the start
                            // color then equals it, null is stored instead, so loading uses the
                            // default path for BackgroundColor. For example, black at alpha 12
                            // stores null and opaque red is stored as it is; if conversion fails,
                            // the string never equals the color and the color is stored.
                            object __defaultValue = "#0C000000";
                            if (__defaultValue != null)
                            {
                                var __convertedDefault = __defaultValue;
                                if (__nestedValue.GetType() != __convertedDefault.GetType() && __converter.TryChangeType(__nestedValue.GetType(), __convertedDefault, out var __container))
                                {
                                    __convertedDefault = __container;
                                }
                                if (__nestedValue.Equals(__convertedDefault))
                                {
                                    __nestedValue = null;
                                }
                            }
                        }
                        // Written even when the value is null, replacing any BackgroundColor entry
                        // stored before.
                        __store.StoreProperty("BackgroundColor", __nestedValue);
                        // The whole gradient is recorded into the nested Background store through
                        // the converter, and that store's contents are then written back as the
                        // Background entry in the ImmutableSearchTree form that
                        // LoadRecordFromStoreGenerated expects for Background.
                        var __nestedStore = __store.GetOrCreateNestedProperty("Background");
                        __nestedStore.StoreRecord(__temporaryBackgroundValue, __converter, null);
                        __store.StoreProperty("Background", (ImmutableSearchTree<string, object>)__nestedStore.ManuscriptPropertyStore);
                    }
                }
            }
            // The remaining blocks follow one pattern for a flat value: resolve the prefixed name,
            // clear the source on a miss, read the variable as the target type, convert it if
            // needed and store it under the target name; unlike Background, nothing is compared
            // with a default, so a value equal to the default is stored as it is.
            var __borderColorSource = __store.GetProperty<string?>("BorderColorSource", (IConverter?)null);
            if (__borderColorSource?.StartsWith("Variable\\", StringComparison.Ordinal) == true)
            {
                if (!__variables.TryGetValue(__borderColorSource, out var __borderColorSourceVariable))
                {
                    __store.StoreProperty("BorderColorSource", null);
                }
                else
                {
                    // A value that is not already a Color, such as a string, is passed to the
                    // converter, and the converter's result is what the store receives.
                    var __tempValue = __borderColorSourceVariable.ValueFromField(typeof(Color));
                    if (__tempValue != null)
                    {
                        if (__tempValue is not System.Windows.Media.Color)
                        {
                            __tempValue = __converter.ChangeType(typeof(Color), __tempValue);
                        }
                        __store.StoreProperty("BorderColor", __tempValue);
                    }
                }
            }
            // Same pattern with double; an int variable value is not a double, so it goes through
            // the converter and the store receives the converter's result.
            var __borderWidthSource = __store.GetProperty<string?>("BorderWidthSource", (IConverter?)null);
            if (__borderWidthSource?.StartsWith("Variable\\", StringComparison.Ordinal) == true)
            {
                if (!__variables.TryGetValue(__borderWidthSource, out var __borderWidthSourceVariable))
                {
                    __store.StoreProperty("BorderWidthSource", null);
                }
                else
                {
                    var __tempValue = __borderWidthSourceVariable.ValueFromField(typeof(double));
                    if (__tempValue != null)
                    {
                        if (__tempValue is not double)
                        {
                            __tempValue = __converter.ChangeType(typeof(double), __tempValue);
                        }
                        __store.StoreProperty("BorderWidth", __tempValue);
                    }
                }
            }
            // Same pattern with bool; on a missing variable only BorderRoundingSource is cleared
            // and the stored BorderRounding stays.
            var __borderRoundingSource = __store.GetProperty<string?>("BorderRoundingSource", (IConverter?)null);
            if (__borderRoundingSource?.StartsWith("Variable\\", StringComparison.Ordinal) == true)
            {
                if (!__variables.TryGetValue(__borderRoundingSource, out var __borderRoundingSourceVariable))
                {
                    __store.StoreProperty("BorderRoundingSource", null);
                }
                else
                {
                    var __tempValue = __borderRoundingSourceVariable.ValueFromField(typeof(bool));
                    if (__tempValue != null)
                    {
                        if (__tempValue is not bool)
                        {
                            __tempValue = __converter.ChangeType(typeof(bool), __tempValue);
                        }
                        __store.StoreProperty("BorderRounding", __tempValue);
                    }
                }
            }
            // Same pattern with double for the margin.
            var __marginSource = __store.GetProperty<string?>("MarginSource", (IConverter?)null);
            if (__marginSource?.StartsWith("Variable\\", StringComparison.Ordinal) == true)
            {
                if (!__variables.TryGetValue(__marginSource, out var __marginSourceVariable))
                {
                    __store.StoreProperty("MarginSource", null);
                }
                else
                {
                    var __tempValue = __marginSourceVariable.ValueFromField(typeof(double));
                    if (__tempValue != null)
                    {
                        if (__tempValue is not double)
                        {
                            __tempValue = __converter.ChangeType(typeof(double), __tempValue);
                        }
                        __store.StoreProperty("Margin", __tempValue);
                    }
                }
            }
            // Same pattern with ContentAlignment for the horizontal alignment.
            var __horizontalAlignmentSource = __store.GetProperty<string?>("HorizontalAlignmentSource", (IConverter?)null);
            if (__horizontalAlignmentSource?.StartsWith("Variable\\", StringComparison.Ordinal) == true)
            {
                if (!__variables.TryGetValue(__horizontalAlignmentSource, out var __horizontalAlignmentSourceVariable))
                {
                    __store.StoreProperty("HorizontalAlignmentSource", null);
                }
                else
                {
                    var __tempValue = __horizontalAlignmentSourceVariable.ValueFromField(typeof(ContentAlignment));
                    if (__tempValue != null)
                    {
                        if (__tempValue is not ContentAlignment)
                        {
                            __tempValue = __converter.ChangeType(typeof(ContentAlignment), __tempValue);
                        }
                        __store.StoreProperty("HorizontalAlignment", __tempValue);
                    }
                }
            }
            // Same pattern with ContentAlignment for the vertical alignment.
            var __verticalAlignmentSource = __store.GetProperty<string?>("VerticalAlignmentSource", (IConverter?)null);
            if (__verticalAlignmentSource?.StartsWith("Variable\\", StringComparison.Ordinal) == true)
            {
                if (!__variables.TryGetValue(__verticalAlignmentSource, out var __verticalAlignmentSourceVariable))
                {
                    __store.StoreProperty("VerticalAlignmentSource", null);
                }
                else
                {
                    var __tempValue = __verticalAlignmentSourceVariable.ValueFromField(typeof(ContentAlignment));
                    if (__tempValue != null)
                    {
                        if (__tempValue is not ContentAlignment)
                        {
                            __tempValue = __converter.ChangeType(typeof(ContentAlignment), __tempValue);
                        }
                        __store.StoreProperty("VerticalAlignment", __tempValue);
                    }
                }
            }
            // Same pattern with ArrowStyle.
            var __arrowStyleSource = __store.GetProperty<string?>("ArrowStyleSource", (IConverter?)null);
            if (__arrowStyleSource?.StartsWith("Variable\\", StringComparison.Ordinal) == true)
            {
                if (!__variables.TryGetValue(__arrowStyleSource, out var __arrowStyleSourceVariable))
                {
                    __store.StoreProperty("ArrowStyleSource", null);
                }
                else
                {
                    var __tempValue = __arrowStyleSourceVariable.ValueFromField(typeof(ArrowStyle));
                    if (__tempValue != null)
                    {
                        if (__tempValue is not ArrowStyle)
                        {
                            __tempValue = __converter.ChangeType(typeof(ArrowStyle), __tempValue);
                        }
                        __store.StoreProperty("ArrowStyle", __tempValue);
                    }
                }
            }
            // Same pattern with int; a double such as 10.0 is not an int, so it goes through the
            // converter before it is stored.
            var __arrowHeadSizeSource = __store.GetProperty<string?>("ArrowHeadSizeSource", (IConverter?)null);
            if (__arrowHeadSizeSource?.StartsWith("Variable\\", StringComparison.Ordinal) == true)
            {
                if (!__variables.TryGetValue(__arrowHeadSizeSource, out var __arrowHeadSizeSourceVariable))
                {
                    __store.StoreProperty("ArrowHeadSizeSource", null);
                }
                else
                {
                    var __tempValue = __arrowHeadSizeSourceVariable.ValueFromField(typeof(int));
                    if (__tempValue != null)
                    {
                        if (__tempValue is not int)
                        {
                            __tempValue = __converter.ChangeType(typeof(int), __tempValue);
                        }
                        __store.StoreProperty("ArrowHeadSize", __tempValue);
                    }
                }
            }
        }

        /// <inheritdoc/>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Inherited font settings are loaded from the same store before any ornament value is
            // assigned.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            
            {
                // Each scalar is resolved in three steps: the stored value, taken directly if it
                // already has the right type and converted otherwise; then, only if nothing is
                // stored, a default from IPropertyDefault when this instance implements it and has
                // one for the name; and last a literal fallback equal to the field initializer.
                var __value = __store.GetPropertyObject("BackgroundColor");
                if (__value != null)
                {
                    if (__value is Color c1)
                    {
                        BackgroundColor = c1;
                    }
                    else
                    {
                        BackgroundColor = __converter.ChangeType<Color>(__value);
                    }
                }
                else if (this is IPropertyDefault _p1 && _p1.HasDefaultValue("BackgroundColor"))
                {
                    // Reached only when the store has no value; a default that is itself null
                    // matches neither branch below, so BackgroundColor keeps whatever it held
                    // before loading.
                    var __temp = _p1.GetDefaultValue("BackgroundColor");
                    if (__temp is Color cc1)
                    {
                        BackgroundColor = cc1;
                    }
                    else if (__temp != null)
                    {
                        BackgroundColor = __converter.ChangeType<Color>(__temp);
                    }
                }
                else
                {
                    // The last fallback converts the ARGB string for black at alpha 12 through the
                    // converter instead of building a Color directly.
                    BackgroundColor = __converter.ChangeType<Color>("#0C000000");
                }
            }
            {
                // Same three-step resolution as above; the final fallback converts the named color
                // "LightBlue" from a string.
                var __value = __store.GetPropertyObject("BorderColor");
                if (__value != null)
                {
                    if (__value is Color c1)
                    {
                        BorderColor = c1;
                    }
                    else
                    {
                        BorderColor = __converter.ChangeType<Color>(__value);
                    }
                }
                else if (this is IPropertyDefault _p1 && _p1.HasDefaultValue("BorderColor"))
                {
                    var __temp = _p1.GetDefaultValue("BorderColor");
                    if (__temp is Color cc1)
                    {
                        BorderColor = cc1;
                    }
                    else if (__temp != null)
                    {
                        BorderColor = __converter.ChangeType<Color>(__temp);
                    }
                }
                else
                {
                    BorderColor = __converter.ChangeType<Color>("LightBlue");
                }
            }
            {
                // Same resolution for a double; a stored int, for example, is not a double and
                // goes through the converter.
                var __value = __store.GetPropertyObject("BorderWidth");
                if (__value != null)
                {
                    if (__value is double c1)
                    {
                        BorderWidth = c1;
                    }
                    else
                    {
                        BorderWidth = __converter.ChangeType<double>(__value);
                    }
                }
                else if (this is IPropertyDefault _p1 && _p1.HasDefaultValue("BorderWidth"))
                {
                    var __temp = _p1.GetDefaultValue("BorderWidth");
                    if (__temp is double cc1)
                    {
                        BorderWidth = cc1;
                    }
                    else if (__temp != null)
                    {
                        BorderWidth = __converter.ChangeType<double>(__temp);
                    }
                }
                else
                {
                    // The fallback 1.0 equals the field initializer and the attribute default.
                    BorderWidth = 1.0;
                }
            }
            {
                // Same resolution for a bool, with true as the final fallback.
                var __value = __store.GetPropertyObject("BorderRounding");
                if (__value != null)
                {
                    if (__value is bool c1)
                    {
                        BorderRounding = c1;
                    }
                    else
                    {
                        BorderRounding = __converter.ChangeType<bool>(__value);
                    }
                }
                else if (this is IPropertyDefault _p1 && _p1.HasDefaultValue("BorderRounding"))
                {
                    var __temp = _p1.GetDefaultValue("BorderRounding");
                    if (__temp is bool cc1)
                    {
                        BorderRounding = cc1;
                    }
                    else if (__temp != null)
                    {
                        BorderRounding = __converter.ChangeType<bool>(__temp);
                    }
                }
                else
                {
                    BorderRounding = true;
                }
            }
            {
                // Same resolution for a double, with 2.0 as the final fallback.
                var __value = __store.GetPropertyObject("Margin");
                if (__value != null)
                {
                    if (__value is double c1)
                    {
                        Margin = c1;
                    }
                    else
                    {
                        Margin = __converter.ChangeType<double>(__value);
                    }
                }
                else if (this is IPropertyDefault _p1 && _p1.HasDefaultValue("Margin"))
                {
                    var __temp = _p1.GetDefaultValue("Margin");
                    if (__temp is double cc1)
                    {
                        Margin = cc1;
                    }
                    else if (__temp != null)
                    {
                        Margin = __converter.ChangeType<double>(__temp);
                    }
                }
                else
                {
                    Margin = 2.0;
                }
            }
            {
                // Same resolution for ContentAlignment, falling back to Center.
                var __value = __store.GetPropertyObject("HorizontalAlignment");
                if (__value != null)
                {
                    if (__value is ContentAlignment c1)
                    {
                        HorizontalAlignment = c1;
                    }
                    else
                    {
                        HorizontalAlignment = __converter.ChangeType<ContentAlignment>(__value);
                    }
                }
                else if (this is IPropertyDefault _p1 && _p1.HasDefaultValue("HorizontalAlignment"))
                {
                    var __temp = _p1.GetDefaultValue("HorizontalAlignment");
                    if (__temp is ContentAlignment cc1)
                    {
                        HorizontalAlignment = cc1;
                    }
                    else if (__temp != null)
                    {
                        HorizontalAlignment = __converter.ChangeType<ContentAlignment>(__temp);
                    }
                }
                else
                {
                    HorizontalAlignment = ContentAlignment.Center;
                }
            }
            {
                // Same resolution for the vertical alignment, also falling back to Center.
                var __value = __store.GetPropertyObject("VerticalAlignment");
                if (__value != null)
                {
                    if (__value is ContentAlignment c1)
                    {
                        VerticalAlignment = c1;
                    }
                    else
                    {
                        VerticalAlignment = __converter.ChangeType<ContentAlignment>(__value);
                    }
                }
                else if (this is IPropertyDefault _p1 && _p1.HasDefaultValue("VerticalAlignment"))
                {
                    var __temp = _p1.GetDefaultValue("VerticalAlignment");
                    if (__temp is ContentAlignment cc1)
                    {
                        VerticalAlignment = cc1;
                    }
                    else if (__temp != null)
                    {
                        VerticalAlignment = __converter.ChangeType<ContentAlignment>(__temp);
                    }
                }
                else
                {
                    VerticalAlignment = ContentAlignment.Center;
                }
            }
            {
                // Same resolution for ArrowStyle.
                var __value = __store.GetPropertyObject("ArrowStyle");
                if (__value != null)
                {
                    if (__value is ArrowStyle c1)
                    {
                        ArrowStyle = c1;
                    }
                    else
                    {
                        ArrowStyle = __converter.ChangeType<ArrowStyle>(__value);
                    }
                }
                else if (this is IPropertyDefault _p1 && _p1.HasDefaultValue("ArrowStyle"))
                {
                    var __temp = _p1.GetDefaultValue("ArrowStyle");
                    if (__temp is ArrowStyle cc1)
                    {
                        ArrowStyle = cc1;
                    }
                    else if (__temp != null)
                    {
                        ArrowStyle = __converter.ChangeType<ArrowStyle>(__temp);
                    }
                }
                else
                {
                    // The fallback is the named ArrowStyle.None, while a new instance's field
                    // starts at the enum's default value.
                    ArrowStyle = ArrowStyle.None;
                }
            }
            {
                // Same resolution for an int, with 10 as the final fallback.
                var __value = __store.GetPropertyObject("ArrowHeadSize");
                if (__value != null)
                {
                    if (__value is int c1)
                    {
                        ArrowHeadSize = c1;
                    }
                    else
                    {
                        ArrowHeadSize = __converter.ChangeType<int>(__value);
                    }
                }
                else if (this is IPropertyDefault _p1 && _p1.HasDefaultValue("ArrowHeadSize"))
                {
                    var __temp = _p1.GetDefaultValue("ArrowHeadSize");
                    if (__temp is int cc1)
                    {
                        ArrowHeadSize = cc1;
                    }
                    else if (__temp != null)
                    {
                        ArrowHeadSize = __converter.ChangeType<int>(__temp);
                    }
                }
                else
                {
                    ArrowHeadSize = 10;
                }
            }
            {
                // Background is stored as a nested ImmutableSearchTree; an entry of any other type
                // becomes null through the as cast and is handled like a missing one.
                var __value = __store.GetPropertyObject("Background") as ImmutableSearchTree<string, object>;
                GradientColor? __newValue = null;
                if (__value == null)
                {
                    // With no stored tree, an IPropertyDefault default is used directly if it is
                    // already a GradientColor and converted otherwise; a null default leaves
                    // __newValue null, and only when no such default exists is the "#0C000000"
                    // string converted.
                    if (this is IPropertyDefault _p2 && _p2.HasDefaultValue("Background"))
                    {
                        var _temp_obj_ = _p2.GetDefaultValue("Background");
                        if (_temp_obj_ is ZallaRen.AnalyticsProperties.Analyses.GradientColor customValue)
                        {
                            __newValue = customValue;
                        }                        
                        else if (_temp_obj_ != null)
                        {
                            __newValue = __converter.ChangeType<GradientColor>(_temp_obj_);
                        }
                    }
                    else
                    {
                        __newValue = __converter.ChangeType<GradientColor>("#0C000000");
                    }
                }
                else
                {
                    // A stored tree is wrapped as channel properties named Background, the factory
                    // creates the instance, and only a non-null instance is filled from the tree;
                    // a null from the factory leaves __newValue null and Background unchanged at
                    // the end.
                    var __nestedChannelProperties = new AnalysisChannelProperties("Background", __value);
                    // A non-null factory result of another type fails this cast with
                    // InvalidCastException.
                    __newValue = (GradientColor)__factory.Create(typeof(GradientColor), "Background", __nestedChannelProperties);
                    if (__newValue != null)
                    {
                        __nestedChannelProperties.LoadRecord(__newValue, __converter, __factory);
                    }
                }
                if (__newValue != null)
                {
                    // With a gradient in hand, the flat color is read from the store again, not
                    // from the BackgroundColor property set above; when it is missing, the
                    // IPropertyDefault default or the "#0C000000" string takes its place, which is
                    // how a null written by ApplyVariablesGenerated for a default start color ends
                    // up here.
                    var __nestedValue = __store.GetPropertyObject("BackgroundColor");
                    if (__nestedValue == null)
                    {
                        if (this is IPropertyDefault _p2 && _p2.HasDefaultValue("BackgroundColor"))
                        {
                            __nestedValue = _p2.GetDefaultValue("BackgroundColor");
                        }
                        else
                        {
                            __nestedValue = "#0C000000";
                        }
                    }
                    // A null default for BackgroundColor skips ApplyLegacy, so the gradient is
                    // kept as loaded.
                    if (__nestedValue != null)
                    {
                        Color __convertedValueLegacy;
                        if (__nestedValue is Color c2)
                        {
                            __convertedValueLegacy = c2;
                        }
                        else
                        {
                            __convertedValueLegacy = __converter.ChangeType<Color>(__nestedValue);
                        }
                        // The converted color and the gradient go to GradientColor.ApplyLegacy,
                        // and its result replaces __newValue, so whatever it returns is what
                        // Background receives.
                        __newValue = ZallaRen.AnalyticsProperties.Analyses.GradientColor.ApplyLegacy(__convertedValueLegacy, __newValue);
                    }
                }
                // Assigned only when non-null, so a null factory result or a null default leaves
                // the current Background in place.
                if (__newValue != null)
                {
                    this.Background = __newValue;
                }
            }                
            {
                // Source names have no default step: a missing entry sets the name to null and
                // clears any value the instance held, while a value that is not a string is
                // converted to one.
                var __value = __store.GetPropertyObject("BorderColorSource");
                if (__value != null)
                {
                    if (__value is string c3)
                    {
                        BorderColorSource = c3;
                    }
                    else
                    {
                        BorderColorSource = __converter.ChangeType<string?>(__value);
                    }
                }
                else
                {
                    BorderColorSource = null;
                }
            }                
            {
                // Same handling for the border width source.
                var __value = __store.GetPropertyObject("BorderWidthSource");
                if (__value != null)
                {
                    if (__value is string c3)
                    {
                        BorderWidthSource = c3;
                    }
                    else
                    {
                        BorderWidthSource = __converter.ChangeType<string?>(__value);
                    }
                }
                else
                {
                    BorderWidthSource = null;
                }
            }                
            {
                // Same handling for the border rounding source.
                var __value = __store.GetPropertyObject("BorderRoundingSource");
                if (__value != null)
                {
                    if (__value is string c3)
                    {
                        BorderRoundingSource = c3;
                    }
                    else
                    {
                        BorderRoundingSource = __converter.ChangeType<string?>(__value);
                    }
                }
                else
                {
                    BorderRoundingSource = null;
                }
            }                
            {
                // Same handling for the margin source.
                var __value = __store.GetPropertyObject("MarginSource");
                if (__value != null)
                {
                    if (__value is string c3)
                    {
                        MarginSource = c3;
                    }
                    else
                    {
                        MarginSource = __converter.ChangeType<string?>(__value);
                    }
                }
                else
                {
                    MarginSource = null;
                }
            }                
            {
                // Same handling for the horizontal alignment source.
                var __value = __store.GetPropertyObject("HorizontalAlignmentSource");
                if (__value != null)
                {
                    if (__value is string c3)
                    {
                        HorizontalAlignmentSource = c3;
                    }
                    else
                    {
                        HorizontalAlignmentSource = __converter.ChangeType<string?>(__value);
                    }
                }
                else
                {
                    HorizontalAlignmentSource = null;
                }
            }                
            {
                // Same handling for the vertical alignment source.
                var __value = __store.GetPropertyObject("VerticalAlignmentSource");
                if (__value != null)
                {
                    if (__value is string c3)
                    {
                        VerticalAlignmentSource = c3;
                    }
                    else
                    {
                        VerticalAlignmentSource = __converter.ChangeType<string?>(__value);
                    }
                }
                else
                {
                    VerticalAlignmentSource = null;
                }
            }                
            {
                // Same handling for the arrow style source.
                var __value = __store.GetPropertyObject("ArrowStyleSource");
                if (__value != null)
                {
                    if (__value is string c3)
                    {
                        ArrowStyleSource = c3;
                    }
                    else
                    {
                        ArrowStyleSource = __converter.ChangeType<string?>(__value);
                    }
                }
                else
                {
                    ArrowStyleSource = null;
                }
            }                
            {
                // Same handling for the arrow head size source.
                var __value = __store.GetPropertyObject("ArrowHeadSizeSource");
                if (__value != null)
                {
                    if (__value is string c3)
                    {
                        ArrowHeadSizeSource = c3;
                    }
                    else
                    {
                        ArrowHeadSizeSource = __converter.ChangeType<string?>(__value);
                    }
                }
                else
                {
                    ArrowHeadSizeSource = null;
                }
            }                
            {
                // Loaded last of all members, after Background and the other sources; only after
                // this is DoneSettingPropertiesFromSet called, and only when this instance
                // implements IManuscriptPropertiesState, so it runs once every ornament value has
                // been assigned.
                var __value = __store.GetPropertyObject("BackgroundSource");
                if (__value != null)
                {
                    if (__value is string c3)
                    {
                        BackgroundSource = c3;
                    }
                    else
                    {
                        BackgroundSource = __converter.ChangeType<string?>(__value);
                    }
                }
                else
                {
                    BackgroundSource = null;
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
