/*
 * Holds a time-chart template's ornament settings on top of the font settings of
 * FontPropertiesBase, and pairs each setting with a nullable Source string that names a document
 * variable. ApplyTo copies values, sources and a Background record onto another instance, with an
 * optional per-property filter. ApplyVariablesGenerated, registered by the static constructor,
 * works on a property store rather than an instance: it resolves sources against the document
 * variables and writes their values under the paired property names. LoadRecordFromStoreGenerated
 * reads those keys back, falls back to defaults when a key is absent, and folds BackgroundColor
 * into Background.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
  /// <summary>
  /// Template properties for ornaments, such as background, border, alignment and arrow.
  /// </summary>
  [ManuscriptGenerator]
  [CLSCompliant(false)]
  public partial class TemplateOrnamentProperties : FontPropertiesBase, IOrnamentTemplate
  {
    /// <summary>
    /// Runs once, before the type is first used, so ManuscriptUtilities has this type's variable
    /// resolver before any store of this type is processed.
    /// </summary>
    static TemplateOrnamentProperties()
    {
      ManuscriptUtilities.RegisterApplyVariables<TemplateOrnamentProperties>(ApplyVariablesGenerated);
    }

    #region Data members

    /// <summary>
    /// Starts from the same ARGB value as m_backgroundColor, so a new instance has a background and
    /// a BackgroundColor that agree before anything is loaded.
    /// </summary>
    GradientColor m_background = new(Color.FromArgb(0x0C, 0x00, 0x00, 0x00));
    /// <summary>
    /// Backing value for the read-only BackgroundColor, which is kept apart from Background and
    /// merged into it through GradientColor.ApplyLegacy when a record is loaded.
    /// </summary>
    Color m_backgroundColor = Color.FromArgb(0x0C, 0x00, 0x00, 0x00);
    /// <summary>
    /// These initial values match both the Default of each property's attribute and the fallback
    /// the loader uses when neither the store nor IPropertyDefault supplies a value.
    /// </summary>
    Color m_borderColor = Colors.LightBlue;
    double m_borderWidth = 1;
    bool m_borderRounding = true;
    ContentAlignment m_horizontalAlignment = ContentAlignment.LeftTop;
    ContentAlignment m_verticalAlignment = ContentAlignment.LeftTop;
    ArrowStyle m_arrowStyle = ArrowStyle.Arrow;
    /// <summary>
    /// Used in three places: the field initializer below, the ArrowHeadSize attribute Default, and
    /// the loader's last fallback. Changing it changes all three together.
    /// </summary>
    const int c_DefaultArrowHeadSize = 10;
    int m_arrowHeadSize = c_DefaultArrowHeadSize;
    double m_margin = 2;
    /// <summary>
    /// Each Source field holds the name of a document variable for one value property, or null when
    /// that property is not bound to a variable.
    /// </summary>
    string? m_dropShadowSource;
    string? m_backgroundSource;
    string? m_borderColorSource;
    string? m_borderWidthSource;
    string? m_borderRoundingSource;
    string? m_marginSource;
    string? m_horizontalAlignmentSource;
    string? m_verticalAlignmentSource;
    string? m_arrowStyleSource;
    string? m_arrowHeadSizeSource;

    #endregion

    /// <summary>
    /// Initializes a new instance of the TemplateOrnamentProperties class.
    /// </summary>
    public TemplateOrnamentProperties()
      : base(default(FontWeight), 12, null)
    { }

    #region ManuscriptGenerator

    /// <exclude />
    [ObservableProperty]
    [ManuscriptProperty("Drop shadow", Default = false)]
    public partial bool DropShadow { get; set; }

    /// <exclude />
    [ManuscriptNestedProperty(TreatAsValueType = true, Default = "#0C000000")]
    [ManuscriptPropertyMirror(nameof(GradientColor.StartColor), nameof(BackgroundColor),
      TransferBack = nameof(GradientColor.ApplyLegacy))]
    public GradientColor Background
    {
      // ApplyTo and the loader only ever assign a non-null GradientColor here, and ApplyTo throws
      // if this value is null when it copies Background.
      get { return m_background; }
      set { UpdateProperty(ref m_background, value); }
    }

    /// <exclude />
    [ManuscriptProperty("Ornament background color",
      Default = "#0C000000", ReadOnly = true)]
    [JsonIgnore]
    public Color BackgroundColor
    {
      // Excluded from JSON and marked read-only for manuscripts; its value still matters because
      // the loader passes it to GradientColor.ApplyLegacy together with the loaded Background.
      get { return m_backgroundColor; }
      set { UpdateProperty(ref m_backgroundColor, value); }
    }

    /// <exclude />
    [ManuscriptProperty("Ornament border color", Default = "LightBlue")]
    public Color BorderColor
    {
      // The loader's last fallback turns the string LightBlue into a Color through the converter,
      // while the field starts at Colors.LightBlue directly.
      get { return m_borderColor; }
      set { UpdateProperty(ref m_borderColor, value); }
    }

    /// <exclude />
    [ManuscriptProperty("Ornament border width", Default = 1.0)]
    public double BorderWidth
    {
      // The field initializer 1, the attribute Default 1.0 and the loader's fallback 1.0 all give
      // the same starting width.
      get { return m_borderWidth; }
      set { UpdateProperty(ref m_borderWidth, value); }
    }

    /// <exclude />
    [ManuscriptProperty("Rounded corners on ornament border", Default = true)]
    public bool BorderRounding
    {
      // Default true in the field, the attribute and the loader fallback alike.
      get { return m_borderRounding; }
      set { UpdateProperty(ref m_borderRounding, value); }
    }

    /// <exclude />
    [ManuscriptProperty("Ornament margin", Default = 2.0)]
    public double Margin
    {
      // Default 2 in the field, the attribute and the loader fallback alike; it is a single
      // double, not separate values per side.
      get { return m_margin; }
      set { UpdateProperty(ref m_margin, value); }
    }

    /// <exclude />
    [ManuscriptProperty("Ornament horizontal alignment",
      Default = ContentAlignment.LeftTop)]
    public ContentAlignment HorizontalAlignment
    {
      // Uses the same ContentAlignment enum as VerticalAlignment, and both default to LeftTop.
      get { return m_horizontalAlignment; }
      set { UpdateProperty(ref m_horizontalAlignment, value); }
    }

    /// <exclude />
    [ManuscriptProperty("Ornament vertical alignment",
      Default = ContentAlignment.LeftTop)]
    public ContentAlignment VerticalAlignment
    {
      // Set and loaded independently of HorizontalAlignment; nothing here keeps the two values
      // consistent with each other.
      get { return m_verticalAlignment; }
      set { UpdateProperty(ref m_verticalAlignment, value); }
    }

    /// <exclude />
    [ManuscriptProperty("Ornament arrow style", Default = ArrowStyle.Arrow)]
    public ArrowStyle ArrowStyle
    {
      // The property has the same name as its enum type, which is why the variable resolver names
      // the type in full when it tests a value against it.
      get { return m_arrowStyle; }
      set { UpdateProperty(ref m_arrowStyle, value); }
    }

    /// <exclude />
    [ManuscriptProperty("Arrow head size", Default = c_DefaultArrowHeadSize)]
    public int ArrowHeadSize
    {
      // Typed int, so a variable that yields a double or a string reaches this property only after
      // the converter has turned it into an int.
      get { return m_arrowHeadSize; }
      set { UpdateProperty(ref m_arrowHeadSize, value); }
    }

    /// <exclude />
    public override void ApplyTo(FontPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
    {
      // Checked before calling the base, so a null target fails here with the parameter name
      // instead of inside FontPropertiesBase.
      if (target is null)
        throw new ArgumentNullException(nameof(target));

      // Font values are copied first. A target that is some other FontPropertiesBase subclass
      // receives only those and then the method returns.
      base.ApplyTo(target, recordFactory, filter);
      if (target is not TemplateOrnamentProperties typedTarget)
        return;

      // Each value is copied when there is no filter or when the filter returns true for this
      // source and the property name. For example, a filter that accepts only BorderColor copies
      // that one value and skips every other ornament value and source.
      if (filter is null || filter(this, nameof(DropShadow)))
        typedTarget.DropShadow = DropShadow;
      // BackgroundColor is copied as a plain value here, and Background is copied separately at
      // the end as a nested record.
      if (filter is null || filter(this, nameof(BackgroundColor)))
        typedTarget.BackgroundColor = BackgroundColor;
      if (filter is null || filter(this, nameof(BorderColor)))
        typedTarget.BorderColor = BorderColor;
      if (filter is null || filter(this, nameof(BorderWidth)))
        typedTarget.BorderWidth = BorderWidth;
      if (filter is null || filter(this, nameof(BorderRounding)))
        typedTarget.BorderRounding = BorderRounding;
      if (filter is null || filter(this, nameof(Margin)))
        typedTarget.Margin = Margin;
      if (filter is null || filter(this, nameof(HorizontalAlignment)))
        typedTarget.HorizontalAlignment = HorizontalAlignment;
      if (filter is null || filter(this, nameof(VerticalAlignment)))
        typedTarget.VerticalAlignment = VerticalAlignment;
      if (filter is null || filter(this, nameof(ArrowStyle)))
        typedTarget.ArrowStyle = ArrowStyle;
      if (filter is null || filter(this, nameof(ArrowHeadSize)))
        typedTarget.ArrowHeadSize = ArrowHeadSize;

      // Sources are copied after the values, so the target keeps the same variable bindings. The
      // filter sees each source under its own name, so a value can be copied without its source,
      // or the other way round.
      if (filter is null || filter(this, nameof(DropShadowSource)))
        typedTarget.DropShadowSource = DropShadowSource;
      if (filter is null || filter(this, nameof(BackgroundSource)))
        typedTarget.BackgroundSource = BackgroundSource;
      if (filter is null || filter(this, nameof(BorderColorSource)))
        typedTarget.BorderColorSource = BorderColorSource;
      if (filter is null || filter(this, nameof(BorderWidthSource)))
        typedTarget.BorderWidthSource = BorderWidthSource;
      if (filter is null || filter(this, nameof(BorderRoundingSource)))
        typedTarget.BorderRoundingSource = BorderRoundingSource;
      if (filter is null || filter(this, nameof(MarginSource)))
        typedTarget.MarginSource = MarginSource;
      if (filter is null || filter(this, nameof(HorizontalAlignmentSource)))
        typedTarget.HorizontalAlignmentSource = HorizontalAlignmentSource;
      if (filter is null || filter(this, nameof(VerticalAlignmentSource)))
        typedTarget.VerticalAlignmentSource = VerticalAlignmentSource;
      if (filter is null || filter(this, nameof(ArrowStyleSource)))
        typedTarget.ArrowStyleSource = ArrowStyleSource;
      if (filter is null || filter(this, nameof(ArrowHeadSizeSource)))
        typedTarget.ArrowHeadSizeSource = ArrowHeadSizeSource;
      // Background is copied last because it is a nested record: it is rebuilt in a new object,
      // not shared by reference.
      if (filter is null || filter(this, nameof(Background)))
      {
        var nestedSource = Background;
        // A null Background here stops the whole copy with an exception, after every earlier value
        // and source has already been written to the target.
        if (nestedSource is null)
          throw new ArgumentException("Nested property 'Background' in source must not be null.");
        // The record factory receives the source record along with the type and property name, and
        // may supply the object to fill. When it returns null, a default GradientColor is used
        // instead.
        var nestedTarget =
          (GradientColor?)recordFactory.Create(typeof(GradientColor), nameof(Background), nestedSource)
          ?? new();
        if (nestedTarget is null)
          throw new InvalidOperationException("Could not create nested value for Background");
        // Copies the nested values from the source record into the new one, passing the same
        // filter and factory down.
        ManuscriptUtilities.ApplyProperties2(nestedSource, nestedTarget, recordFactory, filter);
        typedTarget.Background = nestedTarget;
      }
    }

    /// <summary>
    /// Resolves variable bindings inside a property store. It runs the FontPropertiesBase resolver
    /// first, then for each ornament property reads the paired Source from the store, looks it up
    /// in the variables, and stores the resulting value under the property name. The properties are
    /// independent of one another, so their order here does not matter.
    /// </summary>
    static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
      // Apply lower level variables first.
      ManuscriptUtilities.ApplyVariables(typeof(FontPropertiesBase), __store, __variables, __converter);
      // DropShadow
      string? __dropshadowSourceName = __store.GetProperty<string>(nameof(DropShadowSource));
      // Only sources that start with Variable and a backslash are treated as variable references;
      // any other non-null source is left alone, and so is its value.
      if (__dropshadowSourceName is not null && __dropshadowSourceName.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        // The lookup uses the full source name, prefix included, as the dictionary key. When it is
        // missing, only the source is cleared, and the stored DropShadow keeps whatever it held.
        if (!__variables.TryGetValue(__dropshadowSourceName, out DocumentVariable? __dropshadowSourceVariable))
        {
          // Source variable not found - clear source.
          __store.StoreProperty(nameof(DropShadowSource), null);
        }
        else
        {
          // A null value from the variable leaves both the stored value and the source unchanged.
          // Any other value is converted to bool first if it is not one already.
          object? __dropshadowSourceVariableValue = __dropshadowSourceVariable!.ValueFromField(typeof(bool), null);
          if (__dropshadowSourceVariableValue is not null)
          {
            // For compatibility with how values are stored, a converter might be needed
            if (__dropshadowSourceVariableValue is not bool)
              __dropshadowSourceVariableValue = __converter.ChangeType(typeof(bool), __dropshadowSourceVariableValue);
            // Writes under the value's name, the same key LoadRecordFromStoreGenerated reads, so
            // the variable takes effect the next time a record is loaded from this store.
            __store.StoreProperty(nameof(DropShadow), __dropshadowSourceVariableValue);
          }
        }
      }
      // Background
      string? __backgroundSourceName = __store.GetProperty<string>(nameof(BackgroundSource));
      // Background is bound as a whole GradientColor, but it is also mirrored into the flat
      // BackgroundColor key and stored as a nested store.
      if (__backgroundSourceName is not null && __backgroundSourceName.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__backgroundSourceName, out DocumentVariable? __backgroundSourceVariable))
        {
          // Source variable not found - clear source.
          __store.StoreProperty(nameof(BackgroundSource), null);
        }
        else
        {
          // A variable value that is not already a GradientColor goes through the converter and is
          // then cast to one; a conversion that yields any other type makes that cast throw.
          object? __backgroundSourceVariableValue = __backgroundSourceVariable!.ValueFromField(typeof(GradientColor), null);
          if (__backgroundSourceVariableValue is not null)
          {
            // For compatibility with how values are stored, a converter might be needed
            if (__backgroundSourceVariableValue is not GradientColor)
              __backgroundSourceVariableValue = __converter.ChangeType(typeof(GradientColor), __backgroundSourceVariableValue);
#pragma warning disable 612
            // The mirrored BackgroundColor is taken from the gradient's StartColor; warning 612,
            // use of an obsolete member, is suppressed around this block.
            object? __BackgroundColorToStore = ((GradientColor)__backgroundSourceVariableValue).StartColor;
            if (__BackgroundColorToStore is not null)
            {
              // The start color is compared with the default string after that string has been
              // converted to the start color's type. When the two are equal, BackgroundColor is
              // stored as null, so the loader later falls back to its default for it.
              object? default__BackgroundColorToStoreTmp = "#0C000000";
              if (default__BackgroundColorToStoreTmp is not null)
              {
                // Type conversions
                if (__BackgroundColorToStore.GetType() != default__BackgroundColorToStoreTmp.GetType() && __converter.TryChangeType(__BackgroundColorToStore.GetType(), default__BackgroundColorToStoreTmp, out object? __converterResult__BackgroundColorToStore))
                  default__BackgroundColorToStoreTmp = __converterResult__BackgroundColorToStore;
                if (__BackgroundColorToStore.Equals(default__BackgroundColorToStoreTmp))
                  __BackgroundColorToStore = null;
              }
            }
            // Stores the start color, or null when it equals the default.
            __store.StoreProperty(nameof(BackgroundColor), __BackgroundColorToStore);
#pragma warning restore 612
            // The full gradient is written into a nested store under Background, and that nested
            // store's tree then replaces the Background entry, which is the shape the loader
            // expects to find there.
            ManuscriptPropertiesBase __nestedStore = __store.GetOrCreateNestedProperty(nameof(Background));
            __nestedStore.StoreRecord(__backgroundSourceVariableValue, __converter);
            __store.StoreProperty(nameof(Background), (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)__nestedStore.ManuscriptPropertyStore);
          }
        }
      }
      // BorderColor
      string? __bordercolorSourceName = __store.GetProperty<string>(nameof(BorderColorSource));
      // BorderColor follows the same steps as DropShadow, with Color as the target type.
      if (__bordercolorSourceName is not null && __bordercolorSourceName.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__bordercolorSourceName, out DocumentVariable? __bordercolorSourceVariable))
        {
          // Source variable not found - clear source.
          __store.StoreProperty(nameof(BorderColorSource), null);
        }
        else
        {
          object? __bordercolorSourceVariableValue = __bordercolorSourceVariable!.ValueFromField(typeof(Color), null);
          if (__bordercolorSourceVariableValue is not null)
          {
            // For compatibility with how values are stored, a converter might be needed
            if (__bordercolorSourceVariableValue is not Color)
              __bordercolorSourceVariableValue = __converter.ChangeType(typeof(Color), __bordercolorSourceVariableValue);
            // A variable that holds a color string would arrive here already converted to Color by
            // the converter.
            __store.StoreProperty(nameof(BorderColor), __bordercolorSourceVariableValue);
          }
        }
      }
      // BorderWidth
      string? __borderwidthSourceName = __store.GetProperty<string>(nameof(BorderWidthSource));
      // Example: BorderWidthSource holding Variable\W, where that variable yields the int 3; the
      // int is not a double, so it goes through the converter and the result is stored as
      // BorderWidth.
      if (__borderwidthSourceName is not null && __borderwidthSourceName.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__borderwidthSourceName, out DocumentVariable? __borderwidthSourceVariable))
        {
          // Source variable not found - clear source.
          __store.StoreProperty(nameof(BorderWidthSource), null);
        }
        else
        {
          object? __borderwidthSourceVariableValue = __borderwidthSourceVariable!.ValueFromField(typeof(double), null);
          if (__borderwidthSourceVariableValue is not null)
          {
            // For compatibility with how values are stored, a converter might be needed
            if (__borderwidthSourceVariableValue is not double)
              __borderwidthSourceVariableValue = __converter.ChangeType(typeof(double), __borderwidthSourceVariableValue);
            // The source stays set, so a later run with a different variable value overwrites
            // BorderWidth again.
            __store.StoreProperty(nameof(BorderWidth), __borderwidthSourceVariableValue);
          }
        }
      }
      // BorderRounding
      string? __borderroundingSourceName = __store.GetProperty<string>(nameof(BorderRoundingSource));
      // BorderRounding is resolved as a bool, just like DropShadow.
      if (__borderroundingSourceName is not null && __borderroundingSourceName.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__borderroundingSourceName, out DocumentVariable? __borderroundingSourceVariable))
        {
          // Source variable not found - clear source.
          __store.StoreProperty(nameof(BorderRoundingSource), null);
        }
        else
        {
          object? __borderroundingSourceVariableValue = __borderroundingSourceVariable!.ValueFromField(typeof(bool), null);
          if (__borderroundingSourceVariableValue is not null)
          {
            // For compatibility with how values are stored, a converter might be needed
            if (__borderroundingSourceVariableValue is not bool)
              __borderroundingSourceVariableValue = __converter.ChangeType(typeof(bool), __borderroundingSourceVariableValue);
            __store.StoreProperty(nameof(BorderRounding), __borderroundingSourceVariableValue);
          }
        }
      }
      // Margin
      string? __marginSourceName = __store.GetProperty<string>(nameof(MarginSource));
      // Margin is resolved as a double, like BorderWidth.
      if (__marginSourceName is not null && __marginSourceName.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__marginSourceName, out DocumentVariable? __marginSourceVariable))
        {
          // Source variable not found - clear source.
          __store.StoreProperty(nameof(MarginSource), null);
        }
        else
        {
          object? __marginSourceVariableValue = __marginSourceVariable!.ValueFromField(typeof(double), null);
          if (__marginSourceVariableValue is not null)
          {
            // For compatibility with how values are stored, a converter might be needed
            if (__marginSourceVariableValue is not double)
              __marginSourceVariableValue = __converter.ChangeType(typeof(double), __marginSourceVariableValue);
            __store.StoreProperty(nameof(Margin), __marginSourceVariableValue);
          }
        }
      }
      // HorizontalAlignment
      string? __horizontalalignmentSourceName = __store.GetProperty<string>(nameof(HorizontalAlignmentSource));
      // HorizontalAlignment is resolved as a ContentAlignment; a value of another type, such as a
      // string, is handed to the converter.
      if (__horizontalalignmentSourceName is not null && __horizontalalignmentSourceName.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__horizontalalignmentSourceName, out DocumentVariable? __horizontalalignmentSourceVariable))
        {
          // Source variable not found - clear source.
          __store.StoreProperty(nameof(HorizontalAlignmentSource), null);
        }
        else
        {
          object? __horizontalalignmentSourceVariableValue = __horizontalalignmentSourceVariable!.ValueFromField(typeof(ContentAlignment), null);
          if (__horizontalalignmentSourceVariableValue is not null)
          {
            // For compatibility with how values are stored, a converter might be needed
            if (__horizontalalignmentSourceVariableValue is not ContentAlignment)
              __horizontalalignmentSourceVariableValue = __converter.ChangeType(typeof(ContentAlignment), __horizontalalignmentSourceVariableValue);
            __store.StoreProperty(nameof(HorizontalAlignment), __horizontalalignmentSourceVariableValue);
          }
        }
      }
      // VerticalAlignment
      string? __verticalalignmentSourceName = __store.GetProperty<string>(nameof(VerticalAlignmentSource));
      // VerticalAlignment is resolved in the same way as HorizontalAlignment but through its own
      // source, so the two can be bound to different variables.
      if (__verticalalignmentSourceName is not null && __verticalalignmentSourceName.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__verticalalignmentSourceName, out DocumentVariable? __verticalalignmentSourceVariable))
        {
          // Source variable not found - clear source.
          __store.StoreProperty(nameof(VerticalAlignmentSource), null);
        }
        else
        {
          object? __verticalalignmentSourceVariableValue = __verticalalignmentSourceVariable!.ValueFromField(typeof(ContentAlignment), null);
          if (__verticalalignmentSourceVariableValue is not null)
          {
            // For compatibility with how values are stored, a converter might be needed
            if (__verticalalignmentSourceVariableValue is not ContentAlignment)
              __verticalalignmentSourceVariableValue = __converter.ChangeType(typeof(ContentAlignment), __verticalalignmentSourceVariableValue);
            __store.StoreProperty(nameof(VerticalAlignment), __verticalalignmentSourceVariableValue);
          }
        }
      }
      // ArrowStyle
      string? __arrowstyleSourceName = __store.GetProperty<string>(nameof(ArrowStyleSource));
      if (__arrowstyleSourceName is not null && __arrowstyleSourceName.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__arrowstyleSourceName, out DocumentVariable? __arrowstyleSourceVariable))
        {
          // Source variable not found - clear source.
          __store.StoreProperty(nameof(ArrowStyleSource), null);
        }
        else
        {
          object? __arrowstyleSourceVariableValue = __arrowstyleSourceVariable!.ValueFromField(typeof(ArrowStyle), null);
          // The type test below names the enum in full because, inside this class, the bare name
          // ArrowStyle could also refer to the property of that name.
          if (__arrowstyleSourceVariableValue is not null)
          {
            // For compatibility with how values are stored, a converter might be needed
            if (__arrowstyleSourceVariableValue is not global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ArrowStyle)
              __arrowstyleSourceVariableValue = __converter.ChangeType(typeof(ArrowStyle), __arrowstyleSourceVariableValue);
            __store.StoreProperty(nameof(ArrowStyle), __arrowstyleSourceVariableValue);
          }
        }
      }
      // ArrowHeadSize
      string? __arrowheadsizeSourceName = __store.GetProperty<string>(nameof(ArrowHeadSizeSource));
      // ArrowHeadSize is resolved as an int; if a variable is missing, only ArrowHeadSizeSource is
      // cleared.
      if (__arrowheadsizeSourceName is not null && __arrowheadsizeSourceName.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__arrowheadsizeSourceName, out DocumentVariable? __arrowheadsizeSourceVariable))
        {
          // Source variable not found - clear source.
          __store.StoreProperty(nameof(ArrowHeadSizeSource), null);
        }
        else
        {
          object? __arrowheadsizeSourceVariableValue = __arrowheadsizeSourceVariable!.ValueFromField(typeof(int), null);
          if (__arrowheadsizeSourceVariableValue is not null)
          {
            // For compatibility with how values are stored, a converter might be needed
            if (__arrowheadsizeSourceVariableValue is not int)
              __arrowheadsizeSourceVariableValue = __converter.ChangeType(typeof(int), __arrowheadsizeSourceVariableValue);
            __store.StoreProperty(nameof(ArrowHeadSize), __arrowheadsizeSourceVariableValue);
          }
        }
      }
    }

    /// <exclude />
    protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
      // Load any preceding sources
      base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

      // Loads each value from the store in three steps: a stored object, converted unless it
      // already has the exact type; otherwise a default from IPropertyDefault, when this instance
      // implements it and has one; otherwise the built-in default. Font values are loaded by the
      // base call first.
      object? _Stored_DropShadow = __store.GetPropertyObject("DropShadow");
      if (_Stored_DropShadow is not null)
      {
        if (_Stored_DropShadow is bool __temp__DropShadow)
          DropShadow = __temp__DropShadow;
        else
          DropShadow = __converter.ChangeType<bool>(_Stored_DropShadow);
      }
      else
      {
        // If IPropertyDefault reports a default but returns null for it, DropShadow keeps its
        // current value rather than being reset.
        if (this is IPropertyDefault __defaultedDropShadow && __defaultedDropShadow.HasDefaultValue("DropShadow"))
        {
          object? __default_DropShadow = __defaultedDropShadow.GetDefaultValue("DropShadow");
          if (__default_DropShadow is bool __default__DropShadow)
            DropShadow = __default__DropShadow;
          else if (__default_DropShadow is not null)
            DropShadow = __converter.ChangeType<bool>(__default_DropShadow);
        }
        else
        {
          // The built-in fallback is used only when no IPropertyDefault default exists for this
          // name.
          DropShadow = false;
        }
      }
      // BackgroundColor is loaded before Background; the Background step below reads the stored
      // BackgroundColor again on its own.
      object? _Stored_BackgroundColor = __store.GetPropertyObject("BackgroundColor");
      if (_Stored_BackgroundColor is not null)
      {
        if (_Stored_BackgroundColor is Color __temp__BackgroundColor)
          BackgroundColor = __temp__BackgroundColor;
        else
          BackgroundColor = __converter.ChangeType<Color>(_Stored_BackgroundColor);
      }
      else
      {
        if (this is IPropertyDefault __defaultedBackgroundColor && __defaultedBackgroundColor.HasDefaultValue("BackgroundColor"))
        {
          object? __default_BackgroundColor = __defaultedBackgroundColor.GetDefaultValue("BackgroundColor");
          if (__default_BackgroundColor is Color __default__BackgroundColor)
            BackgroundColor = __default__BackgroundColor;
          else if (__default_BackgroundColor is not null)
            BackgroundColor = __converter.ChangeType<Color>(__default_BackgroundColor);
        }
        else
        {
          // The fallback is a color string turned into a Color by the converter, the same value
          // the field starts with.
          BackgroundColor = __converter.ChangeType<Color>("#0C000000");
        }
      }
      // BorderColor is loaded with the same three steps.
      object? _Stored_BorderColor = __store.GetPropertyObject("BorderColor");
      if (_Stored_BorderColor is not null)
      {
        if (_Stored_BorderColor is Color __temp__BorderColor)
          BorderColor = __temp__BorderColor;
        else
          BorderColor = __converter.ChangeType<Color>(_Stored_BorderColor);
      }
      else
      {
        if (this is IPropertyDefault __defaultedBorderColor && __defaultedBorderColor.HasDefaultValue("BorderColor"))
        {
          object? __default_BorderColor = __defaultedBorderColor.GetDefaultValue("BorderColor");
          if (__default_BorderColor is Color __default__BorderColor)
            BorderColor = __default__BorderColor;
          else if (__default_BorderColor is not null)
            BorderColor = __converter.ChangeType<Color>(__default_BorderColor);
        }
        else
        {
          // LightBlue as a string goes through the converter, unlike the field initializer, which
          // uses Colors.LightBlue directly.
          BorderColor = __converter.ChangeType<Color>("LightBlue");
        }
      }
      // A stored number of another type, such as an int 2, is passed to the converter to get a
      // double.
      object? _Stored_BorderWidth = __store.GetPropertyObject("BorderWidth");
      if (_Stored_BorderWidth is not null)
      {
        if (_Stored_BorderWidth is double __temp__BorderWidth)
          BorderWidth = __temp__BorderWidth;
        else
          BorderWidth = __converter.ChangeType<double>(_Stored_BorderWidth);
      }
      else
      {
        if (this is IPropertyDefault __defaultedBorderWidth && __defaultedBorderWidth.HasDefaultValue("BorderWidth"))
        {
          object? __default_BorderWidth = __defaultedBorderWidth.GetDefaultValue("BorderWidth");
          if (__default_BorderWidth is double __default__BorderWidth)
            BorderWidth = __default__BorderWidth;
          else if (__default_BorderWidth is not null)
            BorderWidth = __converter.ChangeType<double>(__default_BorderWidth);
        }
        else
        {
          BorderWidth = 1.0;
        }
      }
      // BorderRounding uses the same three steps, with a fallback of true.
      object? _Stored_BorderRounding = __store.GetPropertyObject("BorderRounding");
      if (_Stored_BorderRounding is not null)
      {
        if (_Stored_BorderRounding is bool __temp__BorderRounding)
          BorderRounding = __temp__BorderRounding;
        else
          BorderRounding = __converter.ChangeType<bool>(_Stored_BorderRounding);
      }
      else
      {
        if (this is IPropertyDefault __defaultedBorderRounding && __defaultedBorderRounding.HasDefaultValue("BorderRounding"))
        {
          object? __default_BorderRounding = __defaultedBorderRounding.GetDefaultValue("BorderRounding");
          if (__default_BorderRounding is bool __default__BorderRounding)
            BorderRounding = __default__BorderRounding;
          else if (__default_BorderRounding is not null)
            BorderRounding = __converter.ChangeType<bool>(__default_BorderRounding);
        }
        else
        {
          BorderRounding = true;
        }
      }
      // Margin uses the same three steps, with a fallback of 2.0.
      object? _Stored_Margin = __store.GetPropertyObject("Margin");
      if (_Stored_Margin is not null)
      {
        if (_Stored_Margin is double __temp__Margin)
          Margin = __temp__Margin;
        else
          Margin = __converter.ChangeType<double>(_Stored_Margin);
      }
      else
      {
        if (this is IPropertyDefault __defaultedMargin && __defaultedMargin.HasDefaultValue("Margin"))
        {
          object? __default_Margin = __defaultedMargin.GetDefaultValue("Margin");
          if (__default_Margin is double __default__Margin)
            Margin = __default__Margin;
          else if (__default_Margin is not null)
            Margin = __converter.ChangeType<double>(__default_Margin);
        }
        else
        {
          Margin = 2.0;
        }
      }
      // The alignments accept a stored enum directly; any other stored form goes through the
      // converter.
      object? _Stored_HorizontalAlignment = __store.GetPropertyObject("HorizontalAlignment");
      if (_Stored_HorizontalAlignment is not null)
      {
        if (_Stored_HorizontalAlignment is ContentAlignment __temp__HorizontalAlignment)
          HorizontalAlignment = __temp__HorizontalAlignment;
        else
          HorizontalAlignment = __converter.ChangeType<ContentAlignment>(_Stored_HorizontalAlignment);
      }
      else
      {
        if (this is IPropertyDefault __defaultedHorizontalAlignment && __defaultedHorizontalAlignment.HasDefaultValue("HorizontalAlignment"))
        {
          object? __default_HorizontalAlignment = __defaultedHorizontalAlignment.GetDefaultValue("HorizontalAlignment");
          if (__default_HorizontalAlignment is ContentAlignment __default__HorizontalAlignment)
            HorizontalAlignment = __default__HorizontalAlignment;
          else if (__default_HorizontalAlignment is not null)
            HorizontalAlignment = __converter.ChangeType<ContentAlignment>(__default_HorizontalAlignment);
        }
        else
        {
          HorizontalAlignment = ContentAlignment.LeftTop;
        }
      }
      // VerticalAlignment is loaded on its own and does not depend on the HorizontalAlignment
      // value loaded just before.
      object? _Stored_VerticalAlignment = __store.GetPropertyObject("VerticalAlignment");
      if (_Stored_VerticalAlignment is not null)
      {
        if (_Stored_VerticalAlignment is ContentAlignment __temp__VerticalAlignment)
          VerticalAlignment = __temp__VerticalAlignment;
        else
          VerticalAlignment = __converter.ChangeType<ContentAlignment>(_Stored_VerticalAlignment);
      }
      else
      {
        if (this is IPropertyDefault __defaultedVerticalAlignment && __defaultedVerticalAlignment.HasDefaultValue("VerticalAlignment"))
        {
          object? __default_VerticalAlignment = __defaultedVerticalAlignment.GetDefaultValue("VerticalAlignment");
          if (__default_VerticalAlignment is ContentAlignment __default__VerticalAlignment)
            VerticalAlignment = __default__VerticalAlignment;
          else if (__default_VerticalAlignment is not null)
            VerticalAlignment = __converter.ChangeType<ContentAlignment>(__default_VerticalAlignment);
        }
        else
        {
          VerticalAlignment = ContentAlignment.LeftTop;
        }
      }
      // ArrowStyle uses the same three steps, with a fallback of Arrow.
      object? _Stored_ArrowStyle = __store.GetPropertyObject("ArrowStyle");
      if (_Stored_ArrowStyle is not null)
      {
        if (_Stored_ArrowStyle is ArrowStyle __temp__ArrowStyle)
          ArrowStyle = __temp__ArrowStyle;
        else
          ArrowStyle = __converter.ChangeType<ArrowStyle>(_Stored_ArrowStyle);
      }
      else
      {
        if (this is IPropertyDefault __defaultedArrowStyle && __defaultedArrowStyle.HasDefaultValue("ArrowStyle"))
        {
          object? __default_ArrowStyle = __defaultedArrowStyle.GetDefaultValue("ArrowStyle");
          if (__default_ArrowStyle is ArrowStyle __default__ArrowStyle)
            ArrowStyle = __default__ArrowStyle;
          else if (__default_ArrowStyle is not null)
            ArrowStyle = __converter.ChangeType<ArrowStyle>(__default_ArrowStyle);
        }
        else
        {
          ArrowStyle = ArrowStyle.Arrow;
        }
      }
      // ArrowHeadSize falls back to c_DefaultArrowHeadSize, the same constant its field and
      // attribute use.
      object? _Stored_ArrowHeadSize = __store.GetPropertyObject("ArrowHeadSize");
      if (_Stored_ArrowHeadSize is not null)
      {
        if (_Stored_ArrowHeadSize is int __temp__ArrowHeadSize)
          ArrowHeadSize = __temp__ArrowHeadSize;
        else
          ArrowHeadSize = __converter.ChangeType<int>(_Stored_ArrowHeadSize);
      }
      else
      {
        if (this is IPropertyDefault __defaultedArrowHeadSize && __defaultedArrowHeadSize.HasDefaultValue("ArrowHeadSize"))
        {
          object? __default_ArrowHeadSize = __defaultedArrowHeadSize.GetDefaultValue("ArrowHeadSize");
          if (__default_ArrowHeadSize is int __default__ArrowHeadSize)
            ArrowHeadSize = __default__ArrowHeadSize;
          else if (__default_ArrowHeadSize is not null)
            ArrowHeadSize = __converter.ChangeType<int>(__default_ArrowHeadSize);
        }
        else
        {
          ArrowHeadSize = c_DefaultArrowHeadSize;
        }
      }
#pragma warning disable CS0612
      // Background is kept in the store as a nested tree, not a flat value; an entry of any other
      // type is treated as absent.
      var StoreBackground = __store.GetPropertyObject("Background") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>; GradientColor? _Background = null;
      if (StoreBackground is null)
      {
        // With no nested tree, the GradientColor comes from IPropertyDefault, or failing that from
        // the default color string converted to a GradientColor.
        if (this is IPropertyDefault __defaultedBackground && __defaultedBackground.HasDefaultValue("Background"))
        {
          object? __default_Background = __defaultedBackground.GetDefaultValue("Background");
          if (__default_Background is GradientColor __default__Background)
            _Background = __default__Background;
          else if (__default_Background is not null)
            _Background = __converter.ChangeType<GradientColor>(__default_Background);
        }
        else
        {
          _Background = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GradientColor>("#0C000000");
        }
      }
      else
      {
        // The nested tree is wrapped in its own property set named Background, so the factory and
        // LoadRecord can treat it like a top-level record.
        AnalysisChannelProperties __storeForBackground = new(nameof(Background), StoreBackground);
        // If the factory returns null, nothing is loaded into it, and the steps that follow leave
        // the current Background unchanged.
        _Background = (GradientColor?)__factory.Create(typeof(GradientColor), nameof(Background), __storeForBackground);
        if (_Background is not null)
          __storeForBackground.LoadRecord(_Background, __converter, __factory);
      }
      // Once a gradient has been found, BackgroundColor is merged into it, so a background stored
      // in the older flat form still takes effect.
      if (_Background is not null)
      {
        // The store is read directly rather than the BackgroundColor property, with the same
        // fallbacks as before: the IPropertyDefault default, then the default string.
        object? _Stored_BackgroundColor__temp = __store.GetPropertyObject("BackgroundColor");
        if (_Stored_BackgroundColor__temp is null)
        {
          if (this is IPropertyDefault __defaultedBackgroundColor_temp && __defaultedBackgroundColor_temp.HasDefaultValue("BackgroundColor"))
          {
            _Stored_BackgroundColor__temp = __defaultedBackgroundColor_temp.GetDefaultValue("BackgroundColor");
          }
          else
          {
            _Stored_BackgroundColor__temp = "#0C000000";
          }
        }
        Color _Stored_BackgroundColor__tempTt;
        // If IPropertyDefault supplies a null BackgroundColor default, no merge takes place and
        // the gradient is used as it was loaded.
        if (_Stored_BackgroundColor__temp is not null)
        {
          if (_Stored_BackgroundColor__temp is Color __temp_Stored_BackgroundColor__temp)
          {
            _Stored_BackgroundColor__tempTt = __temp_Stored_BackgroundColor__temp;
          }
          else
          {
            _Stored_BackgroundColor__tempTt = __converter.ChangeType<Color>(_Stored_BackgroundColor__temp);
          }
          // ApplyLegacy returns the gradient to use; its result replaces the loaded one.
          _Background = GradientColor.ApplyLegacy(_Stored_BackgroundColor__tempTt, _Background);
        }
      }
      // A null result keeps the existing Background, so Background is never cleared here.
      if (_Background is not null)
#pragma warning restore CS0612
        Background = _Background;
      // Sources have no defaults: a source missing from the store is set to null, which clears any
      // binding this instance already had.
      object? _Stored_DropShadowSource = __store.GetPropertyObject("DropShadowSource");
      if (_Stored_DropShadowSource is not null)
      {
        if (_Stored_DropShadowSource is string __temp__DropShadowSource)
          DropShadowSource = __temp__DropShadowSource;
        else
          DropShadowSource = __converter.ChangeType<string>(_Stored_DropShadowSource);
      }
      else
      {
        // Clearing the source here does not change the DropShadow value loaded above.
        DropShadowSource = null;
      }
      // BorderColorSource follows the same rule: the stored string is used when present, and null
      // otherwise.
      object? _Stored_BorderColorSource = __store.GetPropertyObject("BorderColorSource");
      if (_Stored_BorderColorSource is not null)
      {
        if (_Stored_BorderColorSource is string __temp__BorderColorSource)
          BorderColorSource = __temp__BorderColorSource;
        else
          BorderColorSource = __converter.ChangeType<string>(_Stored_BorderColorSource);
      }
      else
      {
        BorderColorSource = null;
      }
      // BorderWidthSource is loaded in the same way.
      object? _Stored_BorderWidthSource = __store.GetPropertyObject("BorderWidthSource");
      if (_Stored_BorderWidthSource is not null)
      {
        if (_Stored_BorderWidthSource is string __temp__BorderWidthSource)
          BorderWidthSource = __temp__BorderWidthSource;
        else
          BorderWidthSource = __converter.ChangeType<string>(_Stored_BorderWidthSource);
      }
      else
      {
        BorderWidthSource = null;
      }
      // BorderRoundingSource is loaded in the same way.
      object? _Stored_BorderRoundingSource = __store.GetPropertyObject("BorderRoundingSource");
      if (_Stored_BorderRoundingSource is not null)
      {
        if (_Stored_BorderRoundingSource is string __temp__BorderRoundingSource)
          BorderRoundingSource = __temp__BorderRoundingSource;
        else
          BorderRoundingSource = __converter.ChangeType<string>(_Stored_BorderRoundingSource);
      }
      else
      {
        BorderRoundingSource = null;
      }
      // MarginSource is loaded in the same way.
      object? _Stored_MarginSource = __store.GetPropertyObject("MarginSource");
      if (_Stored_MarginSource is not null)
      {
        if (_Stored_MarginSource is string __temp__MarginSource)
          MarginSource = __temp__MarginSource;
        else
          MarginSource = __converter.ChangeType<string>(_Stored_MarginSource);
      }
      else
      {
        MarginSource = null;
      }
      // HorizontalAlignmentSource is loaded in the same way.
      object? _Stored_HorizontalAlignmentSource = __store.GetPropertyObject("HorizontalAlignmentSource");
      if (_Stored_HorizontalAlignmentSource is not null)
      {
        if (_Stored_HorizontalAlignmentSource is string __temp__HorizontalAlignmentSource)
          HorizontalAlignmentSource = __temp__HorizontalAlignmentSource;
        else
          HorizontalAlignmentSource = __converter.ChangeType<string>(_Stored_HorizontalAlignmentSource);
      }
      else
      {
        HorizontalAlignmentSource = null;
      }
      // VerticalAlignmentSource is loaded in the same way.
      object? _Stored_VerticalAlignmentSource = __store.GetPropertyObject("VerticalAlignmentSource");
      if (_Stored_VerticalAlignmentSource is not null)
      {
        if (_Stored_VerticalAlignmentSource is string __temp__VerticalAlignmentSource)
          VerticalAlignmentSource = __temp__VerticalAlignmentSource;
        else
          VerticalAlignmentSource = __converter.ChangeType<string>(_Stored_VerticalAlignmentSource);
      }
      else
      {
        VerticalAlignmentSource = null;
      }
      // ArrowStyleSource is loaded in the same way.
      object? _Stored_ArrowStyleSource = __store.GetPropertyObject("ArrowStyleSource");
      if (_Stored_ArrowStyleSource is not null)
      {
        if (_Stored_ArrowStyleSource is string __temp__ArrowStyleSource)
          ArrowStyleSource = __temp__ArrowStyleSource;
        else
          ArrowStyleSource = __converter.ChangeType<string>(_Stored_ArrowStyleSource);
      }
      else
      {
        ArrowStyleSource = null;
      }
      // ArrowHeadSizeSource is loaded in the same way.
      object? _Stored_ArrowHeadSizeSource = __store.GetPropertyObject("ArrowHeadSizeSource");
      if (_Stored_ArrowHeadSizeSource is not null)
      {
        if (_Stored_ArrowHeadSizeSource is string __temp__ArrowHeadSizeSource)
          ArrowHeadSizeSource = __temp__ArrowHeadSizeSource;
        else
          ArrowHeadSizeSource = __converter.ChangeType<string>(_Stored_ArrowHeadSizeSource);
      }
      else
      {
        ArrowHeadSizeSource = null;
      }
      // BackgroundSource is loaded last. After it, an instance that implements
      // IManuscriptPropertiesState is told that loading has finished.
      object? _Stored_BackgroundSource = __store.GetPropertyObject("BackgroundSource");
      if (_Stored_BackgroundSource is not null)
      {
        if (_Stored_BackgroundSource is string __temp__BackgroundSource)
          BackgroundSource = __temp__BackgroundSource;
        else
          BackgroundSource = __converter.ChangeType<string>(_Stored_BackgroundSource);
      }
      else
      {
        BackgroundSource = null;
      }
      (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }

    /// <exclude />
    [ManuscriptProperty("Variable source", IsSource = true,
      VariableTargets = new[] { nameof(DropShadow) })]
    public string? DropShadowSource
    {
      // VariableTargets ties this source to DropShadow, and the resolver reads this name from the
      // store under the key DropShadowSource.
      get { return m_dropShadowSource; }
      set { SetProperty(ref m_dropShadowSource, value); }
    }

    /// <exclude />
    [ManuscriptProperty("Variable source", IsSource = true,
      VariableTargets = new[] { nameof(Background) })]
    public string? BackgroundSource
    {
      // Bound to the whole Background gradient; resolving it also rewrites the mirrored
      // BackgroundColor entry in the store.
      get { return m_backgroundSource; }
      set { SetProperty(ref m_backgroundSource, value); }
    }

    /// <exclude />
    [ManuscriptProperty("Variable source", IsSource = true,
      VariableTargets = new[] { nameof(BorderColor) })]
    public string? BorderColorSource
    {
      // When this names a variable that does not exist, resolution clears the source and keeps the
      // stored BorderColor.
      get { return m_borderColorSource; }
      set { SetProperty(ref m_borderColorSource, value); }
    }

    /// <exclude />
    [ManuscriptProperty("Variable source", IsSource = true,
      VariableTargets = new[] { nameof(BorderWidth) })]
    public string? BorderWidthSource
    {
      // Ties BorderWidth to a variable; the resolver converts the variable's value to a double.
      get { return m_borderWidthSource; }
      set { SetProperty(ref m_borderWidthSource, value); }
    }

    /// <exclude />
    [ManuscriptProperty("Variable source", IsSource = true,
      VariableTargets = new[] { nameof(BorderRounding) })]
    public string? BorderRoundingSource
    {
      // Ties BorderRounding to a variable; the resolver converts the variable's value to a bool.
      get { return m_borderRoundingSource; }
      set { SetProperty(ref m_borderRoundingSource, value); }
    }

    /// <exclude />
    [ManuscriptProperty("Variable source", IsSource = true,
      VariableTargets = new[] { nameof(Margin) })]
    public string? MarginSource
    {
      // Ties Margin to a variable; the resolver converts the variable's value to a double.
      get { return m_marginSource; }
      set { SetProperty(ref m_marginSource, value); }
    }

    /// <exclude />
    [ManuscriptProperty("Variable source", IsSource = true,
      VariableTargets = new[] { nameof(HorizontalAlignment) })]
    public string? HorizontalAlignmentSource
    {
      // Ties HorizontalAlignment to a variable; the resolver converts the variable's value to
      // ContentAlignment.
      get { return m_horizontalAlignmentSource; }
      set { SetProperty(ref m_horizontalAlignmentSource, value); }
    }

    /// <exclude />
    [ManuscriptProperty("Variable source", IsSource = true,
      VariableTargets = new[] { nameof(VerticalAlignment) })]
    public string? VerticalAlignmentSource
    {
      // Ties VerticalAlignment to a variable and is independent of HorizontalAlignmentSource.
      get { return m_verticalAlignmentSource; }
      set { SetProperty(ref m_verticalAlignmentSource, value); }
    }

    /// <exclude />
    [ManuscriptProperty("Variable source", IsSource = true,
      VariableTargets = new[] { nameof(ArrowStyle) })]
    public string? ArrowStyleSource
    {
      // Ties ArrowStyle to a variable; the resolver converts the variable's value to the
      // ArrowStyle enum.
      get { return m_arrowStyleSource; }
      set { SetProperty(ref m_arrowStyleSource, value); }
    }

    /// <exclude />
    [ManuscriptProperty("Variable source", IsSource = true,
      VariableTargets = new[] { nameof(ArrowHeadSize) })]
    public string? ArrowHeadSizeSource
    {
      // Ties ArrowHeadSize to a variable; the resolver converts the variable's value to an int.
      get { return m_arrowHeadSizeSource; }
      set { SetProperty(ref m_arrowHeadSizeSource, value); }
    }

    #endregion
  }
}
