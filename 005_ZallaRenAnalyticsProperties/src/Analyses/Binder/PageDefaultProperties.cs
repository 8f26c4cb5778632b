/*
 * Defines a page-level properties class that adds fourteen boolean "use custom" flags on top of
 * PageTemplateProperties. Each flag is kept in a private field and written through the inherited
 * UpdateProperty, together with its own name as a string literal. ApplyTo lets the base class copy
 * its values first, then copies each flag to the target when the target is also a
 * PageDefaultProperties and the optional filter accepts that flag's name.
 * LoadRecordFromStoreGenerated runs the base load and then fills each flag from the store,
 * converting non-bool values, or falls back to an IPropertyDefault default or to false; at the end
 * it notifies IManuscriptPropertiesState when the instance implements it. A static constructor
 * registers ApplyVariablesGenerated with ManuscriptUtilities for this type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
  /// <summary>
  /// This class declares only the on/off flags that say whether a document uses its own value for
  /// each setting. The setting values themselves are not declared here. Each flag is handled the
  /// same way by the property, ApplyTo and the loader.
  /// </summary>
  public class PageDefaultProperties : PageTemplateProperties
  {
    /// <summary>
    /// Creates an instance of PageDefaultProperties.
    /// </summary>
    public PageDefaultProperties()
      : this(new TextDefaultProperties(), new TextDefaultProperties(), new ChartTextDefaultProperties())
    {
    }

    /// <summary>
    /// Derived types can use this constructor to hand their own header, footer and chart text
    /// templates to the base class. The public constructor above supplies two new
    /// TextDefaultProperties and one new ChartTextDefaultProperties.
    /// </summary>
    protected PageDefaultProperties(TextDefaultProperties headerTemplate, TextDefaultProperties footerTemplate, ChartTextDefaultProperties chartTextTemplate)
      : base(headerTemplate, footerTemplate, chartTextTemplate)
    {
    }

    /// <summary>
    /// Every flag starts out false. This matches Default = false on its attribute and the final
    /// fallback in LoadRecordFromStoreGenerated, so a new instance, an attribute-driven default and
    /// a load with no default all agree.
    /// </summary>
    private bool m_useCustomZoomFactor;
    /// <summary>
    /// Gets and sets a flag indicating whether the individual document should use a custom ZoomFactor value.
    /// </summary>
    [ManuscriptProperty("Use custom zoom factor", Default = false, IsPinning = true)]
    public bool UseCustomZoomFactor
    {
      get { return m_useCustomZoomFactor; }
      // The literal passed to UpdateProperty is the same text that ApplyTo hands to the filter and
      // that the loader uses for the store and default lookups. A renamed property must have all
      // of these literals changed with it, or the paths will refer to the flag by different names.
      set { UpdateProperty(ref m_useCustomZoomFactor, value, "UseCustomZoomFactor"); }
    }

    private bool m_useCustomMargin;
    /// <summary>
    /// Gets and sets a flag indicating whether the individual document should use a custom Margin value.
    /// </summary>
    [ManuscriptProperty("Use custom spacing", Default = false, IsPinning = true)]
    public bool UseCustomMargin
    {
      get { return m_useCustomMargin; }
      // Writing the flag goes through UpdateProperty in the same way as every other flag here.
      // Assignments made by ApplyTo and by the loader therefore take the same route as a direct
      // assignment by a caller.
      set { UpdateProperty(ref m_useCustomMargin, value, "UseCustomMargin"); }
    }

    private bool m_useCustomPadding;
    /// <summary>
    /// Gets and sets a flag indicating whether the individual document should use a custom Padding value.
    /// </summary>
    [ManuscriptProperty("Use custom spacing", Default = false, IsPinning = true)]
    public bool UseCustomPadding
    {
      get { return m_useCustomPadding; }
      set { UpdateProperty(ref m_useCustomPadding, value, "UseCustomPadding"); }
    }

    /// <summary>
    /// This flag and UseCustomMargin are separate fields with separate names. Setting one never
    /// changes the other, and ApplyTo and the loader treat each one on its own.
    /// </summary>
    private bool m_useCustomPageMargin;
    /// <summary>
    /// Gets and sets a flag indicating whether the individual document should use a custom PageMargin value.
    /// </summary>
    [ManuscriptProperty("Use custom margin", Default = false, IsPinning = true)]
    public bool UseCustomPageMargin
    {
      get { return m_useCustomPageMargin; }
      set { UpdateProperty(ref m_useCustomPageMargin, value, "UseCustomPageMargin"); }
    }

    private bool m_useCustomBackgroundColor;
    /// <summary>
    /// Gets and sets a flag indicating whether the individual document should use a custom BackgroundColor value.
    /// </summary>
    [ManuscriptProperty("Use custom background color", Default = false, IsPinning = true)]
    public bool UseCustomBackgroundColor
    {
      get { return m_useCustomBackgroundColor; }
      set { UpdateProperty(ref m_useCustomBackgroundColor, value, "UseCustomBackgroundColor"); }
    }

    private bool m_useCustomScaleToFit;
    /// <summary>
    /// Gets and sets a flag indicating whether the individual document should use a custom ScaleToFit value.
    /// </summary>
    [ManuscriptProperty("Use custom scale to fit", Default = false, IsPinning = true)]
    public bool UseCustomScaleToFit
    {
      get { return m_useCustomScaleToFit; }
      set { UpdateProperty(ref m_useCustomScaleToFit, value, "UseCustomScaleToFit"); }
    }

    private bool m_useCustomFixedLayout;
    /// <summary>
    /// Gets and sets a flag indicating whether the individual document should use a custom FixedLayout value.
    /// </summary>
    [ManuscriptProperty("Use custom fixed layout", Default = false, IsPinning = true)]
    public bool UseCustomFixedLayout
    {
      get { return m_useCustomFixedLayout; }
      set { UpdateProperty(ref m_useCustomFixedLayout, value, "UseCustomFixedLayout"); }
    }

    /// <summary>
    /// The three ChartText flags and the four grid flags after them are handled exactly like the
    /// page-level flags above. Enabling one of them, such as the width flag, does not touch height
    /// or distance.
    /// </summary>
    private bool m_useCustomChartTextWidth;
    /// <summary>
    /// Gets and sets a flag indicating whether the individual document should use a custom ChartText.Width value.
    /// </summary>
    [ManuscriptProperty("Use custom width", Default = false, IsPinning = true)]
    public bool UseCustomChartTextWidth
    {
      get { return m_useCustomChartTextWidth; }
      set { UpdateProperty(ref m_useCustomChartTextWidth, value, "UseCustomChartTextWidth"); }
    }

    private bool m_useCustomChartTextHeight;
    /// <summary>
    /// Gets and sets a flag indicating whether the individual document should use a custom ChartText.Height value.
    /// </summary>
    [ManuscriptProperty("Use custom height", Default = false, IsPinning = true)]
    public bool UseCustomChartTextHeight
    {
      get { return m_useCustomChartTextHeight; }
      set { UpdateProperty(ref m_useCustomChartTextHeight, value, "UseCustomChartTextHeight"); }
    }

    private bool m_useCustomChartTextDistance;
    /// <summary>
    /// Gets and sets a flag indicating whether the individual document should use a custom ChartText.Distance value.
    /// </summary>
    [ManuscriptProperty("Use custom distance", Default = false, IsPinning = true)]
    public bool UseCustomChartTextDistance
    {
      get { return m_useCustomChartTextDistance; }
      set { UpdateProperty(ref m_useCustomChartTextDistance, value, "UseCustomChartTextDistance"); }
    }

    private bool m_useCustomInnerGridColor;
    /// <summary>
    /// Gets and sets a flag indicating whether the individual document should use a custom ChartText.InnerGridColor value.
    /// </summary>
    [ManuscriptProperty("Use custom inner grid color", Default = false, IsPinning = true)]
    public bool UseCustomInnerGridColor
    {
      get { return m_useCustomInnerGridColor; }
      set { UpdateProperty(ref m_useCustomInnerGridColor, value, "UseCustomInnerGridColor"); }
    }

    private bool m_useCustomOuterGridColor;
    /// <summary>
    /// Gets and sets a flag indicating whether the individual document should use a custom ChartText.OuterGridColor value.
    /// </summary>
    [ManuscriptProperty("Use custom outer grid color", Default = false, IsPinning = true)]
    public bool UseCustomOuterGridColor
    {
      get { return m_useCustomOuterGridColor; }
      set { UpdateProperty(ref m_useCustomOuterGridColor, value, "UseCustomOuterGridColor"); }
    }

    private bool m_useCustomInnerGridWidth;
    /// <summary>
    /// Gets and sets a flag indicating whether the individual document should use a custom ChartText.InnerGridWidth value.
    /// </summary>
    [ManuscriptProperty("Use custom inner grid width", Default = false, IsPinning = true)]
    public bool UseCustomInnerGridWidth
    {
      get { return m_useCustomInnerGridWidth; }
      set { UpdateProperty(ref m_useCustomInnerGridWidth, value, "UseCustomInnerGridWidth"); }
    }

    private bool m_useCustomOuterGridWidth;
    /// <summary>
    /// Gets and sets a flag indicating whether the individual document should use a custom ChartText.OuterGridWidth value.
    /// </summary>
    [ManuscriptProperty("Use custom outer grid width", Default = false, IsPinning = true)]
    public bool UseCustomOuterGridWidth
    {
      get { return m_useCustomOuterGridWidth; }
      set { UpdateProperty(ref m_useCustomOuterGridWidth, value, "UseCustomOuterGridWidth"); }
    }

    /// <summary>
    /// The runtime runs a static constructor once per type, before the first instance is created or
    /// any static member is used. The registration below is therefore in place before any
    /// PageDefaultProperties object exists.
    /// </summary>
    static PageDefaultProperties()
    {
      // Hands the private ApplyVariablesGenerated method to ManuscriptUtilities under the
      // PageDefaultProperties type argument. From then on, ManuscriptUtilities can reach that
      // method for this type even though the method is private.
      ManuscriptUtilities.RegisterApplyVariables<PageDefaultProperties>(ApplyVariablesGenerated);
    }

    /// <summary>
    /// Applies this instances properties to target using filter.
    /// </summary>
    /// <param name="target">The properties to be updated.</param>
    /// <param name="recordFactory">The factory producing individual document records.</param>
    /// <param name="filter">A method to run per property in determening whether to apply, or null to apply everthing.</param>
    public override void ApplyTo(PageTemplateProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
    {
      // A null target is rejected before base.ApplyTo is called. Neither the inherited values nor
      // any flag is copied in that case.
      if (target == null)
      {
        throw new ArgumentNullException("target");
      }

      //Apply parent properties.
      base.ApplyTo(target, recordFactory, filter);

      // The filter always receives this instance, the source, and never the target. A filter that
      // inspects its first argument therefore sees the object being copied from.
      var source = this;
      // The as-cast yields null when the target is some other PageTemplateProperties subtype. Such
      // a target still gets the base properties from the call above, but none of these flags.
      var analysisProperties = target as PageDefaultProperties;

      if (analysisProperties == null)
      {
        // Returning here comes after the base copy, so a target of a different subtype is left
        // partly updated: it holds the inherited values, and it has no flags to set.
        return;
      }

      // Each flag is tested on its own, in declaration order, and the filter is called once per
      // flag. A null filter copies all fourteen flags. For example, with a filter (obj, name) =>
      // name.Contains("Grid"), only InnerGridColor, OuterGridColor, InnerGridWidth and
      // OuterGridWidth are copied, and the other ten keep their current values on the target.
      if (filter == null || filter(source, "UseCustomZoomFactor"))
      {
        // The value is written through the target's setter, so the target's own UpdateProperty
        // runs for this name. It runs even when the value is the same as before. Whatever
        // UpdateProperty does with an unchanged value decides whether anything is raised.
        analysisProperties.UseCustomZoomFactor = source.UseCustomZoomFactor;
      }
      if (filter == null || filter(source, "UseCustomMargin"))
      {
        analysisProperties.UseCustomMargin = source.UseCustomMargin;
      }
      if (filter == null || filter(source, "UseCustomPadding"))
      {
        analysisProperties.UseCustomPadding = source.UseCustomPadding;
      }
      if (filter == null || filter(source, "UseCustomPageMargin"))
      {
        analysisProperties.UseCustomPageMargin = source.UseCustomPageMargin;
      }
      if (filter == null || filter(source, "UseCustomBackgroundColor"))
      {
        // A filter rejection here leaves the target's UseCustomBackgroundColor exactly as it was.
        // It is not reset to false.
        analysisProperties.UseCustomBackgroundColor = source.UseCustomBackgroundColor;
      }
      if (filter == null || filter(source, "UseCustomScaleToFit"))
      {
        analysisProperties.UseCustomScaleToFit = source.UseCustomScaleToFit;
      }
      if (filter == null || filter(source, "UseCustomFixedLayout"))
      {
        analysisProperties.UseCustomFixedLayout = source.UseCustomFixedLayout;
      }
      // Only the flag is copied here. Any chart text width value carried by the templates is dealt
      // with, if at all, by the base.ApplyTo call above.
      if (filter == null || filter(source, "UseCustomChartTextWidth"))
      {
        analysisProperties.UseCustomChartTextWidth = source.UseCustomChartTextWidth;
      }
      if (filter == null || filter(source, "UseCustomChartTextHeight"))
      {
        analysisProperties.UseCustomChartTextHeight = source.UseCustomChartTextHeight;
      }
      if (filter == null || filter(source, "UseCustomChartTextDistance"))
      {
        analysisProperties.UseCustomChartTextDistance = source.UseCustomChartTextDistance;
      }
      // The grid color and grid width flags are independent of one another. For example, a filter
      // that accepts only names ending in "Color" copies the two color flags and leaves both width
      // flags untouched.
      if (filter == null || filter(source, "UseCustomInnerGridColor"))
      {
        analysisProperties.UseCustomInnerGridColor = source.UseCustomInnerGridColor;
      }
      if (filter == null || filter(source, "UseCustomOuterGridColor"))
      {
        analysisProperties.UseCustomOuterGridColor = source.UseCustomOuterGridColor;
      }
      if (filter == null || filter(source, "UseCustomInnerGridWidth"))
      {
        analysisProperties.UseCustomInnerGridWidth = source.UseCustomInnerGridWidth;
      }
      if (filter == null || filter(source, "UseCustomOuterGridWidth"))
      {
        // This is the last flag, and no final notification follows in ApplyTo. This differs from
        // LoadRecordFromStoreGenerated, which ends by calling DoneSettingPropertiesFromSet.
        analysisProperties.UseCustomOuterGridWidth = source.UseCustomOuterGridWidth;
      }
    }

    /// <summary>
    /// This method is only reached through the registration in the static constructor. It delegates
    /// everything to ManuscriptUtilities.ApplyVariables with PageTemplateProperties as the type
    /// argument, and it names none of the flags declared in this class.
    /// </summary>
    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
      ManuscriptUtilities.ApplyVariables(typeof(PageTemplateProperties), __store, __variables, __converter);
    }

    /// <summary>
    /// Populates this instance's properties from the specified store.
    /// </summary>
    protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
      // The base class loads first, so the inherited properties are already filled when the flag
      // blocks below run. Each block below touches only its own flag and does not read any other.
      base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

      #region UseCustomZoomFactor

      // A null result from the store, whatever its cause, sends control to the default branch. Any
      // non-null value is used, even when it is not a bool.
      var store_UseCustomZoomFactor = __store.GetPropertyObject("UseCustomZoomFactor");
      if (store_UseCustomZoomFactor != null)
      {
        // A boxed bool is unboxed and assigned directly. Any other type, such as a string "true"
        // or an integer, goes to __converter.ChangeType<bool>, so the conversion rules and any
        // failure come from that converter.
        if (store_UseCustomZoomFactor is bool)
        {
          bool UseCustomZoomFactor = (bool)store_UseCustomZoomFactor;
          this.UseCustomZoomFactor = UseCustomZoomFactor;
        }
        else
        {
          // If the converter throws, the exception leaves the method at this point. Flags after
          // this one keep their previous values, and DoneSettingPropertiesFromSet is not called.
          this.UseCustomZoomFactor = __converter.ChangeType<bool>(store_UseCustomZoomFactor);
        }
      }
      else
      {
        // The cast is made again in every block. If neither this class nor a subclass implements
        // IPropertyDefault, defaultProp is null and the flag falls through to false.
        var defaultProp = this as IPropertyDefault;
        if (defaultProp != null && defaultProp.HasDefaultValue("UseCustomZoomFactor"))
        {
          object defaultValue = defaultProp.GetDefaultValue("UseCustomZoomFactor");
          if (defaultValue is bool)
          {
            bool _defaultValue = (bool)defaultValue;
            this.UseCustomZoomFactor = _defaultValue;
          }
          else if (defaultValue != null)
          {
            // When HasDefaultValue is true but GetDefaultValue returns null, neither branch runs.
            // The flag then keeps whatever value it held before the load, instead of being reset.
            this.UseCustomZoomFactor = __converter.ChangeType<bool>(defaultValue);
          }
        }
        else
        {
          // With no default available, the flag is set to false whatever its current value. A load
          // therefore overwrites the flag unless the null-default case above applies.
          this.UseCustomZoomFactor = false;
        }
      }

      #endregion // UseCustomZoomFactor

      #region UseCustomMargin

      // UseCustomMargin follows the same order as UseCustomZoomFactor: the stored value first,
      // then a registered default, then false. For example, a stored boxed true gives true, and an
      // absent value with no default gives false.
      var store_UseCustomMargin = __store.GetPropertyObject("UseCustomMargin");
      if (store_UseCustomMargin != null)
      {
        if (store_UseCustomMargin is bool)
        {
          bool UseCustomMargin = (bool)store_UseCustomMargin;
          this.UseCustomMargin = UseCustomMargin;
        }
        else
        {
          this.UseCustomMargin = __converter.ChangeType<bool>(store_UseCustomMargin);
        }
      }
      else
      {
        var defaultProp = this as IPropertyDefault;
        if (defaultProp != null && defaultProp.HasDefaultValue("UseCustomMargin"))
        {
          object defaultValue = defaultProp.GetDefaultValue("UseCustomMargin");
          if (defaultValue is bool)
          {
            bool _defaultValue = (bool)defaultValue;
            this.UseCustomMargin = _defaultValue;
          }
          else if (defaultValue != null)
          {
            // A non-bool default such as the string "false" goes through the same converter as a
            // non-bool stored value, so both paths share the same conversion rules.
            this.UseCustomMargin = __converter.ChangeType<bool>(defaultValue);
          }
        }
        else
        {
          this.UseCustomMargin = false;
        }
      }

      #endregion // UseCustomMargin

      #region UseCustomPadding

      // Trace for UseCustomPadding: the store returns null, and
      // HasDefaultValue("UseCustomPadding") is true with a boxed false. The bool branch below
      // assigns false. If the default were the integer 1, it would go to the converter instead.
      var store_UseCustomPadding = __store.GetPropertyObject("UseCustomPadding");
      if (store_UseCustomPadding != null)
      {
        if (store_UseCustomPadding is bool)
        {
          bool UseCustomPadding = (bool)store_UseCustomPadding;
          this.UseCustomPadding = UseCustomPadding;
        }
        else
        {
          this.UseCustomPadding = __converter.ChangeType<bool>(store_UseCustomPadding);
        }
      }
      else
      {
        var defaultProp = this as IPropertyDefault;
        if (defaultProp != null && defaultProp.HasDefaultValue("UseCustomPadding"))
        {
          object defaultValue = defaultProp.GetDefaultValue("UseCustomPadding");
          if (defaultValue is bool)
          {
            bool _defaultValue = (bool)defaultValue;
            this.UseCustomPadding = _defaultValue;
          }
          else if (defaultValue != null)
          {
            this.UseCustomPadding = __converter.ChangeType<bool>(defaultValue);
          }
        }
        else
        {
          this.UseCustomPadding = false;
        }
      }

      #endregion // UseCustomPadding

      #region UseCustomPageMargin

      // UseCustomPageMargin is looked up under its own literal name, so a stored UseCustomMargin
      // value has no effect on it.
      var store_UseCustomPageMargin = __store.GetPropertyObject("UseCustomPageMargin");
      if (store_UseCustomPageMargin != null)
      {
        if (store_UseCustomPageMargin is bool)
        {
          bool UseCustomPageMargin = (bool)store_UseCustomPageMargin;
          this.UseCustomPageMargin = UseCustomPageMargin;
        }
        else
        {
          this.UseCustomPageMargin = __converter.ChangeType<bool>(store_UseCustomPageMargin);
        }
      }
      else
      {
        var defaultProp = this as IPropertyDefault;
        if (defaultProp != null && defaultProp.HasDefaultValue("UseCustomPageMargin"))
        {
          object defaultValue = defaultProp.GetDefaultValue("UseCustomPageMargin");
          if (defaultValue is bool)
          {
            bool _defaultValue = (bool)defaultValue;
            this.UseCustomPageMargin = _defaultValue;
          }
          else if (defaultValue != null)
          {
            this.UseCustomPageMargin = __converter.ChangeType<bool>(defaultValue);
          }
        }
        else
        {
          this.UseCustomPageMargin = false;
        }
      }

      #endregion // UseCustomPageMargin

      #region UseCustomBackgroundColor

      // Each assignment in these blocks goes through UpdateProperty, just as a caller's assignment
      // would. Anything UpdateProperty raises therefore happens once per flag, during the load.
      var store_UseCustomBackgroundColor = __store.GetPropertyObject("UseCustomBackgroundColor");
      if (store_UseCustomBackgroundColor != null)
      {
        if (store_UseCustomBackgroundColor is bool)
        {
          bool UseCustomBackgroundColor = (bool)store_UseCustomBackgroundColor;
          this.UseCustomBackgroundColor = UseCustomBackgroundColor;
        }
        else
        {
          this.UseCustomBackgroundColor = __converter.ChangeType<bool>(store_UseCustomBackgroundColor);
        }
      }
      else
      {
        var defaultProp = this as IPropertyDefault;
        if (defaultProp != null && defaultProp.HasDefaultValue("UseCustomBackgroundColor"))
        {
          object defaultValue = defaultProp.GetDefaultValue("UseCustomBackgroundColor");
          if (defaultValue is bool)
          {
            bool _defaultValue = (bool)defaultValue;
            this.UseCustomBackgroundColor = _defaultValue;
          }
          else if (defaultValue != null)
          {
            this.UseCustomBackgroundColor = __converter.ChangeType<bool>(defaultValue);
          }
        }
        else
        {
          this.UseCustomBackgroundColor = false;
        }
      }

      #endregion // UseCustomBackgroundColor

      #region UseCustomScaleToFit

      // The value is read from the store parameter passed in, and this instance is only written
      // to.
      var store_UseCustomScaleToFit = __store.GetPropertyObject("UseCustomScaleToFit");
      if (store_UseCustomScaleToFit != null)
      {
        if (store_UseCustomScaleToFit is bool)
        {
          bool UseCustomScaleToFit = (bool)store_UseCustomScaleToFit;
          this.UseCustomScaleToFit = UseCustomScaleToFit;
        }
        else
        {
          this.UseCustomScaleToFit = __converter.ChangeType<bool>(store_UseCustomScaleToFit);
        }
      }
      else
      {
        var defaultProp = this as IPropertyDefault;
        if (defaultProp != null && defaultProp.HasDefaultValue("UseCustomScaleToFit"))
        {
          object defaultValue = defaultProp.GetDefaultValue("UseCustomScaleToFit");
          if (defaultValue is bool)
          {
            bool _defaultValue = (bool)defaultValue;
            this.UseCustomScaleToFit = _defaultValue;
          }
          else if (defaultValue != null)
          {
            this.UseCustomScaleToFit = __converter.ChangeType<bool>(defaultValue);
          }
        }
        else
        {
          this.UseCustomScaleToFit = false;
        }
      }

      #endregion // UseCustomScaleToFit

      #region UseCustomFixedLayout

      // If the converter fails for this flag, the seven flags already loaded keep their new values
      // and the seven after it keep their old ones.
      var store_UseCustomFixedLayout = __store.GetPropertyObject("UseCustomFixedLayout");
      if (store_UseCustomFixedLayout != null)
      {
        if (store_UseCustomFixedLayout is bool)
        {
          bool UseCustomFixedLayout = (bool)store_UseCustomFixedLayout;
          this.UseCustomFixedLayout = UseCustomFixedLayout;
        }
        else
        {
          this.UseCustomFixedLayout = __converter.ChangeType<bool>(store_UseCustomFixedLayout);
        }
      }
      else
      {
        var defaultProp = this as IPropertyDefault;
        if (defaultProp != null && defaultProp.HasDefaultValue("UseCustomFixedLayout"))
        {
          object defaultValue = defaultProp.GetDefaultValue("UseCustomFixedLayout");
          if (defaultValue is bool)
          {
            bool _defaultValue = (bool)defaultValue;
            this.UseCustomFixedLayout = _defaultValue;
          }
          else if (defaultValue != null)
          {
            this.UseCustomFixedLayout = __converter.ChangeType<bool>(defaultValue);
          }
        }
        else
        {
          this.UseCustomFixedLayout = false;
        }
      }

      #endregion // UseCustomFixedLayout

      #region UseCustomChartTextWidth

      // The three ChartText flag blocks are loaded one after another in declaration order. Nothing
      // in the load depends on that order, because no block reads another flag.
      var store_UseCustomChartTextWidth = __store.GetPropertyObject("UseCustomChartTextWidth");
      if (store_UseCustomChartTextWidth != null)
      {
        if (store_UseCustomChartTextWidth is bool)
        {
          bool UseCustomChartTextWidth = (bool)store_UseCustomChartTextWidth;
          this.UseCustomChartTextWidth = UseCustomChartTextWidth;
        }
        else
        {
          this.UseCustomChartTextWidth = __converter.ChangeType<bool>(store_UseCustomChartTextWidth);
        }
      }
      else
      {
        var defaultProp = this as IPropertyDefault;
        if (defaultProp != null && defaultProp.HasDefaultValue("UseCustomChartTextWidth"))
        {
          object defaultValue = defaultProp.GetDefaultValue("UseCustomChartTextWidth");
          if (defaultValue is bool)
          {
            bool _defaultValue = (bool)defaultValue;
            this.UseCustomChartTextWidth = _defaultValue;
          }
          else if (defaultValue != null)
          {
            this.UseCustomChartTextWidth = __converter.ChangeType<bool>(defaultValue);
          }
        }
        else
        {
          this.UseCustomChartTextWidth = false;
        }
      }

      #endregion // UseCustomChartTextWidth

      #region UseCustomChartTextHeight

      // UseCustomChartTextHeight is looked up separately from the width flag, so a store can hold
      // one without the other. The missing one then takes its default or false.
      var store_UseCustomChartTextHeight = __store.GetPropertyObject("UseCustomChartTextHeight");
      if (store_UseCustomChartTextHeight != null)
      {
        if (store_UseCustomChartTextHeight is bool)
        {
          bool UseCustomChartTextHeight = (bool)store_UseCustomChartTextHeight;
          this.UseCustomChartTextHeight = UseCustomChartTextHeight;
        }
        else
        {
          this.UseCustomChartTextHeight = __converter.ChangeType<bool>(store_UseCustomChartTextHeight);
        }
      }
      else
      {
        var defaultProp = this as IPropertyDefault;
        if (defaultProp != null && defaultProp.HasDefaultValue("UseCustomChartTextHeight"))
        {
          object defaultValue = defaultProp.GetDefaultValue("UseCustomChartTextHeight");
          if (defaultValue is bool)
          {
            bool _defaultValue = (bool)defaultValue;
            this.UseCustomChartTextHeight = _defaultValue;
          }
          else if (defaultValue != null)
          {
            this.UseCustomChartTextHeight = __converter.ChangeType<bool>(defaultValue);
          }
        }
        else
        {
          this.UseCustomChartTextHeight = false;
        }
      }

      #endregion // UseCustomChartTextHeight

      #region UseCustomChartTextDistance

      // Trace for UseCustomChartTextDistance: the store returns the string "True". It is not a
      // bool, so the converter decides the result, and an unconvertible string makes the load stop
      // here.
      var store_UseCustomChartTextDistance = __store.GetPropertyObject("UseCustomChartTextDistance");
      if (store_UseCustomChartTextDistance != null)
      {
        if (store_UseCustomChartTextDistance is bool)
        {
          bool UseCustomChartTextDistance = (bool)store_UseCustomChartTextDistance;
          this.UseCustomChartTextDistance = UseCustomChartTextDistance;
        }
        else
        {
          this.UseCustomChartTextDistance = __converter.ChangeType<bool>(store_UseCustomChartTextDistance);
        }
      }
      else
      {
        var defaultProp = this as IPropertyDefault;
        if (defaultProp != null && defaultProp.HasDefaultValue("UseCustomChartTextDistance"))
        {
          object defaultValue = defaultProp.GetDefaultValue("UseCustomChartTextDistance");
          if (defaultValue is bool)
          {
            bool _defaultValue = (bool)defaultValue;
            this.UseCustomChartTextDistance = _defaultValue;
          }
          else if (defaultValue != null)
          {
            this.UseCustomChartTextDistance = __converter.ChangeType<bool>(defaultValue);
          }
        }
        else
        {
          this.UseCustomChartTextDistance = false;
        }
      }

      #endregion // UseCustomChartTextDistance

      #region UseCustomInnerGridColor

      // The four grid flag blocks repeat the same three-step fallback. Only the literal name
      // differs between them.
      var store_UseCustomInnerGridColor = __store.GetPropertyObject("UseCustomInnerGridColor");
      if (store_UseCustomInnerGridColor != null)
      {
        if (store_UseCustomInnerGridColor is bool)
        {
          bool UseCustomInnerGridColor = (bool)store_UseCustomInnerGridColor;
          this.UseCustomInnerGridColor = UseCustomInnerGridColor;
        }
        else
        {
          this.UseCustomInnerGridColor = __converter.ChangeType<bool>(store_UseCustomInnerGridColor);
        }
      }
      else
      {
        var defaultProp = this as IPropertyDefault;
        if (defaultProp != null && defaultProp.HasDefaultValue("UseCustomInnerGridColor"))
        {
          object defaultValue = defaultProp.GetDefaultValue("UseCustomInnerGridColor");
          if (defaultValue is bool)
          {
            bool _defaultValue = (bool)defaultValue;
            this.UseCustomInnerGridColor = _defaultValue;
          }
          else if (defaultValue != null)
          {
            this.UseCustomInnerGridColor = __converter.ChangeType<bool>(defaultValue);
          }
        }
        else
        {
          this.UseCustomInnerGridColor = false;
        }
      }

      #endregion // UseCustomInnerGridColor

      #region UseCustomOuterGridColor

      // As in every block, a stored value takes priority over any registered default. A default is
      // consulted only when the store returns null.
      var store_UseCustomOuterGridColor = __store.GetPropertyObject("UseCustomOuterGridColor");
      if (store_UseCustomOuterGridColor != null)
      {
        if (store_UseCustomOuterGridColor is bool)
        {
          bool UseCustomOuterGridColor = (bool)store_UseCustomOuterGridColor;
          this.UseCustomOuterGridColor = UseCustomOuterGridColor;
        }
        else
        {
          this.UseCustomOuterGridColor = __converter.ChangeType<bool>(store_UseCustomOuterGridColor);
        }
      }
      else
      {
        var defaultProp = this as IPropertyDefault;
        if (defaultProp != null && defaultProp.HasDefaultValue("UseCustomOuterGridColor"))
        {
          object defaultValue = defaultProp.GetDefaultValue("UseCustomOuterGridColor");
          if (defaultValue is bool)
          {
            bool _defaultValue = (bool)defaultValue;
            this.UseCustomOuterGridColor = _defaultValue;
          }
          else if (defaultValue != null)
          {
            this.UseCustomOuterGridColor = __converter.ChangeType<bool>(defaultValue);
          }
        }
        else
        {
          this.UseCustomOuterGridColor = false;
        }
      }

      #endregion // UseCustomOuterGridColor

      #region UseCustomInnerGridWidth

      // UseCustomInnerGridWidth is looked up under its own name. A stored grid color flag has no
      // effect on it.
      var store_UseCustomInnerGridWidth = __store.GetPropertyObject("UseCustomInnerGridWidth");
      if (store_UseCustomInnerGridWidth != null)
      {
        if (store_UseCustomInnerGridWidth is bool)
        {
          bool UseCustomInnerGridWidth = (bool)store_UseCustomInnerGridWidth;
          this.UseCustomInnerGridWidth = UseCustomInnerGridWidth;
        }
        else
        {
          this.UseCustomInnerGridWidth = __converter.ChangeType<bool>(store_UseCustomInnerGridWidth);
        }
      }
      else
      {
        var defaultProp = this as IPropertyDefault;
        if (defaultProp != null && defaultProp.HasDefaultValue("UseCustomInnerGridWidth"))
        {
          object defaultValue = defaultProp.GetDefaultValue("UseCustomInnerGridWidth");
          if (defaultValue is bool)
          {
            bool _defaultValue = (bool)defaultValue;
            this.UseCustomInnerGridWidth = _defaultValue;
          }
          else if (defaultValue != null)
          {
            this.UseCustomInnerGridWidth = __converter.ChangeType<bool>(defaultValue);
          }
        }
        else
        {
          this.UseCustomInnerGridWidth = false;
        }
      }

      #endregion // UseCustomInnerGridWidth

      #region UseCustomOuterGridWidth

      // The final flag block. Only after it completes does DoneSettingPropertiesFromSet run,
      // through a null-conditional call, so an instance that does not implement
      // IManuscriptPropertiesState skips that step.
      var store_UseCustomOuterGridWidth = __store.GetPropertyObject("UseCustomOuterGridWidth");
      if (store_UseCustomOuterGridWidth != null)
      {
        if (store_UseCustomOuterGridWidth is bool)
        {
          bool UseCustomOuterGridWidth = (bool)store_UseCustomOuterGridWidth;
          this.UseCustomOuterGridWidth = UseCustomOuterGridWidth;
        }
        else
        {
          this.UseCustomOuterGridWidth = __converter.ChangeType<bool>(store_UseCustomOuterGridWidth);
        }
      }
      else
      {
        // The IPropertyDefault check here behaves the same as in the first block. A class without
        // that interface gets false for this flag as well.
        var defaultProp = this as IPropertyDefault;
        if (defaultProp != null && defaultProp.HasDefaultValue("UseCustomOuterGridWidth"))
        {
          object defaultValue = defaultProp.GetDefaultValue("UseCustomOuterGridWidth");
          if (defaultValue is bool)
          {
            bool _defaultValue = (bool)defaultValue;
            this.UseCustomOuterGridWidth = _defaultValue;
          }
          else if (defaultValue != null)
          {
            // A converter result is assigned straight through the setter, with no further range or
            // value check after conversion.
            this.UseCustomOuterGridWidth = __converter.ChangeType<bool>(defaultValue);
          }
        }
        else
        {
          // After this assignment, every one of the fourteen flags has been set from the store,
          // from a default or to false. The only exception is a flag whose registered default was
          // null, which keeps its earlier value.
          this.UseCustomOuterGridWidth = false;
        }
      }

      #endregion // UseCustomOuterGridWidth

      (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
  }
}
