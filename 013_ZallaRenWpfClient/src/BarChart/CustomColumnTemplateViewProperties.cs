/*
 * Presents a named column template from a BarChartViewProperties as editable view properties. Each
 * Actual value comes from the local property when its UseCustom flag is on or when no template was
 * found, and from the template otherwise. The constructor looks up the template on the bar chart
 * view by name, subscribes to it, and hands its Axis, Header, Footer and CellFont parts to the
 * four child views given to the base class. When the bar chart view replaces GraphColumnTemplate
 * or TextColumnTemplate, the private Template setter moves the subscription and the child
 * templates to the new object. Template changes, local value changes and flag changes are all
 * re-raised as notifications for the matching Actual property, so bindings re-read the resolved
 * value.
 */
namespace ZallaRen.WpfClient.BarChart
{
  using System;
  using System.ComponentModel;
  using System.Runtime.CompilerServices;
  using System.Windows;
  using ZallaRen.WpfClient.Analyses.BarChart;
  using ZallaRen.WpfClient.Utilities;

  public class CustomColumnTemplateViewProperties : CustomColumnTemplateProperties
  {
    /// <summary>
    /// Chooses the template in LookupTemplate. Only "CustomGraphColumnTemplate" and
    /// "CustomTextColumnTemplate" resolve to one; any other value leaves Template null.
    /// </summary>
    private readonly string m_name;
    /// <summary>
    /// Backing field for Template, and the object whose PropertyChanged event this instance is
    /// subscribed to.
    /// </summary>
    private ColumnTemplateProperties<AxisTemplateProperties<GridLineTemplateProperties>, GridLineTemplateProperties> m_template;

    /// <summary>
    /// The base receives a new axis view, two header views used as header and footer, and a cell
    /// font view, all tied to the same bar chart view. The *View properties below cast back to
    /// these types.
    /// </summary>
    public CustomColumnTemplateViewProperties(
      BarChartViewProperties barChartView,
      string name)
      : base(new CustomAxisTemplateViewProperties(barChartView),
             new CustomColumnHeaderTemplateViewProperties(barChartView),
             new CustomColumnHeaderTemplateViewProperties(barChartView),
             new CustomFontTemplateViewProperties(barChartView))
    {
      m_name = name;
      // Must be assigned before LookupTemplate runs, because the lookup reads the template from
      // BarChartView.
      this.BarChartView = barChartView;

      // The template is assigned directly to the field here, so the Template setter does not run
      // and nothing is raised during construction. The handler is attached to it below.
      m_template = LookupTemplate();

      if (m_template != null)
      {
        m_template.PropertyChanged += this.HandleTemplatePropertyChanged;

        // Child templates are set only when a template was found; with none, the child views keep
        // what the base construction gave them.
        this.AxisView.Template = m_template.Axis;
        this.HeaderView.Template = m_template.Header;
        this.FooterView.Template = m_template.Footer;
        this.CellFontView.Template = m_template.CellFont;
      }

      // Lets this view follow later replacements of the bar chart view's column templates.
      barChartView.PropertyChanged += this.HandleBarChartViewPropertyChanged;
    }

    /// <summary>
    /// The cast holds for the axis view created in the constructor; the same applies to the header,
    /// footer and cell font views below.
    /// </summary>
    public CustomAxisTemplateViewProperties AxisView
    {
      get { return (CustomAxisTemplateViewProperties)this.Axis; }
    }

    public CustomColumnHeaderTemplateViewProperties HeaderView
    {
      get { return (CustomColumnHeaderTemplateViewProperties)this.Header; }
    }

    public CustomColumnHeaderTemplateViewProperties FooterView
    {
      get { return (CustomColumnHeaderTemplateViewProperties)this.Footer; }
    }

    public CustomFontTemplateViewProperties CellFontView
    {
      get { return (CustomFontTemplateViewProperties)this.CellFont; }
    }

