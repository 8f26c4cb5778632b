/*
 * Holds the display settings of a time chart axis value label (text, text mode, state, background
 * gradient, border, margin, alignment and fit) and moves them between live objects, a keyed
 * property store and document variables. Most values have a paired string *Source property that
 * names a document variable. ApplyVariablesGenerated, which the static constructor registers,
 * writes each named variable's value into the store under the paired value key.
 * LoadRecordFromStoreGenerated then reads every key back into the properties, falling back to
 * defaults when a key is absent. ApplyTo copies the same settings onto another instance under an
 * optional per-name filter, and Background and BackgroundColor are kept in step throughout.
 */
#pragma warning disable
using System;
using System.Collections.Generic;

using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Media;

using ZallaRen.AnalyticsProperties;

using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using SysIoPath = System.IO.Path;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    /// <summary>
    /// Represents basic time chart axis value label properties.
    /// </summary>
    [ManuscriptGenerator]
/* BEGIN generated members */
[CLSCompliant(false)]
public class AxisValueLabelPropertiesBase : StyleFontPropertiesBase
{
    /// <summary>
    /// Field initializers give a new instance the same values that LoadRecordFromStoreGenerated
    /// falls back to when neither the store nor an IPropertyDefault supplies one, so a fresh object
    /// and a loaded empty store agree.
    /// </summary>
    private TextAlignment  m_alignment = System.Windows.TextAlignment.Left;

    private ChartTitleMode  m_textMode = ChartTitleMode.Automatic;

    /// <summary>
    /// Runtime-only result; unlike the other values, it is never read from the store or from a
    /// variable, and ApplyTo is the only code here that sets it on another instance.
    /// </summary>
    private String  m_textResult = null;

    /// <summary>
    /// Not serialized to JSON and not loaded from the store; ApplyTo hands the same reference to
    /// the target, so source and target share one context object.
    /// </summary>
    private IExpressionContextData  m_expressionContext = null;

    private AxisValueLabelState  m_state = AxisValueLabelState.Default;

    /// <summary>
    /// Each *Source field holds a store key for a document variable, such as one beginning with
    /// "Variable\"; null means the paired value is set directly and no variable drives it.
    /// </summary>
    private String  m_stateSource = null;

    /// <summary>
    /// The gradient's default matches m_backgroundColor below (alpha 255, RGB 245,245,245, i.e.
    /// "#FFF5F5F5"), which is also the fallback string used when loading and the value compared
    /// against when applying variables.
    /// </summary>
    private GradientColor  m_background = new GradientColor(Color.FromArgb((Byte)255,(Byte)245,(Byte)245,(Byte)245));

    /// <summary>
    /// Flat color kept alongside Background; it is read-only in the property editor and skipped by
    /// JSON, and loading merges it into the gradient through GradientColor.ApplyLegacy.
    /// </summary>
    private Color  m_backgroundColor = Color.FromArgb((Byte)255,(Byte)245,(Byte)245,(Byte)245);

    private String  m_backgroundSource = null;

    private String  m_alignmentSource = null;

    private Color  m_borderColor = Colors.LightBlue;

    private String  m_borderColorSource = null;

    private Double  m_borderWidth = 1;

    private String  m_borderWidthSource = null;

    private Boolean  m_borderRounding = true;

    private String  m_borderRoundingSource = null;

    private Double  m_margin = 2;

    private String  m_marginSource = null;

    private String  m_text = String.Empty;

    private String  m_textSource = null;

    private String  m_textModeSource = null;

    /// <summary>
    /// Stretch is the value ConvertHorizontalAlignment(false) returns, so the default reads as
    /// AlignHorizontally == false.
    /// </summary>
    private HorizontalAlignment  m_horizontalAlignment = System.Windows.HorizontalAlignment.Stretch;

    private String  m_horizontalAlignmentSource = null;

    /// <summary>
    /// Stretch is likewise what ConvertVerticalAlignment(false) returns, so the default reads as
    /// AlignVertically == false.
    /// </summary>
    private VerticalAlignment  m_verticalAlignment = System.Windows.VerticalAlignment.Stretch;

    private String  m_verticalAlignmentSource = null;

    /// <summary>
    /// computed text to display on the label in runtime rather than our presented Text property, which could be a format or expression, etc.
    /// </summary>
    [PresentationProperty()]
    public String  TextResult {
        get {
            return this.m_textResult;
        }
        set
        {
            // Every value property here is written through UpdateProperty, while every *Source
            // string is written through SetProperty.
            this.UpdateProperty(ref m_textResult, value);
        }
    }

    /// <summary>
    /// The context used for evaluating expressions in Text as well as providing expression resolution for the formatting provider
    /// </summary>
    [PresentationProperty()]
    [JsonIgnore()]
    public IExpressionContextData  ExpressionContext {
        get {
            return this.m_expressionContext;
        }
        set
        {
            // Setting the context only stores it; nothing in this class re-evaluates Text or
            // refreshes TextResult when it changes.
            this.UpdateProperty(ref m_expressionContext, value);
        }
    }

    /// <summary>
    /// Axis value label state.
    /// </summary>
    [ManuscriptProperty("Axis value label state", Default=AxisValueLabelState.Default)]
    public AxisValueLabelState  State {
        get {
            return this.m_state;
        }
        set
        {
            this.UpdateProperty(ref m_state, value);
        }
    }

    /// <summary>
    /// Source to automatically update the axis label state based on the current value of a variable.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new String[]{"State"})]
    public String  StateSource {
        get {
            return this.m_stateSource;
        }
        set
        {
            // Changing a source does not itself change State; the value only follows the variable
            // when ApplyVariablesGenerated runs over the store and the store is loaded again.
            this.SetProperty(ref m_stateSource, value);
        }
    }

    /// <summary>
    /// Axis value label background color.
    /// </summary>
    [ManuscriptNestedProperty(TreatAsValueType=true, Default="#FFF5F5F5", IsStyle=true)]
    [ManuscriptPropertyMirror("StartColor", "BackgroundColor", TransferBack="ApplyLegacy")]
    public GradientColor  Background {
        get {
            return this.m_background;
        }
        set
        {
            // Assigning a new gradient does not touch BackgroundColor; the two only meet during
            // variable application and loading.
            this.UpdateProperty(ref m_background, value);
        }
    }

    /// <summary>
    /// Axis value label background color.
    /// </summary>
    [ManuscriptProperty("Axis label background color", Default="#FFF5F5F5", ReadOnly=true)]
    [JsonIgnore()]
    public Color  BackgroundColor {
        get {
            return this.m_backgroundColor;
        }
        set
        {
            this.UpdateProperty(ref m_backgroundColor, value);
        }
    }

