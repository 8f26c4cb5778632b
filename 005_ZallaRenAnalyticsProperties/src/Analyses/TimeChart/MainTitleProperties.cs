/*
 * Holds a chart's main title settings, a title mode and custom text, on top of the title font
 * properties of TitlePropertiesBase. Each value has a companion Source string. When that string
 * starts with Variable\, the registered ApplyVariablesGenerated callback resolves it against a
 * variable dictionary and writes the converted value into a ManuscriptPropertiesBase store.
 * LoadRecordFromStoreGenerated then reads the store back into the properties, falling back to
 * defaults. ApplyTo copies values and sources to another instance, optionally filtered by property
 * name. In all three steps the base type's properties are handled before this class's own.
 */
using System;
using System.Windows;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
  /// <summary>
  /// The main title properties.
  /// </summary>
  [ManuscriptGenerator]
  [CLSCompliant(false)]
  public class MainTitleProperties : TitlePropertiesBase
  {
    /// <summary>
    /// Passes bold weight and size 14D to the base constructor, so every main title is constructed
    /// with these font arguments.
    /// </summary>
    public MainTitleProperties()
      : base(FontWeights.Bold, 14D)
    {
    }

    /// <summary>
    /// The declared Default of Automatic is the same value LoadRecordFromStoreGenerated falls back
    /// to when the store holds no TitleMode and no IPropertyDefault default is available.
    /// </summary>
    [ManuscriptProperty("Main title mode", Default = ChartTitleMode.Automatic)]
    public ChartTitleMode TitleMode
    {
      get
      {
        return m_titleMode;
      }
      set
      {
        base.UpdateProperty(ref m_titleMode, value, nameof(TitleMode));
      }
    }

    /// <summary>
    /// Has no declared Default; loading from a store without a CustomTitle entry and without an
    /// IPropertyDefault default sets it to null.
    /// </summary>
    [ManuscriptProperty("Main title text")]
    public string CustomTitle
    {
      get
      {
        return m_customTitle;
      }
      set
      {
        base.UpdateProperty(ref m_customTitle, value, nameof(CustomTitle));
      }
    }

    private ChartTitleMode m_titleMode;
    private string m_customTitle;

    /// <summary>
    /// Runs once, before the first instance is created or a static member is used, and registers
    /// the callback under MainTitleProperties.
    /// </summary>
    static MainTitleProperties()
    {
      ManuscriptUtilities
        .RegisterApplyVariables<MainTitleProperties>(ApplyVariablesGenerated);
    }

    //
    // IApplyProperties

    /// <inheritdoc />
    public override void ApplyTo(FontPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
    {
      if (target == null)
      {
        throw new ArgumentNullException(nameof(target));
      }

      // Base font properties are copied first, even for targets that turn out not to be
      // MainTitleProperties.
      base.ApplyTo(target, recordFactory, filter);

      // The as cast yields null for any other FontPropertiesBase type, so such targets receive
      // only the base properties.
      var targetChart = target as MainTitleProperties;

      if (targetChart == null)
      {
        return;
      }

      // A null filter copies every property; otherwise filter(this, name) decides per property,
      // e.g. a filter returning false only for CustomTitle leaves the target's text untouched but
      // still copies TitleMode.
      if (filter == null || filter(this, nameof(TitleMode)))
      {
        targetChart.TitleMode = TitleMode;
      }

      if (filter == null || filter(this, nameof(CustomTitle)))
      {
        targetChart.CustomTitle = CustomTitle;
      }

      // The Source strings are copied as well, so the target carries the same variable references
      // as this instance.
      if (filter == null || filter(this, nameof(TitleModeSource)))
      {
        targetChart.TitleModeSource = TitleModeSource;
      }

      if (filter == null || filter(this, nameof(CustomTitleSource)))
      {
        targetChart.CustomTitleSource = CustomTitleSource;
      }
    }

    // ApplyVariables
    //

    private static void ApplyVariablesGenerated(
      ManuscriptPropertiesBase __store,
      System.Collections.Generic.IReadOnlyDictionary<string, Analyses.DocumentVariable> __variables,
      ZallaRen.Common.IConverter __converter)
    {
      // Variables bound to TitlePropertiesBase properties are applied to the store first; the two
      // blocks below then handle this class's properties, reading and writing only the store,
      // never instance fields.
      ManuscriptUtilities.ApplyVariables(
        typeof(TitlePropertiesBase),
        __store,
        __variables,
        __converter);

      {
        // Example: a stored TitleModeSource of Variable\Mode is looked up in the dictionary under
        // that full string, prefix included; a null source or one with another prefix is skipped,
        // and the prefix test is ordinal and case-sensitive.
        var sourceName = __store.GetProperty<string>(@"TitleModeSource", null);

        if (sourceName != null
          && sourceName.StartsWith(@"Variable\", StringComparison.Ordinal))
        {
          DocumentVariable _variable;

          if (!__variables.TryGetValue(sourceName, out _variable))
          {
            // An unknown variable unbinds the property by clearing its source in the store; the
            // stored TitleMode keeps whatever value it had.
            __store.StoreProperty(@"TitleModeSource", null);
          }
          else
          {
            // Asks the variable for a ChartTitleMode value; a null result leaves the stored
            // TitleMode as it was.
            var propertyValue = _variable.ValueFromField(
              typeof(ChartTitleMode),
              null);

            if (propertyValue != null)
            {
              // Only values not already a ChartTitleMode go through the converter; a typed value
              // is stored as is.
              if (!(propertyValue is ChartTitleMode))
              {
                propertyValue = __converter.ChangeType(
                  typeof(ChartTitleMode),
                  propertyValue);
              }

              // The resolved value overwrites TitleMode in the store, which
              // LoadRecordFromStoreGenerated reads back.
              __store.StoreProperty(@"TitleMode", propertyValue);
            }
          }
        }
      }

      {
        // Same steps for the custom text: a missing variable clears CustomTitleSource, and a
        // non-null value is converted to string if needed and stored under CustomTitle.
        var sourceName = __store.GetProperty<string>(@"CustomTitleSource", null);

        if (sourceName != null
          && sourceName.StartsWith(@"Variable\", StringComparison.Ordinal))
        {
          DocumentVariable _variable;

          if (!__variables.TryGetValue(sourceName, out _variable))
          {
            __store.StoreProperty(@"CustomTitleSource", null);
          }
          else
          {
            var propertyValue = _variable.ValueFromField(
              typeof(string),
              null);

            if (propertyValue != null)
            {
              if (!(propertyValue is string))
              {
                propertyValue = __converter.ChangeType(
                  typeof(string),
                  propertyValue);
              }

              __store.StoreProperty(@"CustomTitle", propertyValue);
            }
          }
        }
      }
    }

    // LoadRecordFromStore
    //

    protected override void LoadRecordFromStoreGenerated(
      ManuscriptPropertiesBase __store,
      ZallaRen.Common.IConverter __converter,
      IRecordFactory __factory)
    {
      // Base title properties are loaded before this class's own four values.
      base.LoadRecordFromStoreGenerated(
        __store,
        __converter,
        __factory);

      {
        // Resolution order for TitleMode: a stored value, converted unless already a
        // ChartTitleMode; otherwise an IPropertyDefault default if this instance provides one;
        // otherwise Automatic.
        var propertyValue = __store.GetPropertyObject(
          @"TitleMode");

        if (propertyValue != null)
        {
          if (propertyValue is ChartTitleMode)
          {
            var typedValue = (ChartTitleMode)propertyValue;

            this.TitleMode = typedValue;
          }
          else
          {
            this.TitleMode = __converter.ChangeType<ChartTitleMode>(
              propertyValue);
          }
        }
        else
        {
          // If IPropertyDefault reports a default that is null, no branch assigns, and TitleMode
          // keeps its current value.
          var propertyDefault = (this as IPropertyDefault);

          if (propertyDefault != null
            && propertyDefault.HasDefaultValue(@"TitleMode"))
          {
            var defaultValue = propertyDefault.GetDefaultValue(
              @"TitleMode");

            if (defaultValue is ChartTitleMode)
            {
              var typedValue = (ChartTitleMode)defaultValue;

              this.TitleMode = typedValue;
            }
            else if (defaultValue != null)
            {
              this.TitleMode = __converter.ChangeType<ChartTitleMode>(
                defaultValue);
            }
          }
          else
          {
            this.TitleMode = ChartTitleMode.Automatic;
          }
        }
      }

      {
        // CustomTitle resolves the same way but ends at null whenever neither the store nor
        // IPropertyDefault supplies a non-null value.
        var propertyValue = __store.GetPropertyObject(
          @"CustomTitle");

        if (propertyValue != null)
        {
          var typedValue = propertyValue as string;

          if (typedValue != null)
          {
            this.CustomTitle = typedValue;
          }
          else
          {
            this.CustomTitle = __converter.ChangeType<string>(
              propertyValue);
          }
        }
        else
        {
          var propertyDefault = (this as IPropertyDefault);

          if (propertyDefault != null
            && propertyDefault.HasDefaultValue(@"CustomTitle"))
          {
            var defaultValue = propertyDefault.GetDefaultValue(
              @"CustomTitle");

            var typedValue = defaultValue as string;

            if (typedValue != null)
            {
              this.CustomTitle = typedValue;
            }
            else if (defaultValue != null)
            {
              this.CustomTitle = __converter.ChangeType<string>(
                defaultValue);
            }
            else
            {
              this.CustomTitle = null;
            }
          }
          else
          {
            this.CustomTitle = null;
          }
        }
      }

      {
        // Source strings have no defaults: a missing store entry sets the source to null, and a
        // non-string entry is converted to string.
        var propertyValue = __store.GetPropertyObject(
          @"TitleModeSource");

        if (propertyValue != null)
        {
          var typedValue = propertyValue as string;

          if (typedValue != null)
          {
            this.TitleModeSource = typedValue;
          }
          else
          {
            this.TitleModeSource = __converter.ChangeType<string>(
              propertyValue);
          }
        }
        else
        {
          this.TitleModeSource = null;
        }
      }

      {
        var propertyValue = __store.GetPropertyObject(
          @"CustomTitleSource");

        if (propertyValue != null)
        {
          var typedValue = propertyValue as string;

          if (typedValue != null)
          {
            this.CustomTitleSource = typedValue;
          }
          else
          {
            this.CustomTitleSource = __converter.ChangeType<string>(
              propertyValue);
          }
        }
        else
        {
          this.CustomTitleSource = null;
        }
      }

      (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }

    //
    // Source properties

    [ManuscriptProperty("Variable source", VariableTargets = new[] { "TitleMode" }, IsSource = true)]
    public string TitleModeSource
    {
      get
      {
        return m_titleModeSource;
      }
      set
      {
        base.SetProperty(ref m_titleModeSource, value, nameof(TitleModeSource));
      }
    }

    /// <summary>
    /// Marked IsSource with CustomTitle as its VariableTargets entry, pairing this string with the
    /// property a variable may supply; TitleModeSource pairs with TitleMode the same way.
    /// </summary>
    [ManuscriptProperty("Variable source", VariableTargets = new[] { "CustomTitle" }, IsSource = true)]
    public string CustomTitleSource
    {
      get
      {
        return m_customTitleSource;
      }
      set
      {
        base.SetProperty(ref m_customTitleSource, value, nameof(CustomTitleSource));
      }
    }

    /// <summary>
    /// Hold the source string from the store; only values starting with Variable\ are resolved by
    /// ApplyVariablesGenerated, and other strings are kept but skipped by the variable pass.
    /// </summary>
    private string m_titleModeSource;
    private string m_customTitleSource;
  }
}