    /// <summary>
    /// Matches the name exactly and case-sensitively. For example, "CustomTextColumnTemplate"
    /// yields BarChartView.TextColumnTemplate, while a null or unknown name yields null.
    /// </summary>
    private ColumnTemplateProperties<AxisTemplateProperties<GridLineTemplateProperties>, GridLineTemplateProperties> LookupTemplate()
    {
      switch (m_name)
      {
        case "CustomGraphColumnTemplate":
          return this.BarChartView.GraphColumnTemplate;
        case "CustomTextColumnTemplate":
          return this.BarChartView.TextColumnTemplate;
        default:
          return null;
      }
    }

    /// <summary>
    /// Reacts to either template name, whatever m_name is. If the template that changed is not this
    /// view's, LookupTemplate returns the current template again and the setter's inequality check
    /// makes the call do nothing.
    /// </summary>
    private void HandleBarChartViewPropertyChanged(
      object sender,
      PropertyChangedEventArgs e)
    {
      string propertyName = e.PropertyName;

      if (propertyName == "GraphColumnTemplate" ||
          propertyName == "TextColumnTemplate")
      {
        this.Template = this.LookupTemplate();
      }
    }

    public BarChartViewProperties BarChartView
    {
      get;
      private set;
    }

    /// <summary>
    /// The setter is private, so only the bar chart view handler can change the template after
    /// construction.
    /// </summary>
    public ColumnTemplateProperties<AxisTemplateProperties<GridLineTemplateProperties>, GridLineTemplateProperties> Template
    {
      get { return m_template; }

      private set
      {
        if (m_template != value)
        {
          // Detaching from the old template first stops a replaced template from raising Actual
          // notifications on this view.
          if (m_template != null)
          {
            m_template.PropertyChanged -= this.HandleTemplatePropertyChanged;
          }

          m_template = value;

          if (m_template != null)
          {
            m_template.PropertyChanged += this.HandleTemplatePropertyChanged;

            this.AxisView.Template = value.Axis;
            this.HeaderView.Template = value.Header;
            this.FooterView.Template = value.Footer;
            this.CellFontView.Template = value.CellFont;
          }
          else
          {
            // With no template the child views are cleared too, so they stop resolving values from
            // the previous template's parts.
            this.AxisView.Template = null;
            this.HeaderView.Template = null;
            this.FooterView.Template = null;
            this.CellFontView.Template = null;
          }

          // An empty property name tells WPF bindings that every property may have changed, since
          // all Actual values can differ under a new template. It passes through the override's
          // default branch and adds no Actual notification. Template is then raised by name for
          // listeners that filter on it.
          this.OnPropertyChanged(string.Empty);
          this.OnPropertyChanged("Template");
        }
      }
    }