    /// <summary>
    /// Source to automatically update the axis label background color based on the current value of a variable.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new String[]{"Background"})]
    public String  BackgroundSource {
        get {
            return this.m_backgroundSource;
        }
        set
        {
            this.SetProperty(ref m_backgroundSource, value);
        }
    }

    /// <summary>
    /// Axis value label text alignment.
    /// </summary>
    [ManuscriptProperty("Axis label text alignment", Default=System.Windows.TextAlignment.Left, IsStyle=true)]
    public TextAlignment  Alignment {
        get {
            return this.m_alignment;
        }
        set
        {
            this.UpdateProperty(ref m_alignment, value);
        }
    }

    /// <summary>
    /// Source to automatically update the axis label text alignment based on the current value of a variable.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new String[]{"Alignment"})]
    public String  AlignmentSource {
        get {
            return this.m_alignmentSource;
        }
        set
        {
            this.SetProperty(ref m_alignmentSource, value);
        }
    }

    /// <summary>
    /// Axis value label border color.
    /// </summary>
    [ManuscriptProperty("Axis label border color", Default="LightBlue", IsStyle=true)]
    public Color  BorderColor {
        get {
            return this.m_borderColor;
        }
        set
        {
            this.UpdateProperty(ref m_borderColor, value);
        }
    }

    /// <summary>
    /// Source to automatically update the axis label border color based on the current value of a variable.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new String[]{"BorderColor"})]
    public String  BorderColorSource {
        get {
            return this.m_borderColorSource;
        }
        set
        {
            this.SetProperty(ref m_borderColorSource, value);
        }
    }

    /// <summary>
    /// Axis value label border width.
    /// </summary>
    [ManuscriptProperty("Axis label border width", Default=1d, IsStyle=true)]
    public Double  BorderWidth {
        get {
            return this.m_borderWidth;
        }
        set
        {
            this.UpdateProperty(ref m_borderWidth, value);
        }
    }

    /// <summary>
    /// Source to automatically update the axis label border width based on the current value of a variable.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new String[]{"BorderWidth"})]
    public String  BorderWidthSource {
        get {
            return this.m_borderWidthSource;
        }
        set
        {
            this.SetProperty(ref m_borderWidthSource, value);
        }
    }

    /// <summary>
    /// If true, the axis label border rounds corners.
    /// </summary>
    [ManuscriptProperty("Rounded corners on axis label border", Default=true, IsStyle=true)]
    public Boolean  BorderRounding {
        get {
            return this.m_borderRounding;
        }
        set
        {
            this.UpdateProperty(ref m_borderRounding, value);
        }
    }

    /// <summary>
    /// Source to automatically update the rounded corners on axis label border based on the current value of a variable.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new String[]{"BorderRounding"})]
    public String  BorderRoundingSource {
        get {
            return this.m_borderRoundingSource;
        }
        set
        {
            this.SetProperty(ref m_borderRoundingSource, value);
        }
    }

    /// <summary>
    /// Axis value label margin.
    /// </summary>
    [ManuscriptProperty("Axis label margin", Default=2d, IsStyle=true)]
    public Double  Margin {
        get {
            return this.m_margin;
        }
        set
        {
            this.UpdateProperty(ref m_margin, value);
        }
    }

    /// <summary>
    /// Source to automatically update the axis label margin based on the current value of a variable.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new String[]{"Margin"})]
    public String  MarginSource {
        get {
            return this.m_marginSource;
        }
        set
        {
            this.SetProperty(ref m_marginSource, value);
        }
    }

    /// <summary>
    /// Axis value label text.
    /// </summary>
    [ManuscriptProperty("Axis label text", Default="")]
    public String  Text {
        get {
            return this.m_text;
        }
        set
        {
            this.UpdateProperty(ref m_text, value);
        }
    }

    /// <summary>
    /// Source to automatically update the axis label text based on the current value of a variable.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new String[]{"Text"})]
    public String  TextSource {
        get {
            return this.m_textSource;
        }
        set
        {
            this.SetProperty(ref m_textSource, value);
        }
    }

    /// <summary>
    /// Axis value label text mode.
    /// </summary>
    [ManuscriptProperty("Axis label text mode", Default=ChartTitleMode.Automatic)]
    public ChartTitleMode  TextMode {
        get {
            return this.m_textMode;
        }
        set
        {
            this.UpdateProperty(ref m_textMode, value);
        }
    }

    /// <summary>
    /// Source to automatically update the axis label text mode based on the current value of a variable.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new String[]{"TextMode"})]
    public String  TextModeSource {
        get {
            return this.m_textModeSource;
        }
        set
        {
            this.SetProperty(ref m_textModeSource, value);
        }
    }

    /// <summary>
    /// Determines how an axis value label is horizontally fitted within its allocation.
    /// </summary>
    [ManuscriptProperty("Axis value label horizontal fit", Default=System.Windows.HorizontalAlignment.Stretch, IsStyle=true)]
    [ManuscriptVariable(ValueConverter="ConvertHorizontalAlignment")]
    public HorizontalAlignment  HorizontalAlignment {
        get {
            return this.m_horizontalAlignment;
        }
        set
        {
            this.UpdateProperty(ref m_horizontalAlignment, value);
        }
    }

    /// <summary>
    /// Source to automatically update the axis value label horizontal fit based on the current value of a variable.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new String[]{"HorizontalAlignment"})]
    public String  HorizontalAlignmentSource {
        get {
            return this.m_horizontalAlignmentSource;
        }
        set
        {
            this.SetProperty(ref m_horizontalAlignmentSource, value);
        }
    }

    /// <summary>
    /// Determines how an axis value label is vertically fitted within its allocation.
    /// </summary>
    [ManuscriptProperty("Axis value label vertical fit", Default=System.Windows.VerticalAlignment.Stretch)]
    [ManuscriptVariable(ValueConverter="ConvertVerticalAlignment")]
    public VerticalAlignment  VerticalAlignment {
        get {
            return this.m_verticalAlignment;
        }
        set
        {
            this.UpdateProperty(ref m_verticalAlignment, value);
        }
    }

    /// <summary>
    /// Source to automatically update the axis value label vertical fit based on the current value of a variable.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new String[]{"VerticalAlignment"})]
    public String  VerticalAlignmentSource {
        get {
            return this.m_verticalAlignmentSource;
        }
        set
        {
            this.SetProperty(ref m_verticalAlignmentSource, value);
        }
    }

