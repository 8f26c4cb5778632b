/*
 * Holds the settings for a time chart's major grid lines: color, width, dash style and visibility.
 * Changes go through PropertyChangedBase. Each of the four values has a Source string that can
 * bind it to a document variable. The ApplyVariablesGenerated callback, registered by the static
 * constructor, resolves sources starting with Variable\ and writes converted values into a
 * ManuscriptPropertiesBase store. LoadRecordFromStoreGenerated then reads that store into the
 * properties, with fallbacks matching the attribute defaults, and ApplyTo copies values and
 * sources to another instance under an optional filter. The explicit interface members only
 * forward to the virtual methods, so overrides in derived types run on both paths.
 */
using System;
using System.Windows.Media;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
  /// <summary>
  /// The major grid lines properties.
  /// </summary>
  [ManuscriptGenerator]
  [CLSCompliant(false)]
  public class MajorGridLinesProperties :
    PropertyChangedBase,
    IGeneratedApplyProperties<MajorGridLinesProperties>,
    IGeneratedLoadRecord
  {
    /// <summary>
    /// Gets or sets the color of the major line.
    /// </summary>
    /// <value>
    /// The color of the major line.
    /// </value>
    [ManuscriptProperty("Grid line color", Default = "White")]
    public Color MajorLineColor
    {
      get
      {
        return m_majorLineColor;
      }
      set
      {
        base.UpdateProperty(ref m_majorLineColor, value, nameof(MajorLineColor));
      }
    }


    /// <summary>
    /// Gets or sets the width of the major line.
    /// </summary>
    /// <value>
    /// The width of the major line.
    /// </value>
    [ManuscriptProperty("Grid line width", Default = 1)]
    public double MajorLineWidth
    {
      get
      {
        return m_majorLineWidth;
      }
      set
      {
        base.UpdateProperty(ref m_majorLineWidth, value, nameof(MajorLineWidth));
      }
    }


    /// <summary>
    /// Gets or sets the major line dash style.
    /// </summary>
    /// <value>
    /// The major line dash style.
    /// </value>
    [ManuscriptProperty("Grid line dash style")]
    public LineDashStyle MajorLineDashStyle
    {
      get
      {
        return m_majorLineDashStyle;
      }
      set
      {
        base.UpdateProperty(ref m_majorLineDashStyle, value, nameof(MajorLineDashStyle));
      }
    }


    /// <summary>
    /// Gets or sets a value indicating whether [show major grid lines].
    /// </summary>
    /// <value>
    /// <c>true</c> if [show major grid lines]; otherwise, <c>false</c>.
    /// </value>
    [ManuscriptProperty("Show grid lines", Default = true)]
    public bool ShowMajorGridLines
    {
      get
      {
        return m_showMajorGridLines;
      }
      set
      {
        base.UpdateProperty(ref m_showMajorGridLines, value, nameof(ShowMajorGridLines));
      }
    }

    /// <summary>
    /// Registers the variable callback once for this type; unlike MainTitleProperties, the callback
    /// makes no base-type ApplyVariables call and handles only the four properties declared here.
    /// </summary>
    static MajorGridLinesProperties()
    {
      ManuscriptUtilities
        .RegisterApplyVariables<MajorGridLinesProperties>(ApplyVariablesGenerated);
    }

    //
    // IApplyProperties

    void IGeneratedApplyProperties.ApplyPropertiesToTarget(
      object target,
      IRecordFactory recordFactory,
      Func<object, string, bool> filter)
    {
      // Direct cast: a non-null target of another type throws InvalidCastException, while a null
      // target passes the cast and is then rejected by ApplyTo with ArgumentNullException.
      this.ApplyTo((MajorGridLinesProperties)target, recordFactory, filter);
    }

    /// <summary>
    /// Virtual so derived types can copy extra properties; copies the four values and then the four
    /// Source strings, each only when the filter is null or returns true for this instance and the
    /// property name.
    /// </summary>
    public virtual void ApplyTo(MajorGridLinesProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
    {
      if (target == null)
      {
        throw new System.ArgumentNullException("target");
      }

      // Example: a filter returning true only for ShowMajorGridLines copies visibility alone and
      // leaves the target's color, width, dash style and all sources unchanged.
      if (filter == null || filter(this, nameof(MajorLineColor)))
      {
        target.MajorLineColor = this.MajorLineColor;
      }

      if (filter == null || filter(this, nameof(MajorLineWidth)))
      {
        target.MajorLineWidth = this.MajorLineWidth;
      }

      if (filter == null || filter(this, nameof(MajorLineDashStyle)))
      {
        target.MajorLineDashStyle = this.MajorLineDashStyle;
      }

      if (filter == null || filter(this, nameof(ShowMajorGridLines)))
      {
        target.ShowMajorGridLines = this.ShowMajorGridLines;
      }

      // Copying the sources gives the target the same variable bindings as this instance.
      if (filter == null || filter(this, nameof(MajorLineColorSource)))
      {
        target.MajorLineColorSource = this.MajorLineColorSource;
      }

      if (filter == null || filter(this, nameof(MajorLineWidthSource)))
      {
        target.MajorLineWidthSource = this.MajorLineWidthSource;
      }

      if (filter == null || filter(this, nameof(MajorLineDashStyleSource)))
      {
        target.MajorLineDashStyleSource = this.MajorLineDashStyleSource;
      }

      if (filter == null || filter(this, nameof(ShowMajorGridLinesSource)))
      {
        target.ShowMajorGridLinesSource = this.ShowMajorGridLinesSource;
      }
    }

    // ApplyVariables
    //

    private static void ApplyVariablesGenerated(
      ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store,
      System.Collections.Generic.IReadOnlyDictionary<string, ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables,
      ZallaRen.Common.IConverter __converter)
    {
      {
        // Each block below works on the store only: it reads a property's source and, if it starts
        // with Variable\ under an ordinal comparison, uses the full string as the dictionary key.
        var sourceName = __store.GetProperty<string>(@"MajorLineColorSource", null);

        if (sourceName != null
          && sourceName.StartsWith(@"Variable\", StringComparison.Ordinal))
        {
          ZallaRen.AnalyticsProperties.Analyses.DocumentVariable _variable;

          if (!__variables.TryGetValue(sourceName, out _variable))
          {
            // No variable with that key: the binding is dropped by nulling MajorLineColorSource in
            // the store, and the stored MajorLineColor is left as it was.
            __store.StoreProperty(@"MajorLineColorSource", null);
          }
          else
          {
            // The variable is asked for a Color; a null answer leaves the store untouched.
            var propertyValue = _variable.ValueFromField(
              typeof(System.Windows.Media.Color),
              null);

            if (propertyValue != null)
            {
              // Values that are not already a Color are passed through __converter.ChangeType
              // before being stored; typed values are stored directly.
              if (!(propertyValue is System.Windows.Media.Color))
              {
                propertyValue = __converter.ChangeType(
                  typeof(System.Windows.Media.Color),
                  propertyValue);
              }

              __store.StoreProperty(@"MajorLineColor", propertyValue);
            }
          }
        }
      }

      {
        // Width follows the same pattern with double as the target type.
        var sourceName = __store.GetProperty<string>(@"MajorLineWidthSource", null);

        if (sourceName != null
          && sourceName.StartsWith(@"Variable\", StringComparison.Ordinal))
        {
          ZallaRen.AnalyticsProperties.Analyses.DocumentVariable _variable;

          if (!__variables.TryGetValue(sourceName, out _variable))
          {
            __store.StoreProperty(@"MajorLineWidthSource", null);
          }
          else
          {
            var propertyValue = _variable.ValueFromField(
              typeof(double),
              null);

            if (propertyValue != null)
            {
              // Example: if the variable yields the string "2", it is not a double, so
              // ChangeType(typeof(double), "2") is called and its result stored under
              // MajorLineWidth; a boxed 2.0 would be stored directly.
              if (!(propertyValue is double))
              {
                propertyValue = __converter.ChangeType(
                  typeof(double),
                  propertyValue);
              }

              __store.StoreProperty(@"MajorLineWidth", propertyValue);
            }
          }
        }
      }

      {
        // Dash style follows the same pattern with LineDashStyle as the target type.
        var sourceName = __store.GetProperty<string>(@"MajorLineDashStyleSource", null);

        if (sourceName != null
          && sourceName.StartsWith(@"Variable\", StringComparison.Ordinal))
        {
          ZallaRen.AnalyticsProperties.Analyses.DocumentVariable _variable;

          if (!__variables.TryGetValue(sourceName, out _variable))
          {
            __store.StoreProperty(@"MajorLineDashStyleSource", null);
          }
          else
          {
            var propertyValue = _variable.ValueFromField(
              typeof(ZallaRen.AnalyticsProperties.Analyses.LineDashStyle),
              null);

            if (propertyValue != null)
            {
              if (!(propertyValue is ZallaRen.AnalyticsProperties.Analyses.LineDashStyle))
              {
                propertyValue = __converter.ChangeType(
                  typeof(ZallaRen.AnalyticsProperties.Analyses.LineDashStyle),
                  propertyValue);
              }

              __store.StoreProperty(@"MajorLineDashStyle", propertyValue);
            }
          }
        }
      }

      {
        // Visibility follows the same pattern with bool as the target type.
        var sourceName = __store.GetProperty<string>(@"ShowMajorGridLinesSource", null);

        if (sourceName != null
          && sourceName.StartsWith(@"Variable\", StringComparison.Ordinal))
        {
          ZallaRen.AnalyticsProperties.Analyses.DocumentVariable _variable;

          if (!__variables.TryGetValue(sourceName, out _variable))
          {
            __store.StoreProperty(@"ShowMajorGridLinesSource", null);
          }
          else
          {
            var propertyValue = _variable.ValueFromField(
              typeof(bool),
              null);

            if (propertyValue != null)
            {
              if (!(propertyValue is bool))
              {
                propertyValue = __converter.ChangeType(
                  typeof(bool),
                  propertyValue);
              }

              __store.StoreProperty(@"ShowMajorGridLines", propertyValue);
            }
          }
        }
      }
    }

    // LoadRecordFromStore
    //

    void IGeneratedLoadRecord.LoadRecordFromStore(
      ManuscriptPropertiesBase __store,
      ZallaRen.Common.IConverter __converter,
      IRecordFactory __factory)
    {
      // Explicit interface entry point; forwards to the virtual method, so overrides also run when
      // called through IGeneratedLoadRecord.
      this.LoadRecordFromStoreGenerated(
        __store,
        __converter,
        __factory);
    }

    /// <summary>
    /// Loads the four values, then the four sources, from the store, and finally signals
    /// IManuscriptPropertiesState if this instance implements it.
    /// </summary>
    protected virtual void LoadRecordFromStoreGenerated(
      ManuscriptPropertiesBase __store,
      ZallaRen.Common.IConverter __converter,
      IRecordFactory __factory)
    {
      {
        // Order for MajorLineColor: a stored value, converted unless already a Color; otherwise an
        // IPropertyDefault default; otherwise the text White through the converter.
        var propertyValue = __store.GetPropertyObject(
          @"MajorLineColor");

        if (propertyValue != null)
        {
          if (propertyValue is System.Windows.Media.Color)
          {
            var typedValue = (System.Windows.Media.Color)propertyValue;

            this.MajorLineColor = typedValue;
          }
          else
          {
            this.MajorLineColor = __converter.ChangeType<System.Windows.Media.Color>(
              propertyValue);
          }
        }
        else
        {
          var propertyDefault = (this as ZallaRen.AnalyticsProperties.IPropertyDefault);

          if (propertyDefault != null
            && propertyDefault.HasDefaultValue(@"MajorLineColor"))
          {
            var defaultValue = propertyDefault.GetDefaultValue(
              @"MajorLineColor");

            // If IPropertyDefault reports a default that is null, neither branch assigns, and
            // MajorLineColor keeps its current value, initially Colors.White.
            if (defaultValue is System.Windows.Media.Color)
            {
              var typedValue = (System.Windows.Media.Color)defaultValue;

              this.MajorLineColor = typedValue;
            }
            else if (defaultValue != null)
            {
              this.MajorLineColor = __converter.ChangeType<System.Windows.Media.Color>(
                defaultValue);
            }
          }
          else
          {
            // Converts the text White instead of using Colors.White, mirroring the attribute's
            // Default string; the resulting Color comes from the converter.
            this.MajorLineColor = __converter.ChangeType<System.Windows.Media.Color>(@"White");
          }
        }
      }

      {
        var propertyValue = __store.GetPropertyObject(
          @"MajorLineWidth");

        if (propertyValue != null)
        {
          if (propertyValue is double)
          {
            var typedValue = (double)propertyValue;

            this.MajorLineWidth = typedValue;
          }
          else
          {
            this.MajorLineWidth = __converter.ChangeType<double>(
              propertyValue);
          }
        }
        else
        {
          var propertyDefault = (this as ZallaRen.AnalyticsProperties.IPropertyDefault);

          if (propertyDefault != null
            && propertyDefault.HasDefaultValue(@"MajorLineWidth"))
          {
            var defaultValue = propertyDefault.GetDefaultValue(
              @"MajorLineWidth");

            if (defaultValue is double)
            {
              var typedValue = (double)defaultValue;

              this.MajorLineWidth = typedValue;
            }
            else if (defaultValue != null)
            {
              this.MajorLineWidth = __converter.ChangeType<double>(
                defaultValue);
            }
          }
          else
          {
            // 1D mirrors Default = 1 on the attribute and the field initializer.
            this.MajorLineWidth = 1D;
          }
        }
      }

      {
        var propertyValue = __store.GetPropertyObject(
          @"MajorLineDashStyle");

        if (propertyValue != null)
        {
          if (propertyValue is ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)
          {
            var typedValue = (ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)propertyValue;

            this.MajorLineDashStyle = typedValue;
          }
          else
          {
            this.MajorLineDashStyle = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(
              propertyValue);
          }
        }
        else
        {
          var propertyDefault = (this as ZallaRen.AnalyticsProperties.IPropertyDefault);

          if (propertyDefault != null
            && propertyDefault.HasDefaultValue(@"MajorLineDashStyle"))
          {
            var defaultValue = propertyDefault.GetDefaultValue(
              @"MajorLineDashStyle");

            if (defaultValue is ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)
            {
              var typedValue = (ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)defaultValue;

              this.MajorLineDashStyle = typedValue;
            }
            else if (defaultValue != null)
            {
              this.MajorLineDashStyle = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(
                defaultValue);
            }
          }
          else
          {
            // The attribute declares no Default for dash style, so the last fallback asks the
            // converter to create a LineDashStyle value and casts the result.
            this.MajorLineDashStyle = (ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)__converter.CreateType(
              typeof(ZallaRen.AnalyticsProperties.Analyses.LineDashStyle));
          }
        }
      }

      {
        var propertyValue = __store.GetPropertyObject(
          @"ShowMajorGridLines");

        if (propertyValue != null)
        {
          if (propertyValue is bool)
          {
            var typedValue = (bool)propertyValue;

            this.ShowMajorGridLines = typedValue;
          }
          else
          {
            this.ShowMajorGridLines = __converter.ChangeType<bool>(
              propertyValue);
          }
        }
        else
        {
          var propertyDefault = (this as ZallaRen.AnalyticsProperties.IPropertyDefault);

          if (propertyDefault != null
            && propertyDefault.HasDefaultValue(@"ShowMajorGridLines"))
          {
            var defaultValue = propertyDefault.GetDefaultValue(
              @"ShowMajorGridLines");

            if (defaultValue is bool)
            {
              var typedValue = (bool)defaultValue;

              this.ShowMajorGridLines = typedValue;
            }
            else if (defaultValue != null)
            {
              this.ShowMajorGridLines = __converter.ChangeType<bool>(
                defaultValue);
            }
          }
          else
          {
            // true mirrors Default = true and the field initializer, so grid lines show unless the
            // store or IPropertyDefault supplies another value.
            this.ShowMajorGridLines = true;
          }
        }
      }

      {
        // Sources have no default: an absent entry sets null, which leaves the property unbound,
        // and non-string entries are converted to string.
        var propertyValue = __store.GetPropertyObject(
          @"MajorLineColorSource");

        if (propertyValue != null)
        {
          var typedValue = propertyValue as string;

          if (typedValue != null)
          {
            this.MajorLineColorSource = typedValue;
          }
          else
          {
            this.MajorLineColorSource = __converter.ChangeType<string>(
              propertyValue);
          }
        }
        else
        {
          this.MajorLineColorSource = null;
        }
      }

      {
        var propertyValue = __store.GetPropertyObject(
          @"MajorLineWidthSource");

        if (propertyValue != null)
        {
          var typedValue = propertyValue as string;

          if (typedValue != null)
          {
            this.MajorLineWidthSource = typedValue;
          }
          else
          {
            this.MajorLineWidthSource = __converter.ChangeType<string>(
              propertyValue);
          }
        }
        else
        {
          this.MajorLineWidthSource = null;
        }
      }

      {
        var propertyValue = __store.GetPropertyObject(
          @"MajorLineDashStyleSource");

        if (propertyValue != null)
        {
          var typedValue = propertyValue as string;

          if (typedValue != null)
          {
            this.MajorLineDashStyleSource = typedValue;
          }
          else
          {
            this.MajorLineDashStyleSource = __converter.ChangeType<string>(
              propertyValue);
          }
        }
        else
        {
          this.MajorLineDashStyleSource = null;
        }
      }

      {
        var propertyValue = __store.GetPropertyObject(
          @"ShowMajorGridLinesSource");

        if (propertyValue != null)
        {
          var typedValue = propertyValue as string;

          if (typedValue != null)
          {
            this.ShowMajorGridLinesSource = typedValue;
          }
          else
          {
            this.ShowMajorGridLinesSource = __converter.ChangeType<string>(
              propertyValue);
          }
        }
        else
        {
          this.ShowMajorGridLinesSource = null;
        }
      }

      (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }

    //
    // Source properties

    [ManuscriptProperty("Variable source", VariableTargets = new[] { "MajorLineColor" }, IsSource = true)]
    public string MajorLineColorSource
    {
      get
      {
        return m_majorLineColorSource;
      }
      set
      {
        base.SetProperty(ref m_majorLineColorSource, value, nameof(MajorLineColorSource));
      }
    }

    /// <summary>
    /// Each Source property is flagged IsSource and names in VariableTargets the value property a
    /// variable may set; these setters use SetProperty, while the value properties use
    /// UpdateProperty.
    /// </summary>
    [ManuscriptProperty("Variable source", VariableTargets = new[] { "MajorLineWidth" }, IsSource = true)]
    public string MajorLineWidthSource
    {
      get
      {
        return m_majorLineWidthSource;
      }
      set
      {
        base.SetProperty(ref m_majorLineWidthSource, value, nameof(MajorLineWidthSource));
      }
    }

    [ManuscriptProperty("Variable source", VariableTargets = new[] { "MajorLineDashStyle" }, IsSource = true)]
    public string MajorLineDashStyleSource
    {
      get
      {
        return m_majorLineDashStyleSource;
      }
      set
      {
        base.SetProperty(ref m_majorLineDashStyleSource, value, nameof(MajorLineDashStyleSource));
      }
    }

    [ManuscriptProperty("Variable source", VariableTargets = new[] { "ShowMajorGridLines" }, IsSource = true)]
    public string ShowMajorGridLinesSource
    {
      get
      {
        return m_showMajorGridLinesSource;
      }
      set
      {
        base.SetProperty(ref m_showMajorGridLinesSource, value, nameof(ShowMajorGridLinesSource));
      }
    }

    /// <summary>
    /// Initializers give the same values as the load fallbacks, so an instance never loaded from a
    /// store already has White, width 1 and visible lines.
    /// </summary>
    Color m_majorLineColor = Colors.White;
    double m_majorLineWidth = 1D;
    bool m_showMajorGridLines = true;
    /// <summary>
    /// Dash style has no initializer, so it holds the default value of LineDashStyle until it is
    /// set or loaded.
    /// </summary>
    Analyses.LineDashStyle m_majorLineDashStyle;
    /// <summary>
    /// Sources start null, meaning no variable binding until they are set or loaded.
    /// </summary>
    string m_majorLineColorSource;
    string m_majorLineWidthSource;
    string m_majorLineDashStyleSource;
    string m_showMajorGridLinesSource;
  }
}