    /// <summary>
    /// Maps a template property name to this view's Actual property; for example, "BubbleSize"
    /// becomes "ActualBubbleSize". UseCustom names are skipped because this class has no Actual
    /// property for them. The notification is raised even when this view is using its local value,
    /// in which case the getter returns the same value again.
    /// </summary>
    private void HandleTemplatePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!e.PropertyName.StartsWith("UseCustom", StringComparison.OrdinalIgnoreCase))
      {
        this.OnPropertyChanged("Actual" + e.PropertyName);
      }
    }

    #region Public Properties

    /// <summary>
    /// Each Actual property below follows this pattern. The getter returns the local value when the
    /// UseCustom flag is set or Template is null, and the template's value otherwise. The setter
    /// acts only when the new value differs from the resolved one, and passes ChangeCustomProperty
    /// the current flag, a lambda that stores the local value and a lambda that turns the flag on.
    /// </summary>
    public TextAlignment ActualDefaultCellTextAlignment
    {
      get
      {
        if (this.UseCustomCellTextAlignment || this.Template == null)
        {
          return this.DefaultCellTextAlignment;
        }

        return this.Template.DefaultCellTextAlignment;
      }

      set
      {
        // Setting the value already shown, whether it came from the template or from the local
        // property, makes no call at all.
        if (this.ActualDefaultCellTextAlignment != value)
        {
          PropertiesBaseUtilities.ChangeCustomProperty(this,
            this.BarChartView,
            "DefaultCellTextAlignment",
            this.UseCustomCellTextAlignment,
            () => this.DefaultCellTextAlignment = value,
            () => this.UseCustomCellTextAlignment = true);
        }
      }
    }

    /// <summary>
    /// Shares the UseCustomMargin flag with ActualColumnMarginRight, so both margins switch between
    /// local and template values together.
    /// </summary>
    public double ActualColumnMarginLeft
    {
      get
      {
        if (this.UseCustomMargin || this.Template == null)
        {
          return this.ColumnMarginLeft;
        }

        return this.Template.ColumnMarginLeft;
      }

      set
      {
        // object.Equals boxes both doubles and compares them with Double.Equals, so NaN counts as
        // equal to NaN, which the != operator would not do.
        if (!object.Equals(this.ActualColumnMarginLeft, value))
        {
          // The stored margin is rounded with Math.Round's default to-even midpoint rule, so 12.5
          // is stored as 12 and 13.5 as 14. The comparison above uses the unrounded value, so
          // setting 12.4 when the actual value is 12 still calls the helper.
          PropertiesBaseUtilities.ChangeCustomProperty(this,
            this.BarChartView,
            "ColumnMarginLeft",
            this.UseCustomMargin,
            () => this.ColumnMarginLeft = Math.Round(value),
            () => this.UseCustomMargin = true);
        }
      }
    }

    public double ActualColumnMarginRight
    {
      get
      {
        if (this.UseCustomMargin || this.Template == null)
        {
          return this.ColumnMarginRight;
        }

        return this.Template.ColumnMarginRight;
      }

      set
      {
        if (!object.Equals(this.ActualColumnMarginRight, value))
        {
          // Rounded in the same way as the left margin. The flag lambda sets the same
          // UseCustomMargin that governs the left margin.
          PropertiesBaseUtilities.ChangeCustomProperty(this,
            this.BarChartView,
            "ColumnMarginRight",
            this.UseCustomMargin,
            () => this.ColumnMarginRight = Math.Round(value),
            () => this.UseCustomMargin = true);
        }
      }
    }

    public double ActualGraphHeight
    {
      get
      {
        if (this.UseCustomGraphHeight || this.Template == null)
        {
          return this.GraphHeight;
        }

        return this.Template.GraphHeight;
      }

      set
      {
        if (!object.Equals(this.ActualGraphHeight, value))
        {
          // Unlike the margins, graph height and the other double values below are stored without
          // rounding.
          PropertiesBaseUtilities.ChangeCustomProperty(this,
            this.BarChartView,
            "GraphHeight",
            this.UseCustomGraphHeight,
            () => this.GraphHeight = value,
            () => this.UseCustomGraphHeight = true);
        }
      }
    }

    public double ActualBubbleSize
    {
      get
      {
        if (this.UseCustomBubbleSize || this.Template == null)
        {
          return this.BubbleSize;
        }

        return this.Template.BubbleSize;
      }

      set
      {
        if (!object.Equals(this.ActualBubbleSize, value))
        {
          PropertiesBaseUtilities.ChangeCustomProperty(this,
            this.BarChartView,
            "BubbleSize",
            this.UseCustomBubbleSize,
            () => this.BubbleSize = value,
            () => this.UseCustomBubbleSize = true);
        }
      }
    }

    public double ActualGlyphOverhang
    {
      get
      {
        if (this.UseCustomGlyphOverhang || this.Template == null)
        {
          return this.GlyphOverhang;
        }

        return this.Template.GlyphOverhang;
      }

      set
      {
        if (!object.Equals(this.ActualGlyphOverhang, value))
        {
          PropertiesBaseUtilities.ChangeCustomProperty(this,
            this.BarChartView,
            "GlyphOverhang",
            this.UseCustomGlyphOverhang,
            () => this.GlyphOverhang = value,
            () => this.UseCustomGlyphOverhang = true);
        }
      }
    }

    public double ActualRelativeValue
    {
      get
      {
        if (this.UseCustomRelativeValue || this.Template == null)
        {
          return this.RelativeValue;
        }

        return this.Template.RelativeValue;
      }

      set
      {
        if (!object.Equals(this.ActualRelativeValue, value))
        {
          PropertiesBaseUtilities.ChangeCustomProperty(this,
            this.BarChartView,
            "RelativeValue",
            this.UseCustomRelativeValue,
            () => this.RelativeValue = value,
            () => this.UseCustomRelativeValue = true);
        }
      }
    }

    public bool ActualIncludeNegativeValues
    {
      get
      {
        if (this.UseCustomIncludeNegativeValues || this.Template == null)
        {
          return this.IncludeNegativeValues;
        }

        return this.Template.IncludeNegativeValues;
      }

      set
      {
        // Booleans and the alignment enum are compared with != because they have no NaN case.
        if (this.ActualIncludeNegativeValues != value)
        {
          PropertiesBaseUtilities.ChangeCustomProperty(this,
            this.BarChartView,
            "IncludeNegativeValues",
            this.UseCustomIncludeNegativeValues,
            () => this.IncludeNegativeValues = value,
            () => this.UseCustomIncludeNegativeValues = true);
        }
      }
    }

    public double ActualGraphMargin
    {
      get
      {
        if (this.UseCustomGraphMargin || this.Template == null)
        {
          return this.GraphMargin;
        }

        return this.Template.GraphMargin;
      }

      set
      {
        if (!object.Equals(this.ActualGraphMargin, value))
        {
          PropertiesBaseUtilities.ChangeCustomProperty(this,
            this.BarChartView,
            "GraphMargin",
            this.UseCustomGraphMargin,
            () => this.GraphMargin = value,
            () => this.UseCustomGraphMargin = true);
        }
      }
    }

    public double ActualGroupMargin
    {
      get
      {
        if (this.UseCustomGroupMargin || this.Template == null)
        {
          return this.GroupMargin;
        }

        return this.Template.GroupMargin;
      }

      set
      {
        if (!object.Equals(this.ActualGroupMargin, value))
        {
          PropertiesBaseUtilities.ChangeCustomProperty(this,
            this.BarChartView,
            "GroupMargin",
            this.UseCustomGroupMargin,
            () => this.GroupMargin = value,
            () => this.UseCustomGroupMargin = true);
        }
      }
    }

    #endregion

    #region OnPropertyChanged

    /// <summary>
    /// While a bar chart view is set, each UseCustom flag change goes to ApplyTemplateProperties
    /// with three things: the flag's new value, a lambda that copies the template's values into the
    /// local properties, and base.OnPropertyChanged as the raising callback. Every other name, and
    /// every name while BarChartView is null, goes straight to the base.
    /// </summary>
    protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      if (this.BarChartView != null)
      {
        switch (propertyName)
        {
          case "UseCustomMargin":
            PropertiesBaseUtilities.ApplyTemplateProperties(
              this,
              this.BarChartView,
              propertyName,
              this.UseCustomMargin,
              () =>
              {
                // Both margins are copied because a single flag governs them.
                this.ColumnMarginLeft = this.Template.ColumnMarginLeft;
                this.ColumnMarginRight = this.Template.ColumnMarginRight;
              },
              base.OnPropertyChanged);
            break;
          case "UseCustomGraphHeight":
            PropertiesBaseUtilities.ApplyTemplateProperties(
              this,
              this.BarChartView,
              propertyName,
              this.UseCustomGraphHeight,
              () => this.GraphHeight = this.Template.GraphHeight,
              base.OnPropertyChanged);
            break;
          case "UseCustomGraphMargin":
            PropertiesBaseUtilities.ApplyTemplateProperties(
              this,
              this.BarChartView,
              propertyName,
              this.UseCustomGraphMargin,
              () => this.GraphMargin = this.Template.GraphMargin,
              base.OnPropertyChanged);
            break;
          case "UseCustomGroupMargin":
            PropertiesBaseUtilities.ApplyTemplateProperties(
              this,
              this.BarChartView,
              propertyName,
              this.UseCustomGroupMargin,
              () => this.GroupMargin = this.Template.GroupMargin,
              base.OnPropertyChanged);
            break;
          case "UseCustomGlyphOverhang":
            PropertiesBaseUtilities.ApplyTemplateProperties(
              this,
              this.BarChartView,
              propertyName,
              this.UseCustomGlyphOverhang,
              () => this.GlyphOverhang = this.Template.GlyphOverhang,
              base.OnPropertyChanged);
            break;
          case "UseCustomRelativeValue":
            PropertiesBaseUtilities.ApplyTemplateProperties(
              this,
              this.BarChartView,
              propertyName,
              this.UseCustomRelativeValue,
              () => this.RelativeValue = this.Template.RelativeValue,
              base.OnPropertyChanged);
            break;
          case "UseCustomIncludeNegativeValues":
            PropertiesBaseUtilities.ApplyTemplateProperties(
              this,
              this.BarChartView,
              propertyName,
              this.UseCustomIncludeNegativeValues,
              () => this.IncludeNegativeValues = this.Template.IncludeNegativeValues,
              base.OnPropertyChanged);
            break;
          case "UseCustomBubbleSize":
            PropertiesBaseUtilities.ApplyTemplateProperties(
              this,
              this.BarChartView,
              propertyName,
              this.UseCustomBubbleSize,
              () => this.BubbleSize = this.Template.BubbleSize,
              base.OnPropertyChanged);
            break;
          case "UseCustomCellTextAlignment":
            PropertiesBaseUtilities.ApplyTemplateProperties(
              this,
              this.BarChartView,
              propertyName,
              this.UseCustomCellTextAlignment,
              () => this.DefaultCellTextAlignment = this.Template.DefaultCellTextAlignment,
              base.OnPropertyChanged);
            break;
          default:
            base.OnPropertyChanged(propertyName);
            break;
        }
      }
      else
      {
        base.OnPropertyChanged(propertyName);
      }

      // Runs after the base notification, whichever path was taken above. A local value change is
      // re-raised under its Actual name; for example, "GroupMargin" becomes "ActualGroupMargin".
      // That nested call takes the default branch above and matches no case here, so the recursion
      // stops after one level.
      switch (propertyName)
      {
        case "ColumnMarginLeft":
        case "ColumnMarginRight":
        case "GraphHeight":
        case "GroupMargin":
        case "GraphMargin":
        case "GlyphOverhang":
        case "RelativeValue":
        case "IncludeNegativeValues":
        case "BubbleSize":
        case "DefaultCellTextAlignment":
          this.OnPropertyChanged("Actual" + propertyName);
          break;
        // A flag change re-raises the Actual properties it governs, since flipping the flag
        // switches the getter between local and template values. The margin flag covers two
        // properties.
        case "UseCustomMargin":
          this.OnPropertyChanged("ActualColumnMarginLeft");
          this.OnPropertyChanged("ActualColumnMarginRight");
          break;
        case "UseCustomGraphHeight":
          this.OnPropertyChanged("ActualGraphHeight");
          break;
        case "UseCustomGraphMargin":
          this.OnPropertyChanged("ActualGraphMargin");
          break;
        case "UseCustomGroupMargin":
          this.OnPropertyChanged("ActualGroupMargin");
          break;
        case "UseCustomGlyphOverhang":
          this.OnPropertyChanged("ActualGlyphOverhang");
          break;
        case "UseCustomRelativeValue":
          this.OnPropertyChanged("ActualRelativeValue");
          break;
        case "UseCustomIncludeNegativeValues":
          this.OnPropertyChanged("ActualIncludeNegativeValues");
          break;
        case "UseCustomBubbleSize":
          this.OnPropertyChanged("ActualBubbleSize");
          break;
        case "UseCustomCellTextAlignment":
          this.OnPropertyChanged("ActualDefaultCellTextAlignment");
          break;
      }
    }

    #endregion
  }
}