    /// <summary>
    /// Runs once, before the first instance is created or a static member is used, so the variable
    /// handler is in place for this type before any instance can be processed.
    /// </summary>
    static AxisValueLabelPropertiesBase() {
			ManuscriptUtilities.RegisterApplyVariables<AxisValueLabelPropertiesBase>(ApplyVariablesGenerated);
    }

    /// <summary>
    /// Applies the properties from this source properties object to the target.
    /// </summary>
    public override void  ApplyTo(StyleFontPropertiesBase target, IRecordFactory recordFactory, Func<Object,String,Boolean> filter = null)
    {
        // Copies every property of this instance onto target, base-class values first; filter,
        // when given, is called with this source and a property name and must return true for that
        // property to be copied.
        if (target is null)
            throw new ArgumentNullException(nameof(target));
        
        // The base copy runs first and receives the same filter, so font and style values
        // inherited from StyleFontPropertiesBase follow the same selection.
        base.ApplyTo(target, recordFactory, filter);
        
        // A target that is only a StyleFontPropertiesBase receives the base values and nothing
        // more.
        if (!  ((Object)target is AxisValueLabelPropertiesBase t ) )
            return;
        
        // Plain values are copied before their source strings, and Background is handled last
        // because it needs a new nested object rather than an assignment.
        if ((  filter is  null  ||  filter(this,"TextResult") ) )
            t.TextResult = this.TextResult;
        if ((  filter is  null  ||  filter(this,"ExpressionContext") ) )
            t.ExpressionContext = this.ExpressionContext;
        if ((  filter is  null  ||  filter(this,"State") ) )
            t.State = this.State;
        // BackgroundColor is copied independently of Background, so a filter that passes one and
        // rejects the other can leave the target's flat color and gradient disagreeing.
        if ((  filter is  null  ||  filter(this,"BackgroundColor") ) )
            t.BackgroundColor = this.BackgroundColor;
        if ((  filter is  null  ||  filter(this,"Alignment") ) )
            t.Alignment = this.Alignment;
        if ((  filter is  null  ||  filter(this,"BorderColor") ) )
            t.BorderColor = this.BorderColor;
        if ((  filter is  null  ||  filter(this,"BorderWidth") ) )
            t.BorderWidth = this.BorderWidth;
        if ((  filter is  null  ||  filter(this,"BorderRounding") ) )
            t.BorderRounding = this.BorderRounding;
        if ((  filter is  null  ||  filter(this,"Margin") ) )
            t.Margin = this.Margin;
        if ((  filter is  null  ||  filter(this,"Text") ) )
            t.Text = this.Text;
        if ((  filter is  null  ||  filter(this,"TextMode") ) )
            t.TextMode = this.TextMode;
        if ((  filter is  null  ||  filter(this,"HorizontalAlignment") ) )
            t.HorizontalAlignment = this.HorizontalAlignment;
        if ((  filter is  null  ||  filter(this,"VerticalAlignment") ) )
            t.VerticalAlignment = this.VerticalAlignment;
        // Source keys are copied as plain strings; the target's values are not re-resolved from
        // the variables they name.
        if ((  filter is  null  ||  filter(this,"StateSource") ) )
            t.StateSource = this.StateSource;
        if ((  filter is  null  ||  filter(this,"BackgroundSource") ) )
            t.BackgroundSource = this.BackgroundSource;
        if ((  filter is  null  ||  filter(this,"AlignmentSource") ) )
            t.AlignmentSource = this.AlignmentSource;
        if ((  filter is  null  ||  filter(this,"BorderColorSource") ) )
            t.BorderColorSource = this.BorderColorSource;
        if ((  filter is  null  ||  filter(this,"BorderWidthSource") ) )
            t.BorderWidthSource = this.BorderWidthSource;
        if ((  filter is  null  ||  filter(this,"BorderRoundingSource") ) )
            t.BorderRoundingSource = this.BorderRoundingSource;
        if ((  filter is  null  ||  filter(this,"MarginSource") ) )
            t.MarginSource = this.MarginSource;
        if ((  filter is  null  ||  filter(this,"TextSource") ) )
            t.TextSource = this.TextSource;
        if ((  filter is  null  ||  filter(this,"TextModeSource") ) )
            t.TextModeSource = this.TextModeSource;
        if ((  filter is  null  ||  filter(this,"HorizontalAlignmentSource") ) )
            t.HorizontalAlignmentSource = this.HorizontalAlignmentSource;
        if ((  filter is  null  ||  filter(this,"VerticalAlignmentSource") ) )
            t.VerticalAlignmentSource = this.VerticalAlignmentSource;
        // The gradient is not shared: a fresh GradientColor is built for the target and filled
        // property by property, so later edits to one instance's gradient do not reach the other.
        if ((  filter is  null  ||  filter(this,"Background") ) )
        {
            var localSourcePropertyValue = this.Background;
            // A null source gradient is rejected even though a filter may have passed every other
            // property, so callers must keep Background non-null on any instance they copy from.
            if (localSourcePropertyValue is null) {
                throw new ArgumentException("Nested property 'Background' in source must not be null.");
            }

            // Read but not used; the target's existing gradient is replaced rather than updated in
            // place.
            var localTargetProperty = t.Background;
            // The record factory may supply a GradientColor for the name "Background" built from
            // the source value; when it returns null, a default-constructed GradientColor is used
            // instead.
            var localTargetPropertyValue = (ZallaRen.AnalyticsProperties.Analyses.GradientColor)recordFactory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), "Background",localSourcePropertyValue) ?? new ZallaRen.AnalyticsProperties.Analyses.GradientColor();
            if (localTargetPropertyValue is null) {
                throw new InvalidOperationException("Could not create nested value for Background");
            }

