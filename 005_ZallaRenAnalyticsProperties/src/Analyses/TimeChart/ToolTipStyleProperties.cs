/*
 * Holds the tooltip style settings for a time chart: seven scalar values with defaults, a
 * variable-source string for each scalar, and four nested text-property objects (Title,
 * PointInTime, Value, Description). Scalar setters go through UpdateProperty with the property's
 * own name. The nested objects have no setters, so they are fixed at construction and later filled
 * in place. ApplyTo copies one instance onto another in a fixed order: scalar values, then their
 * source strings, then each nested object through ManuscriptUtilities.ApplyProperties2. An
 * optional filter can skip any of these by name.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
  [ManuscriptGenerator]
  [CLSCompliant(false)]
  public partial class ToolTipStyleProperties
    : PropertyChangedBase, IGeneratedApplyProperties<ToolTipStyleProperties>
  {
    /// <summary>
    /// These initial values match the Default given in each property's ManuscriptProperty
    /// attribute: 3, White, 3, Black, false, 1 and Right.
    /// </summary>
    private double m_margin = 3d;
    private Color m_backgroundColor = Colors.White;
    private double m_descriptionAndValueMargin = 3d;
    private Color m_borderColor = Colors.Black;
    private bool m_borderRounding;
    private double m_borderWidth = 1d;
    private HorizontalAlignment m_valueHorizontalAlignment = HorizontalAlignment.Right;
    /// <summary>
    /// Source strings start as null, which means no variable is bound to the matching scalar.
    /// </summary>
    private string m_valueHorizontalAlignmentSource;
    private string m_marginSource;
    private string m_descriptionAndValueMarginSource;
    private string m_backgroundColorSource;
    private string m_borderColorSource;
    private string m_borderRoundingSource;
    private string m_borderWidthSource;
    /// <summary>
    /// Builds fresh instances of the three nested objects the protected constructor accepts. Title
    /// is not among them; its own initializer creates it.
    /// </summary>
    public ToolTipStyleProperties()
      : this(new ToolTipPointInTimeTextProperties(), new ToolTipDescriptionTextProperties(), new ToolTipValueTextProperties())
    {
    }

    /// <summary>
    /// Created by the initializer rather than passed to the protected constructor, so a derived
    /// type cannot supply its own Title instance.
    /// </summary>
    [ManuscriptNestedProperty]
    public ToolTipTextProperties Title { get; } = new ToolTipTextProperties();

    /// <summary>
    /// Lets derived types pass subclasses of these three nested objects. Nothing is checked for
    /// null here; a null one only fails later in ApplyTo with an ArgumentException.
    /// </summary>
    protected ToolTipStyleProperties(
      ToolTipPointInTimeTextProperties pointInTime,
      ToolTipDescriptionTextProperties description,
      ToolTipValueTextProperties value)
    {
      this.PointInTime = pointInTime;
      this.Description = description;
      this.Value = value;
    }

    [ManuscriptNestedProperty]
    public ToolTipPointInTimeTextProperties PointInTime { get; }

    [ManuscriptNestedProperty]
    public ToolTipValueTextProperties Value { get; }

    [ManuscriptProperty("Value text horizontal alignment", Default = HorizontalAlignment.Right)]
    public HorizontalAlignment ValueHorizontalAlignment
    {
      get
      {
        return this.m_valueHorizontalAlignment;
      }
      set
      {
        // The name passed here is the same string ApplyTo gives the filter for this property.
        this.UpdateProperty<HorizontalAlignment>(ref this.m_valueHorizontalAlignment, value, nameof (ValueHorizontalAlignment));
      }
    }

    [ManuscriptNestedProperty]
    public ToolTipDescriptionTextProperties Description { get; }

    [ManuscriptProperty("ToolTip Margin", Default = 3d)]
    public double Margin
    {
      get
      {
        return this.m_margin;
      }
      set
      {
        this.UpdateProperty<double>(ref this.m_margin, value, nameof (Margin));
      }
    }

    [ManuscriptProperty("ToolTip description and value Margin", Default = 3d)]
    public double DescriptionAndValueMargin
    {
      get
      {
        return this.m_descriptionAndValueMargin;
      }
      set
      {
        this.UpdateProperty<double>(ref this.m_descriptionAndValueMargin, value, nameof (DescriptionAndValueMargin));
      }
    }

    [ManuscriptProperty("ToolTip Background color", Default = "White")]
    public Color BackgroundColor
    {
      get
      {
        return this.m_backgroundColor;
      }
      set
      {
        this.UpdateProperty<Color>(ref this.m_backgroundColor, value, nameof (BackgroundColor));
      }
    }

    [ManuscriptProperty("ToolTip border color", Default = "Black")]
    public Color BorderColor
    {
      get
      {
        return this.m_borderColor;
      }
      set
      {
        this.UpdateProperty<Color>(ref this.m_borderColor, value, nameof (BorderColor));
      }
    }

    [ManuscriptProperty("ToolTip border rounding", Default = false)]
    public bool BorderRounding
    {
      get
      {
        return this.m_borderRounding;
      }
      set
      {
        this.UpdateProperty<bool>(ref this.m_borderRounding, value, nameof (BorderRounding));
      }
    }

    [ManuscriptProperty("ToolTip border width", Default = 1d)]
    public double BorderWidth
    {
      get
      {
        return this.m_borderWidth;
      }
      set
      {
        this.UpdateProperty<double>(ref this.m_borderWidth, value, nameof (BorderWidth));
      }
    }

    /// <summary>
    /// Non-generic entry point. A target of another type makes the cast throw InvalidCastException.
    /// A null target passes the cast and is rejected by ApplyTo.
    /// </summary>
    void IGeneratedApplyProperties.ApplyPropertiesToTarget(
      object target,
      IRecordFactory recordFactory,
      Func<object, string, bool> filter)
    {
      this.ApplyTo((ToolTipStyleProperties) target, recordFactory, filter);
    }

    /// <summary>
    /// Copies this instance onto target. The filter is called with this source object and a
    /// property name; a false result skips that property, and a null filter copies everything. For
    /// example, a filter that only accepts "Margin" and "Title" copies the margin and hands Title
    /// on with the same filter. Every other scalar, source and nested object is left unchanged.
    /// </summary>
    public virtual void ApplyTo(
      ToolTipStyleProperties target,
      IRecordFactory recordFactory,
      Func<object, string, bool> filter = null)
    {
      if (target == null)
        throw new ArgumentNullException(nameof (target));
      if (filter == null || filter((object) this, "ValueHorizontalAlignment"))
        target.ValueHorizontalAlignment = this.ValueHorizontalAlignment;
      if (filter == null || filter((object) this, "Margin"))
        target.Margin = this.Margin;
      if (filter == null || filter((object) this, "DescriptionAndValueMargin"))
        target.DescriptionAndValueMargin = this.DescriptionAndValueMargin;
      if (filter == null || filter((object) this, "BackgroundColor"))
        target.BackgroundColor = this.BackgroundColor;
      if (filter == null || filter((object) this, "BorderColor"))
        target.BorderColor = this.BorderColor;
      if (filter == null || filter((object) this, "BorderRounding"))
        target.BorderRounding = this.BorderRounding;
      if (filter == null || filter((object) this, "BorderWidth"))
        target.BorderWidth = this.BorderWidth;
      // Source strings are copied as plain values after all scalars. No variable lookup happens
      // here.
      if (filter == null || filter((object) this, "ValueHorizontalAlignmentSource"))
        target.ValueHorizontalAlignmentSource = this.ValueHorizontalAlignmentSource;
      if (filter == null || filter((object) this, "MarginSource"))
        target.MarginSource = this.MarginSource;
      if (filter == null || filter((object) this, "DescriptionAndValueMarginSource"))
        target.DescriptionAndValueMarginSource = this.DescriptionAndValueMarginSource;
      if (filter == null || filter((object) this, "BackgroundColorSource"))
        target.BackgroundColorSource = this.BackgroundColorSource;
      if (filter == null || filter((object) this, "BorderColorSource"))
        target.BorderColorSource = this.BorderColorSource;
      if (filter == null || filter((object) this, "BorderRoundingSource"))
        target.BorderRoundingSource = this.BorderRoundingSource;
      if (filter == null || filter((object) this, "BorderWidthSource"))
        target.BorderWidthSource = this.BorderWidthSource;
      // Nested objects have no setters and cannot be replaced, so their values are copied into the
      // target's existing instance. A null instance on either side throws ArgumentException
      // instead of being skipped.
      if (filter == null || filter((object) this, "PointInTime"))
      {
        ToolTipPointInTimeTextProperties pointInTime = this.PointInTime;
        if (pointInTime == null)
          throw new ArgumentException("Nested property 'PointInTime' in source must not be null.");
        ToolTipPointInTimeTextProperties pointInTime2 = target.PointInTime;
        if (pointInTime2 == null)
          throw new ArgumentException("Nested target property 'PointInTime' must not be null because it does not have a setter.");
        // The same recordFactory and filter are passed down unchanged; this method does not use
        // recordFactory itself.
        ManuscriptUtilities.ApplyProperties2<ToolTipPointInTimeTextProperties>(pointInTime, pointInTime2, recordFactory, filter);
      }
      if (filter == null || filter((object) this, "Value"))
      {
        ToolTipValueTextProperties toolTipValueTextProperties = this.Value;
        if (toolTipValueTextProperties == null)
          throw new ArgumentException("Nested property 'Value' in source must not be null.");
        ToolTipValueTextProperties properties = target.Value;
        if (properties == null)
          throw new ArgumentException("Nested target property 'Value' must not be null because it does not have a setter.");
        ManuscriptUtilities.ApplyProperties2<ToolTipValueTextProperties>(toolTipValueTextProperties, properties, recordFactory, filter);
      }
      if (filter == null || filter((object) this, "Title"))
      {
        ToolTipTextProperties toolTipTextProperties = this.Title;
        if (toolTipTextProperties == null)
          throw new ArgumentException("Nested property 'Title' in source must not be null.");
        ToolTipTextProperties properties = target.Title;
        if (properties == null)
          throw new ArgumentException("Nested target property 'Title' must not be null because it does not have a setter.");
        ManuscriptUtilities.ApplyProperties2<ToolTipTextProperties>(toolTipTextProperties, properties, recordFactory, filter);
      }
      // Description is handled last and uses an early return instead of a guarded block. Any code
      // added after this point would run only when the filter accepts Description.
      if (filter != null)
      {
        if (!filter((object) this, "Description"))
          return;
      }
      ToolTipDescriptionTextProperties descriptionTextProperties = this.Description;
      if (descriptionTextProperties == null)
        throw new ArgumentException("Nested property 'Description' in source must not be null.");
      ToolTipDescriptionTextProperties properties1 = target.Description;
      if (properties1 == null)
        throw new ArgumentException("Nested target property 'Description' must not be null because it does not have a setter.");
      ManuscriptUtilities.ApplyProperties2<ToolTipDescriptionTextProperties>(descriptionTextProperties, properties1, recordFactory, filter);
    }
  }
}
