/*
 * Provides the color, width and mode of a bar chart column separator as Actual* values. These come
 * from a template while UseCustomSeparator is false and a template exists, and from this object's
 * stored values otherwise. Setters route through ChangeCustomProperty with the owning chart view.
 * Switching the flag on copies the template's three values into the stored ones inside one undo
 * transaction. The generic subclass supplies the template, keeps its PropertyChanged subscription
 * in step with the Template property, and relays template changes under the same names.
 */
using System;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using System.Windows.Media;

namespace ZallaRen.WpfClient.BarChart
{
  public abstract class SeparatorViewPropertiesBase : ZallaRen.WpfClient.Analyses.BarChart.ColumnSeparatorProperties
  {
    /// <summary>
    /// Settable and may be null. A null view counts as an ongoing calculation update, which skips
    /// the undo-wrapped copy below.
    /// </summary>
    public BarChartViewProperties BarChartView { get; set; }

    protected abstract bool HasTemplate { get; }

    protected abstract System.Windows.Media.Color TemplateSeparatorColor { get; }

    protected abstract double TemplateSeparatorWidth { get; }

    protected abstract Analyses.BarChart.ColumnSeparatorMode TemplateSeparatorMode { get; }

    public System.Windows.Media.Color ActualSeparatorColor
    {
      // With no template, the stored value is returned even when UseCustomSeparator is false.
      get { return UseCustomSeparator == false && HasTemplate ? TemplateSeparatorColor : SeparatorColor; }
      set
      {
        if (ActualSeparatorColor != value)
        {
          this.ChangeCustomProperty(BarChartView, nameof(SeparatorColor), UseCustomSeparator,
            () => SeparatorColor = value,
            () => UseCustomSeparator = true);
        }
      }
    }

    public double ActualSeparatorWidth
    {
      get { return UseCustomSeparator == false && HasTemplate ? TemplateSeparatorWidth : SeparatorWidth; }
      set
      {
        // The double width is compared with IsEqualValue instead of !=.
        if (ActualSeparatorWidth.IsEqualValue(value) == false)
        {
          this.ChangeCustomProperty(BarChartView, nameof(SeparatorWidth), UseCustomSeparator,
            () => SeparatorWidth = value,
            () => UseCustomSeparator = true);
        }
      }
    }

    public Analyses.BarChart.ColumnSeparatorMode ActualSeparatorMode
    {
      get { return UseCustomSeparator == false && HasTemplate ? TemplateSeparatorMode : SeparatorMode; }
      set
      {
        if (ActualSeparatorMode != value)
        {
          this.ChangeCustomProperty(BarChartView, nameof(SeparatorMode), UseCustomSeparator,
            () => SeparatorMode = value, 
            () => UseCustomSeparator = true);
        }
      }
    }

    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
      // Only switching the flag on, outside a calculation update, copies the template values.
      // Switching it off just notifies, and the Actual getters read the template again.
      if (propertyName == nameof(UseCustomSeparator) && !IsUpdatingFromCalculationResult && UseCustomSeparator)
      {
        // Groups the notification and the three assignments in one transaction so they undo as one
        // step. Commit is called only after all three assignments finish.
        using (var transaction = this.BeginUndoTransaction(nameof(UseCustomSeparator)))
        {
          base.OnPropertyChanged(propertyName);
          SeparatorColor = TemplateSeparatorColor;
          SeparatorWidth = TemplateSeparatorWidth;
          SeparatorMode = TemplateSeparatorMode;
          transaction.Commit();
        }
      }
      else
      {
        base.OnPropertyChanged(propertyName);
      }
      switch (propertyName)
      {
        case nameof(SeparatorColor):
        case nameof(SeparatorWidth):
        case nameof(SeparatorMode):
          OnPropertyChanged("Actual" + propertyName);
          break;

        case nameof(UseCustomSeparator):
          // These Actual names match no case in this switch, so the base notifier is called for
          // them directly.
          base.OnPropertyChanged(nameof(ActualSeparatorColor));
          base.OnPropertyChanged(nameof(ActualSeparatorWidth));
          base.OnPropertyChanged(nameof(ActualSeparatorMode));
          break;
      }
    }

    private bool IsUpdatingFromCalculationResult
    {
      // A missing chart view counts as updating, which keeps BeginUndoTransaction from being
      // reached without a view.
      get { return BarChartView == null || BarChartView.IsUpdatingFromCalculationResult; }
    }

    private ViewModels.ManuscriptViewModelUndoTransaction BeginUndoTransaction(string propertyName)
    {
      // The undo entry is labelled "Change of " followed by the property's description.
      var description = ManuscriptPropertiesBase.GetPropertyDescription(this, propertyName);
      return BarChartView.BeginUndoTransaction("Change of " + description);
    }
  }

  public abstract class SeparatorViewPropertiesBase<TTemplate> : SeparatorViewPropertiesBase
    where TTemplate : Analyses.BarChart.ColumnSeparatorTemplateProperties
  {
    protected override bool HasTemplate
    {
      // A template counts as present only while Template is non-null.
      get { return Template != null; }
    }

    private TTemplate m_template;
    public TTemplate Template
    {
      get { return m_template; }
      set
      {
        // Unhooks the previous template before replacing it, so a swapped-out template no longer
        // raises notifications here. Assigning null only unhooks.
        if (m_template != null)
        {
          m_template.PropertyChanged -= HandleTemplatePropertyChanged;
        }
        m_template = value;
        if (m_template != null)
        {
          m_template.PropertyChanged += HandleTemplatePropertyChanged;
        }
      }
    }

    private void HandleTemplatePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      OnTemplatePropertyChanged(e.PropertyName);
    }

    protected virtual void OnTemplatePropertyChanged(string propertyName)
    {
      // Template names are re-raised here unchanged, so a template SeparatorWidth change raises
      // SeparatorWidth and then ActualSeparatorWidth. Names starting with UseCustom, in any
      // casing, are dropped. Relaying UseCustomSeparator could run this object's own flag
      // handling, including the template copy.
      if (!propertyName.StartsWith("UseCustom", StringComparison.OrdinalIgnoreCase))
        this.OnPropertyChanged(propertyName);
    }
  }
}