            // Nested properties are copied with the same factory and filter, so the filter is also
            // asked about the gradient's own property names.
            ManuscriptUtilities.ApplyProperties2<ZallaRen.AnalyticsProperties.Analyses.GradientColor>(localSourcePropertyValue,localTargetPropertyValue, recordFactory, filter);
            t.Background = localTargetPropertyValue;
        }
    }

    /// <summary>
    /// Resolves each *Source key in the store against the document variables and writes the
    /// variable's value into the store under the paired value key. For each pair: a source that is
    /// null or does not start with "Variable\" (ordinal, case-sensitive) is left alone; a source
    /// missing from __variables is cleared to null while the stored value stays as it was; a found
    /// variable whose field value is null changes nothing; otherwise the value is converted to the
    /// property type when needed and stored.
    /// </summary>
    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<String,DocumentVariable> __variables, IConverter __converter) {
			// Base-class variables are applied to the same store first, so the base keys are
			// resolved before this type's keys.
			ManuscriptUtilities.ApplyVariables(typeof(StyleFontPropertiesBase), __store, __variables, __converter);
        // The full source string, prefix included, is the dictionary key; for example
        // "Variable\Status" is looked up as exactly "Variable\Status".
        var __localSource = __store.GetProperty<String>("StateSource", null);
        if (__localSource != null && __localSource.StartsWith(@"Variable\", StringComparison.Ordinal)) {
            DocumentVariable __localVariable;
            if (!(__variables.TryGetValue(__localSource, out __localVariable))) {
                // Clearing the stale key means the next load sets StateSource to null, while the
                // last stored State value is kept.
                __store.StoreProperty("StateSource", null);
            }
            else {
                // ValueFromField is asked for the target type with a null second argument; the
                // result may still be another type, which the check below handles.
                var __localValue = __localVariable.ValueFromField(typeof(AxisValueLabelState), null);
                if (__localValue != null) {
                    if (!(__localValue is AxisValueLabelState))
                        {
                            // Only values that are not already the enum are passed to the
                            // converter, so a boxed AxisValueLabelState is stored as is.
                            __localValue = __converter.ChangeType(typeof(AxisValueLabelState),__localValue);
                        }

                    __store.StoreProperty("State", __localValue);
                }
            }
        }

        __localSource = __store.GetProperty<String>("BackgroundSource", null);
        if (__localSource != null && __localSource.StartsWith(@"Variable\", StringComparison.Ordinal)) {
            DocumentVariable __localVariable;
            if (!(__variables.TryGetValue(__localSource, out __localVariable))) {
                __store.StoreProperty("BackgroundSource", null);
            }
            else {
                // A background variable is read as a whole GradientColor, and both BackgroundColor
                // and the nested Background store are written from it.
                var __localValue = __localVariable.ValueFromField(typeof(GradientColor), null);
                if (__localValue != null) {
                    if (!(__localValue is GradientColor))
                        {
                            __localValue = __converter.ChangeType(typeof(GradientColor),__localValue);
                        }

                    // The gradient's StartColor becomes the candidate for the flat BackgroundColor
                    // key.
                    Object __localColor = ((GradientColor)__localValue).StartColor;
                    if (__localColor != null) {
                        // The default color string is converted to StartColor's runtime type so
                        // the two can be compared by Equals; if TryChangeType fails, the string
                        // stays a string and never equals the color.
                        Object __localDefaultValue = "#FFF5F5F5";
                        if (__localDefaultValue != null) {
                            if (!(__localColor.GetType() == __localDefaultValue.GetType()))
                            {
                                if(__converter.TryChangeType(__localColor.GetType(),__localDefaultValue, out var __localConvertedValue))
                                {
                                    __localDefaultValue = __localConvertedValue;
                                }
                            }
            
                            // A start color equal to the default is stored as null. For example, a
                            // start of #FFF5F5F5 stores null and loading later falls back to
                            // "#FFF5F5F5", while #FF0000FF is stored as that color.
                            if(__localDefaultValue.Equals(__localColor))
                            {
                                __localColor = null;
                            }
                        }
                    }

                    // Stored even when null, which removes any earlier flat color so loading uses
                    // the default or the IPropertyDefault value.
                    __store.StoreProperty("BackgroundColor", __localColor);
                    // The gradient is written into a nested store, and that nested store's
                    // property store replaces the "Background" key, which is the shape
                    // LoadRecordFromStoreGenerated later reads as an ImmutableSearchTree.
                    var __localNestedStore = __store.GetOrCreateNestedProperty("Background");
                    __localNestedStore.StoreRecord(__localValue, __converter, null);
                    __store.StoreProperty("Background", __localNestedStore.ManuscriptPropertyStore);
                }
            }
        }

        __localSource = __store.GetProperty<String>("AlignmentSource", null);
        if (__localSource != null && __localSource.StartsWith(@"Variable\", StringComparison.Ordinal)) {
            DocumentVariable __localVariable;
            if (!(__variables.TryGetValue(__localSource, out __localVariable))) {
                __store.StoreProperty("AlignmentSource", null);
            }
            else {
                var __localValue = __localVariable.ValueFromField(typeof(TextAlignment), null);
                if (__localValue != null) {
                    if (!(__localValue is TextAlignment))
                        {
                            __localValue = __converter.ChangeType(typeof(TextAlignment),__localValue);
                        }

                    // Stored without any range or enum-membership check beyond the converter's own
                    // handling.
                    __store.StoreProperty("Alignment", __localValue);
                }
            }
        }

        __localSource = __store.GetProperty<String>("BorderColorSource", null);
        if (__localSource != null && __localSource.StartsWith(@"Variable\", StringComparison.Ordinal)) {
            DocumentVariable __localVariable;
            if (!(__variables.TryGetValue(__localSource, out __localVariable))) {
                __store.StoreProperty("BorderColorSource", null);
            }
            else {
                var __localValue = __localVariable.ValueFromField(typeof(Color), null);
                if (__localValue != null) {
                    if (!(__localValue is Color))
                        {
                            __localValue = __converter.ChangeType(typeof(Color),__localValue);
                        }

                    __store.StoreProperty("BorderColor", __localValue);
                }
            }
        }

        __localSource = __store.GetProperty<String>("BorderWidthSource", null);
        if (__localSource != null && __localSource.StartsWith(@"Variable\", StringComparison.Ordinal)) {
            DocumentVariable __localVariable;
            if (!(__variables.TryGetValue(__localSource, out __localVariable))) {
                __store.StoreProperty("BorderWidthSource", null);
            }
            else {
                var __localValue = __localVariable.ValueFromField(typeof(Double), null);
                if (__localValue != null) {
                    if (!(__localValue is Double))
                        {
                            __localValue = __converter.ChangeType(typeof(Double),__localValue);
                        }

                    // Width is stored as given; zero or negative values pass through unchanged.
                    __store.StoreProperty("BorderWidth", __localValue);
                }
            }
        }

        __localSource = __store.GetProperty<String>("BorderRoundingSource", null);
        if (__localSource != null && __localSource.StartsWith(@"Variable\", StringComparison.Ordinal)) {
            DocumentVariable __localVariable;
            if (!(__variables.TryGetValue(__localSource, out __localVariable))) {
                __store.StoreProperty("BorderRoundingSource", null);
            }
            else {
                var __localValue = __localVariable.ValueFromField(typeof(Boolean), null);
                if (__localValue != null) {
                    if (!(__localValue is Boolean))
                        {
                            __localValue = __converter.ChangeType(typeof(Boolean),__localValue);
                        }

                    __store.StoreProperty("BorderRounding", __localValue);
                }
            }
        }

        __localSource = __store.GetProperty<String>("MarginSource", null);
        if (__localSource != null && __localSource.StartsWith(@"Variable\", StringComparison.Ordinal)) {
            DocumentVariable __localVariable;
            if (!(__variables.TryGetValue(__localSource, out __localVariable))) {
                __store.StoreProperty("MarginSource", null);
            }
            else {
                var __localValue = __localVariable.ValueFromField(typeof(Double), null);
                if (__localValue != null) {
                    if (!(__localValue is Double))
                        {
                            __localValue = __converter.ChangeType(typeof(Double),__localValue);
                        }

                    __store.StoreProperty("Margin", __localValue);
                }
            }
        }

        __localSource = __store.GetProperty<String>("TextSource", null);
        if (__localSource != null && __localSource.StartsWith(@"Variable\", StringComparison.Ordinal)) {
            DocumentVariable __localVariable;
            if (!(__variables.TryGetValue(__localSource, out __localVariable))) {
                __store.StoreProperty("TextSource", null);
            }
            else {
                var __localValue = __localVariable.ValueFromField(typeof(String), null);
                if (__localValue != null) {
                    if (!(__localValue is String))
                        {
                            __localValue = __converter.ChangeType(typeof(String),__localValue);
                        }

                    // The variable's text replaces Text in the store; TextResult is not computed
                    // here.
                    __store.StoreProperty("Text", __localValue);
                }
            }
        }

        __localSource = __store.GetProperty<String>("TextModeSource", null);
        if (__localSource != null && __localSource.StartsWith(@"Variable\", StringComparison.Ordinal)) {
            DocumentVariable __localVariable;
            if (!(__variables.TryGetValue(__localSource, out __localVariable))) {
                __store.StoreProperty("TextModeSource", null);
            }
            else {
                var __localValue = __localVariable.ValueFromField(typeof(ChartTitleMode), null);
                if (__localValue != null) {
                    if (!(__localValue is ChartTitleMode))
                        {
                            __localValue = __converter.ChangeType(typeof(ChartTitleMode),__localValue);
                        }

                    __store.StoreProperty("TextMode", __localValue);
                }
            }
        }

        __localSource = __store.GetProperty<String>("HorizontalAlignmentSource", null);
        if (__localSource != null && __localSource.StartsWith(@"Variable\", StringComparison.Ordinal)) {
            DocumentVariable __localVariable;
            if (!(__variables.TryGetValue(__localSource, out __localVariable))) {
                __store.StoreProperty("HorizontalAlignmentSource", null);
            }
            else {
                var __localValue = __localVariable.ValueFromField(typeof(HorizontalAlignment), null);
                if (__localValue != null) {
                    // The variable is treated as a legacy Boolean: true maps to Left and false to
                    // Stretch, so the unboxing cast requires the field value to be a boxed
                    // Boolean. The mapped value is already a HorizontalAlignment, so the
                    // ChangeType step below is skipped for it.
                    __localValue = ConvertHorizontalAlignment((Boolean)__localValue);
                }
                if (__localValue != null) {
                    if (!(__localValue is HorizontalAlignment))
                        {
                            __localValue = __converter.ChangeType(typeof(HorizontalAlignment),__localValue);
                        }

                    __store.StoreProperty("HorizontalAlignment", __localValue);
                }
            }
        }

        __localSource = __store.GetProperty<String>("VerticalAlignmentSource", null);
        if (__localSource != null && __localSource.StartsWith(@"Variable\", StringComparison.Ordinal)) {
            DocumentVariable __localVariable;
            if (!(__variables.TryGetValue(__localSource, out __localVariable))) {
                __store.StoreProperty("VerticalAlignmentSource", null);
                // This is the last pair, so returning here skips nothing; any pair added after it
                // would be skipped whenever this variable is missing.
                return;
            }
            var __localValue = __localVariable.ValueFromField(typeof(VerticalAlignment), null);
            if (__localValue != null) {
                // Same legacy mapping as the horizontal case: true becomes Top and false becomes
                // Stretch, and the value must again be a boxed Boolean.
                __localValue = ConvertVerticalAlignment((Boolean)__localValue);
            }
            if (__localValue != null) {
                if (!(__localValue is VerticalAlignment))
                    {
                        __localValue = __converter.ChangeType(typeof(VerticalAlignment),__localValue);
                    }

                __store.StoreProperty("VerticalAlignment", __localValue);
            }
        }
    }
    /// <summary>
    /// Loads every property of this type from the store after the base class has loaded its own.
    /// For each value the order is: the stored value (used directly when already the right type,
    /// otherwise converted); then, when the key is absent and this instance implements
    /// IPropertyDefault with a default for that name, that default; otherwise the same value the
    /// field initializer uses. Background is rebuilt from its nested store and merged with the flat
    /// color, and the source keys are copied last.
    /// </summary>
    protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
			// The base class loads first, so its font and style properties are set before this
			// type's values and before the final DoneSettingPropertiesFromSet notification.
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
			{
            var localValue = __store.GetPropertyObject(@"State");
            if (localValue != null) {
                if (localValue is AxisValueLabelState)
                {
                    var localValueTyped = (AxisValueLabelState)localValue;
                    this.State = localValueTyped;
                }
                else
                {
                    this.State = __converter.ChangeType<AxisValueLabelState>(localValue);
                }
            }
            else if (this is IPropertyDefault pDefault && pDefault.HasDefaultValue("State")) {
                // When IPropertyDefault reports a default but returns null, no branch below
                // assigns, and State keeps whatever value it already had.
                var localDefaultValue = pDefault.GetDefaultValue("State");
                if (localDefaultValue is AxisValueLabelState) {
                      var localDefaultValueTyped = (AxisValueLabelState)localDefaultValue;
                      this.State = localDefaultValueTyped;
                }
                else if (localDefaultValue != null) {
                    this.State = __converter.ChangeType<AxisValueLabelState>(localDefaultValue);
                }
            }
            else {
                // Matches the m_state initializer, so an empty store with no IPropertyDefault
                // yields the same state as a new instance.
                this.State = AxisValueLabelState.Default;
            }
        }
        {
            var localValue = __store.GetPropertyObject(@"BackgroundColor");
            if (localValue != null) {
                if (localValue is Color)
                {
                    var localValueTyped = (Color)localValue;
                    this.BackgroundColor = localValueTyped;
                }
                else
                {
                    this.BackgroundColor = __converter.ChangeType<Color>(localValue);
                }
            }
            else if (this is IPropertyDefault pDefault && pDefault.HasDefaultValue("BackgroundColor")) {
                var localDefaultValue = pDefault.GetDefaultValue("BackgroundColor");
                if (localDefaultValue is Color) {
                      var localDefaultValueTyped = (Color)localDefaultValue;
                      this.BackgroundColor = localDefaultValueTyped;
                }
                else if (localDefaultValue != null) {
                    this.BackgroundColor = __converter.ChangeType<Color>(localDefaultValue);
                }
            }
            else {
                // The hard-coded fallback is a color string passed through the converter rather
                // than a Color literal, so it depends on the converter understanding "#FFF5F5F5".
                this.BackgroundColor = __converter.ChangeType<Color>((Object)"#FFF5F5F5");
            }
        }
        {
            var localValue = __store.GetPropertyObject(@"Alignment");
            if (localValue != null) {
                if (localValue is TextAlignment)
                {
                    var localValueTyped = (TextAlignment)localValue;
                    this.Alignment = localValueTyped;
                }
                else
                {
                    this.Alignment = __converter.ChangeType<TextAlignment>(localValue);
                }
            }
            else if (this is IPropertyDefault pDefault && pDefault.HasDefaultValue("Alignment")) {
                var localDefaultValue = pDefault.GetDefaultValue("Alignment");
                if (localDefaultValue is TextAlignment) {
                      var localDefaultValueTyped = (TextAlignment)localDefaultValue;
                      this.Alignment = localDefaultValueTyped;
                }
                else if (localDefaultValue != null) {
                    this.Alignment = __converter.ChangeType<TextAlignment>(localDefaultValue);
                }
            }
            else {
                this.Alignment = System.Windows.TextAlignment.Left;
            }
        }
        {
            var localValue = __store.GetPropertyObject(@"BorderColor");
            if (localValue != null) {
                if (localValue is Color)
                {
                    var localValueTyped = (Color)localValue;
                    this.BorderColor = localValueTyped;
                }
                else
                {
                    this.BorderColor = __converter.ChangeType<Color>(localValue);
                }
            }
            else if (this is IPropertyDefault pDefault && pDefault.HasDefaultValue("BorderColor")) {
                var localDefaultValue = pDefault.GetDefaultValue("BorderColor");
                if (localDefaultValue is Color) {
                      var localDefaultValueTyped = (Color)localDefaultValue;
                      this.BorderColor = localDefaultValueTyped;
                }
                else if (localDefaultValue != null) {
                    this.BorderColor = __converter.ChangeType<Color>(localDefaultValue);
                }
            }
            else {
                // Named-color fallback resolved by the converter; the field initializer uses
                // Colors.LightBlue directly.
                this.BorderColor = __converter.ChangeType<Color>((Object)"LightBlue");
            }
        }
        {
            var localValue = __store.GetPropertyObject(@"BorderWidth");
            if (localValue != null) {
                if (localValue is Double)
                {
                    var localValueTyped = (Double)localValue;
                    this.BorderWidth = localValueTyped;
                }
                else
                {
                    this.BorderWidth = __converter.ChangeType<Double>(localValue);
                }
            }
            else if (this is IPropertyDefault pDefault && pDefault.HasDefaultValue("BorderWidth")) {
                var localDefaultValue = pDefault.GetDefaultValue("BorderWidth");
                if (localDefaultValue is Double) {
                      var localDefaultValueTyped = (Double)localDefaultValue;
                      this.BorderWidth = localDefaultValueTyped;
                }
                else if (localDefaultValue != null) {
                    this.BorderWidth = __converter.ChangeType<Double>(localDefaultValue);
                }
            }
            else {
            			// Same value as the m_borderWidth initializer.
            			this.BorderWidth = 1;
            }
        }
        {
            var localValue = __store.GetPropertyObject(@"BorderRounding");
            if (localValue != null) {
                if (localValue is Boolean)
                {
                    var localValueTyped = (Boolean)localValue;
                    this.BorderRounding = localValueTyped;
                }
                else
                {
                    this.BorderRounding = __converter.ChangeType<Boolean>(localValue);
                }
            }
            else if (this is IPropertyDefault pDefault && pDefault.HasDefaultValue("BorderRounding")) {
                var localDefaultValue = pDefault.GetDefaultValue("BorderRounding");
                if (localDefaultValue is Boolean) {
                      var localDefaultValueTyped = (Boolean)localDefaultValue;
                      this.BorderRounding = localDefaultValueTyped;
                }
                else if (localDefaultValue != null) {
                    this.BorderRounding = __converter.ChangeType<Boolean>(localDefaultValue);
                }
            }
            else {
            			this.BorderRounding = true;
            }
        }
        {
            var localValue = __store.GetPropertyObject(@"Margin");
            if (localValue != null) {
                if (localValue is Double)
                {
                    var localValueTyped = (Double)localValue;
                    this.Margin = localValueTyped;
                }
                else
                {
                    this.Margin = __converter.ChangeType<Double>(localValue);
                }
            }
            else if (this is IPropertyDefault pDefault && pDefault.HasDefaultValue("Margin")) {
                var localDefaultValue = pDefault.GetDefaultValue("Margin");
                if (localDefaultValue is Double) {
                      var localDefaultValueTyped = (Double)localDefaultValue;
                      this.Margin = localDefaultValueTyped;
                }
                else if (localDefaultValue != null) {
                    this.Margin = __converter.ChangeType<Double>(localDefaultValue);
                }
            }
            else {
            			this.Margin = 2;
            }
        }
        {
            var localValue = __store.GetPropertyObject(@"Text");
            if (localValue != null) {
                // Text differs from the value-type blocks because a string can be null: a stored
                // non-string is converted, and a null default (below) sets Text to null instead of
                // leaving it unchanged.
                var localValueTyped = localValue as String;
                if(localValueTyped != null) {
                   this.Text =  localValueTyped;
                } 
                else {
                    this.Text = __converter.ChangeType<String>(localValue);
                }
            }
            else if (this is IPropertyDefault pDefault && pDefault.HasDefaultValue("Text")) {
                var localDefaultValue = pDefault.GetDefaultValue("Text");
                var localDefaultValueTyped = localDefaultValue as String;
                if(localDefaultValueTyped != null) {
                   this.Text = localDefaultValueTyped;
                } 
                else if (localDefaultValue != null) {
                    this.Text = __converter.ChangeType<String>(localDefaultValue);
                }
                else {
                    // Unlike the value-type properties, a null default is written through, so Text
                    // can end up null even though its field starts as an empty string.
                    this.Text = null;
                }
            }
            else {
            			// Without a stored value or IPropertyDefault, Text becomes an empty
            			// string, matching its field initializer.
            			this.Text = "";
            }
        }
        {
            var localValue = __store.GetPropertyObject(@"TextMode");
            if (localValue != null) {
                if (localValue is ChartTitleMode)
                {
                    var localValueTyped = (ChartTitleMode)localValue;
                    this.TextMode = localValueTyped;
                }
                else
                {
                    this.TextMode = __converter.ChangeType<ChartTitleMode>(localValue);
                }
            }
            else if (this is IPropertyDefault pDefault && pDefault.HasDefaultValue("TextMode")) {
                var localDefaultValue = pDefault.GetDefaultValue("TextMode");
                if (localDefaultValue is ChartTitleMode) {
                      var localDefaultValueTyped = (ChartTitleMode)localDefaultValue;
                      this.TextMode = localDefaultValueTyped;
                }
                else if (localDefaultValue != null) {
                    this.TextMode = __converter.ChangeType<ChartTitleMode>(localDefaultValue);
                }
            }
            else {
                this.TextMode = ChartTitleMode.Automatic;
            }
        }
        {
            var localValue = __store.GetPropertyObject(@"HorizontalAlignment");
            if (localValue != null) {
                if (localValue is HorizontalAlignment)
                {
                    var localValueTyped = (HorizontalAlignment)localValue;
                    this.HorizontalAlignment = localValueTyped;
                }
                else
                {
                    this.HorizontalAlignment = __converter.ChangeType<HorizontalAlignment>(localValue);
                }
            }
            else if (this is IPropertyDefault pDefault && pDefault.HasDefaultValue("HorizontalAlignment")) {
                var localDefaultValue = pDefault.GetDefaultValue("HorizontalAlignment");
                if (localDefaultValue is HorizontalAlignment) {
                      var localDefaultValueTyped = (HorizontalAlignment)localDefaultValue;
                      this.HorizontalAlignment = localDefaultValueTyped;
                }
                else if (localDefaultValue != null) {
                    this.HorizontalAlignment = __converter.ChangeType<HorizontalAlignment>(localDefaultValue);
                }
            }
            else {
                this.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            }
        }
        {
            var localValue = __store.GetPropertyObject(@"VerticalAlignment");
            if (localValue != null) {
                if (localValue is VerticalAlignment)
                {
                    var localValueTyped = (VerticalAlignment)localValue;
                    this.VerticalAlignment = localValueTyped;
                }
                else
                {
                    this.VerticalAlignment = __converter.ChangeType<VerticalAlignment>(localValue);
                }
            }
            else if (this is IPropertyDefault pDefault && pDefault.HasDefaultValue("VerticalAlignment")) {
                var localDefaultValue = pDefault.GetDefaultValue("VerticalAlignment");
                if (localDefaultValue is VerticalAlignment) {
                      var localDefaultValueTyped = (VerticalAlignment)localDefaultValue;
                      this.VerticalAlignment = localDefaultValueTyped;
                }
                else if (localDefaultValue != null) {
                    this.VerticalAlignment = __converter.ChangeType<VerticalAlignment>(localDefaultValue);
                }
            }
            else {
                this.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            }
        }
        {
            // The nested background is expected as an ImmutableSearchTree; any other object under
            // this key is read as null by the as-cast and handled the same as a missing key.
            var localStore = __store.GetPropertyObject("Background") as ImmutableSearchTree<String, Object>;
            GradientColor localTarget = null;
            if (localStore is null) {
                // Missing nested store: the gradient comes from IPropertyDefault when one is
                // declared; a null default leaves localTarget null, so Background keeps its
                // current value.
                if (this is IPropertyDefault pDefault && pDefault.HasDefaultValue("Background")) {
                    var localDefaultValue = pDefault.GetDefaultValue("Background");
                    if (localDefaultValue is GradientColor) {
                          var localDefaultValueTyped = (GradientColor)localDefaultValue;
                          localTarget = localDefaultValueTyped;
                    }
                    else if (localDefaultValue != null) {
                        localTarget = __converter.ChangeType<GradientColor>(localDefaultValue);
                    }
                }
                else {
                    // Without any default, the color string is converted to a GradientColor,
                    // matching the field initializer's single color.
                    localTarget = __converter.ChangeType<GradientColor>((Object)"#FFF5F5F5");
                }
            }
            else {
            // The nested store is wrapped as a properties object named "Background" so the factory
            // can build the gradient from it and LoadRecord can then fill the gradient's own
            // properties.
            var localProps = new AnalysisChannelProperties("Background", localStore);
            // If the factory returns null, the gradient is not loaded, and the steps below leave
            // Background unchanged.
            localTarget = (GradientColor)__factory.Create(typeof(GradientColor), "Background", localProps);
        if (localTarget != null) {
            ((ManuscriptPropertiesBase)localProps).LoadRecord(localTarget, __converter, __factory);
        }
            }
			// The flat color is merged into the gradient even when the gradient came from its own
			// nested store, so BackgroundColor always has the last word on the legacy color.
			if (localTarget != null) {
			    var val = __store.GetPropertyObject(@"BackgroundColor");
                // Same precedence as the BackgroundColor block above: stored value, then
                // IPropertyDefault, then "#FFF5F5F5". The value is read from the store again
                // rather than from this.BackgroundColor.
                if (val is null) {
                    if (this is IPropertyDefault defState && defState.HasDefaultValue("BackgroundColor"))
                        val = defState.GetDefaultValue("BackgroundColor");
                    else
                        val = (Object)"#FFF5F5F5";
                }
                // Only a null IPropertyDefault value reaches here as null; in that case the
                // gradient is used without a legacy merge.
                if (val != null) {
                    Color colorResult;
                    if (val is Color) {
                        var valTyped = (Color)val;
                        colorResult = valTyped;
                    }
                    else {
                    	colorResult = __converter.ChangeType<Color>(val);
                    }
                    // ApplyLegacy returns the gradient that is assigned; for example, a stored
                    // BackgroundColor of #FF0000FF is combined with the loaded gradient, while an
                    // absent one uses "#FFF5F5F5".
                    localTarget = GradientColor.ApplyLegacy(colorResult, localTarget);
                }
			}
            if (localTarget != null) {
                Background = localTarget;
            }
        }
        {
        // Source keys use no IPropertyDefault lookup: an absent key always clears the source to
        // null, and a non-string value is converted to a string.
        var localValue = __store.GetPropertyObject("StateSource");
        if (localValue != null) {
            var localValueTyped = localValue as String;
            if(localValueTyped != null) {
                this.StateSource = localValueTyped;
            }
            else {
                this.StateSource = __converter.ChangeType<String>(localValue);
            }
        }
        else {
            // A missing key turns variable binding off for State on this instance; the State value
            // loaded above is kept.
            this.StateSource = null;
        }
        }
        {
        var localValue = __store.GetPropertyObject("AlignmentSource");
        if (localValue != null) {
            var localValueTyped = localValue as String;
            if(localValueTyped != null) {
                this.AlignmentSource = localValueTyped;
            }
            else {
                this.AlignmentSource = __converter.ChangeType<String>(localValue);
            }
        }
        else {
            this.AlignmentSource = null;
        }
        }
        {
        var localValue = __store.GetPropertyObject("BorderColorSource");
        if (localValue != null) {
            var localValueTyped = localValue as String;
            if(localValueTyped != null) {
                this.BorderColorSource = localValueTyped;
            }
            else {
                this.BorderColorSource = __converter.ChangeType<String>(localValue);
            }
        }
        else {
            this.BorderColorSource = null;
        }
        }
        {
        var localValue = __store.GetPropertyObject("BorderWidthSource");
        if (localValue != null) {
            var localValueTyped = localValue as String;
            if(localValueTyped != null) {
                this.BorderWidthSource = localValueTyped;
            }
            else {
                this.BorderWidthSource = __converter.ChangeType<String>(localValue);
            }
        }
        else {
            this.BorderWidthSource = null;
        }
        }
        {
        var localValue = __store.GetPropertyObject("BorderRoundingSource");
        if (localValue != null) {
            var localValueTyped = localValue as String;
            if(localValueTyped != null) {
                this.BorderRoundingSource = localValueTyped;
            }
            else {
                this.BorderRoundingSource = __converter.ChangeType<String>(localValue);
            }
        }
        else {
            this.BorderRoundingSource = null;
        }
        }
        {
        var localValue = __store.GetPropertyObject("MarginSource");
        if (localValue != null) {
            var localValueTyped = localValue as String;
            if(localValueTyped != null) {
                this.MarginSource = localValueTyped;
            }
            else {
                this.MarginSource = __converter.ChangeType<String>(localValue);
            }
        }
        else {
            this.MarginSource = null;
        }
        }
        {
        var localValue = __store.GetPropertyObject("TextSource");
        if (localValue != null) {
            var localValueTyped = localValue as String;
            if(localValueTyped != null) {
                this.TextSource = localValueTyped;
            }
            else {
                this.TextSource = __converter.ChangeType<String>(localValue);
            }
        }
        else {
            this.TextSource = null;
        }
        }
        {
        var localValue = __store.GetPropertyObject("TextModeSource");
        if (localValue != null) {
            var localValueTyped = localValue as String;
            if(localValueTyped != null) {
                this.TextModeSource = localValueTyped;
            }
            else {
                this.TextModeSource = __converter.ChangeType<String>(localValue);
            }
        }
        else {
            this.TextModeSource = null;
        }
        }
        {
        var localValue = __store.GetPropertyObject("HorizontalAlignmentSource");
        if (localValue != null) {
            var localValueTyped = localValue as String;
            if(localValueTyped != null) {
                this.HorizontalAlignmentSource = localValueTyped;
            }
            else {
                this.HorizontalAlignmentSource = __converter.ChangeType<String>(localValue);
            }
        }
        else {
            this.HorizontalAlignmentSource = null;
        }
        }
        {
        var localValue = __store.GetPropertyObject("VerticalAlignmentSource");
        if (localValue != null) {
            var localValueTyped = localValue as String;
            if(localValueTyped != null) {
                this.VerticalAlignmentSource = localValueTyped;
            }
            else {
                this.VerticalAlignmentSource = __converter.ChangeType<String>(localValue);
            }
        }
        else {
            this.VerticalAlignmentSource = null;
        }
        }
        {
        // BackgroundSource is loaded last among the sources; it does not depend on the order,
        // since none of these blocks read another property.
        var localValue = __store.GetPropertyObject("BackgroundSource");
        if (localValue != null) {
            var localValueTyped = localValue as String;
            if(localValueTyped != null) {
                this.BackgroundSource = localValueTyped;
            }
            else {
                this.BackgroundSource = __converter.ChangeType<String>(localValue);
            }
        }
        else {
            this.BackgroundSource = null;
        }
        }
        // Called only after every property, including the nested Background and all source keys,
        // has been assigned, so an implementer sees the fully loaded state.
        if (this is IManuscriptPropertiesState mState)
          mState.DoneSettingPropertiesFromSet();
    }
/* END generated members */

        /// <summary>
        /// Maps variable booleans for text alignment for legacy properties.
        /// </summary>
        public static HorizontalAlignment ConvertHorizontalAlignment(Boolean value)
        {
            // Maps the legacy Boolean to a fit: true gives Left and false gives Stretch.
            // ApplyVariablesGenerated uses it for HorizontalAlignment variables, and the
            // AlignHorizontally setter below uses it as well.
            return value ? HorizontalAlignment.Left : HorizontalAlignment.Stretch;
        }

        /// <summary>
        /// Set to true to align horizontally.
        /// </summary>
        public Boolean AlignHorizontally
        {
            // True only for Left; Center, Right and Stretch all read as false, so reading false
            // and writing it back changes Right to Stretch.
            get { return HorizontalAlignment == HorizontalAlignment.Left; }
            // Goes through the HorizontalAlignment property, so the change is recorded by
            // UpdateProperty like any direct assignment.
            set { HorizontalAlignment = ConvertHorizontalAlignment(value); }
        }

        /// <summary>
        /// Maps variable booleans for text alignment for legacy properties.
        /// </summary>
        public static VerticalAlignment ConvertVerticalAlignment(Boolean value)
        {
            // Vertical counterpart of ConvertHorizontalAlignment: true gives Top and false gives
            // Stretch.
            return value ? VerticalAlignment.Top : VerticalAlignment.Stretch;
        }

        /// <summary>
        /// Set to true to align vertically.
        /// </summary>
        public Boolean AlignVertically
        {
            // True only for Top; Center, Bottom and Stretch read as false, so writing the value
            // back as false turns Bottom into Stretch.
            get { return VerticalAlignment == VerticalAlignment.Top; }
            set { VerticalAlignment = ConvertVerticalAlignment(value); }
        }
    }
}
