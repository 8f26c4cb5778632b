/*
 * Models the main title of a bar chart: its text, its font (built bold on top of the template's
 * font) and its text alignment, which comes from a template unless UseCustomTextAlignment is set.
 * It also provides a selection command bar, lets the title be edited through the dynamic-text
 * interface, and treats deletion as switching the title's text mode to None.
 */
using System;
using System.ComponentModel;
using ZallaRen.Analytics.Document;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.BarChart;

using System.Windows.Threading;
using ZallaRen.Analytics.DynamicText;
using System.Windows;
using System.Collections.Generic;
using ZallaRen.WpfClient.Analyses.BarChart;

namespace ZallaRen.WpfClient.BarChart
{
  public sealed class MainTitleViewProperties : ZallaRen.WpfClient.Analyses.BarChart.MainTitleProperties, ISelectionInformation, IEditableDynamicTextItem, ITextViewProperties, IDeletable
  {
    /// <summary>
    /// Generated once per process and shared by every instance, so all main titles pass the same
    /// identifier to their command bar.
    /// </summary>
    private static readonly Guid ElementIdentifier = Guid.NewGuid();

    public MainTitleViewProperties(BarChartViewProperties barChartView, ZallaRen.WpfClient.Analyses.BarChart.TitleTemplateProperties template)
      : base(new CustomFontTemplateViewProperties(FontWeights.Bold, barChartView, template.Font))
    {
      CommandBars = new ICommandBar[] {
                new SelectionCommandBar(ElementIdentifier, "PresentationBar", "Main title properties", "Main title", this)
            };
      BarChartView = barChartView;
      Template = template;
      // Without a template, no template change events are relayed.
      if (Template != null)
      {
        Template.PropertyChanged += HandleTemplatePropertyChanged;
      }
    }

    public IEnumerable<ICommandBar> CommandBars { get; }

    public FontViewPropertiesBase FontView => Font;

    public BarChartViewProperties BarChartView { get; }

    public ZallaRen.WpfClient.Analyses.BarChart.TitleTemplateProperties Template { get; }

    [ActualProperty]
    public TextAlignment ActualTextAlignment
    {
      get
      {
        // Only an exact false on UseCustomTextAlignment reads Template.TextAlignment; otherwise
        // the stored TextAlignment is returned.
        return UseCustomTextAlignment == false ? Template.TextAlignment : this.TextAlignment;
      }

      set
      {
        if (this.ActualTextAlignment != value)
        {
          // Unchanged values are skipped. Otherwise the stored-alignment write and the flag switch
          // are both handed to ChangeCustomProperty.
          this.ChangeCustomProperty(this.BarChartView, "TextAlignment", this.UseCustomTextAlignment, () => { this.TextAlignment = value; }, () => { this.UseCustomTextAlignment = true; });
        }
      }
    }

    private void HandleTemplatePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(Template.TextAlignment))
      {
        OnPropertyChanged("Actual" + e.PropertyName);
      }
    }

    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
      if (propertyName == nameof(UseCustomTextAlignment))
      {
        // A flag change goes through ApplyTemplateProperties, with an action that copies the
        // template alignment into TextAlignment.
        this.ApplyTemplateProperties(this.BarChartView, propertyName, (bool)UseCustomTextAlignment, () => { this.TextAlignment = this.Template.TextAlignment; }, base.OnPropertyChanged);
      }
      else
      {
        base.OnPropertyChanged(propertyName);
      }
      switch (propertyName)
      {
        case nameof(TextAlignment):
          // Re-enters with ActualTextAlignment, which matches no case here, so it reaches the base
          // notifier once.
          OnPropertyChanged("Actual" + propertyName);
          break;

        case nameof(UseCustomTextAlignment):
          OnPropertyChanged(nameof(ActualTextAlignment));
          break;
      }
    }

    string IEditableDynamicTextItem.Description
    {
      get
      {
        return "main title";
      }
    }

    string IEditableDynamicTextItem.UserText
    {
      get
      {
        // Falls back to TextOutput only when the converted text is empty and the mode is None. An
        // empty Text with TextMode None shows TextOutput, while an empty Text in Custom mode
        // returns the empty conversion.
        if (string.IsNullOrEmpty(BarChartView.ConvertDynamicText(Text)) && this.TextMode == Analyses.BarChart.TextMode.None)
        {
          return TextOutput;
        }
        return BarChartView.ConvertDynamicText(Text);
      }
      set
      {
        // Any user edit stores the converted-back text and forces Custom mode, whatever the mode
        // was before.
        Text = BarChartView.ConvertDynamicTextBack(value);
        TextMode = Analyses.BarChart.TextMode.Custom;
      }
    }

    bool IDeletable.CanDelete
    {
      get
      {
        return true;
      }
    }

    void IDeletable.Delete()
    {
      // Deleting keeps the object and its Text; it only sets TextMode to None. CanDelete always
      // permits this.
      TextMode = Analyses.BarChart.TextMode.None;
    }
  }
}
