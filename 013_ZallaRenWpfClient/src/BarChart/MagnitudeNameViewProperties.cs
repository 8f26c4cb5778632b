/*
 * Presents the sixteen magnitude names of a bar chart, from septillionth to septillion, as Actual*
 * properties. Each one reads either a shared template or this object's own stored value, depending
 * on UseCustomMagnitudeNames. Each Actual setter passes the new value, together with an action
 * that switches the flag on, to ChangeCustomProperty along with the owning BarChartView. Template
 * change events are relayed as Actual* notifications. This object's own change notifications are
 * widened the same way in the OnPropertyChanged override. When the flag itself changes,
 * ApplyTemplateProperties receives an action that copies the template names into the stored
 * values.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Utilities;
using System.ComponentModel;
using ZallaRen.Analytics.Analyses.CommonProperties;
using System.Runtime.CompilerServices;

namespace ZallaRen.WpfClient.BarChart
{
  public class MagnitudeNameViewProperties : ZallaRen.WpfClient.Analyses.BarChart.MagnitudeNameProperties
  {
    /// <summary>
    /// Both arguments are kept for the object's lifetime. The template must not be null, because
    /// its PropertyChanged event is subscribed here straight away.
    /// </summary>
    public MagnitudeNameViewProperties(BarChartViewProperties barChartView, MagnitudeNameTemplateProperties template)
    {
      BarChartView = barChartView;
      Template = template;
      Template.PropertyChanged += HandleTemplateChanged;

    }

    /// <summary>
    /// The owning chart view. It is passed to each ChangeCustomProperty and ApplyTemplateProperties
    /// call in this class.
    /// </summary>
    public BarChartViewProperties BarChartView { get; }

    /// <summary>
    /// Source of the names shown while UseCustomMagnitudeNames is false. Its change events reach
    /// this object through HandleTemplateChanged.
    /// </summary>
    public MagnitudeNameTemplateProperties Template { get; }

    [ActualProperty(nameof(SeptillionthName))]
    public override string ActualSeptillionthName
    {
      // Only an exact false reads the template; any other flag value returns the stored base
      // value. For example, with the flag false and the template holding "Y", this returns "Y"
      // whatever base.SeptillionthName holds.
      get => UseCustomMagnitudeNames == false ? Template.SeptillionthName : base.SeptillionthName;
      set
      {
        // Assigning the value already shown does nothing, so rebinding an unchanged value neither
        // stores it nor turns customization on.
        if (this.ActualSeptillionthName != value)
        {
          // Passes the current flag and two actions: one writes the stored base property, the
          // other sets UseCustomMagnitudeNames to true. Which of them run, and in what order, is
          // decided inside ChangeCustomProperty.
          this.ChangeCustomProperty(this.BarChartView, nameof(SeptillionthName), UseCustomMagnitudeNames,
            () => base.SeptillionthName = value,
            () => UseCustomMagnitudeNames = true);
        }
      }
    }

    /// <summary>
    /// Same template-or-stored getter and same setter path as ActualSeptillionthName, for the
    /// sextillionth name.
    /// </summary>
    [ActualProperty]
    public override string ActualSextillionthName
    {
      get => UseCustomMagnitudeNames == false ? Template.SextillionthName : base.SextillionthName;
      set
      {
        if (this.ActualSextillionthName != value)
        {
          this.ChangeCustomProperty(this.BarChartView, nameof(SextillionthName), UseCustomMagnitudeNames,
            () => base.SextillionthName = value,
            () => UseCustomMagnitudeNames = true);
        }
      }
    }

    [ActualProperty]
    public override string ActualQuintillionthName
    {
      get => UseCustomMagnitudeNames == false ? Template.QuintillionthName : base.QuintillionthName;
      set
      {
        if (this.ActualQuintillionthName != value)
        {
          this.ChangeCustomProperty(this.BarChartView, nameof(QuintillionthName), UseCustomMagnitudeNames,
            () => base.QuintillionthName = value,
            () => UseCustomMagnitudeNames = true);
        }
      }
    }

    [ActualProperty]
    public override string ActualQuadrillionthName
    {
      get => UseCustomMagnitudeNames == false ? Template.QuadrillionthName : base.QuadrillionthName;
      set
      {
        if (this.ActualQuadrillionthName != value)
        {
          this.ChangeCustomProperty(this.BarChartView, nameof(QuadrillionthName), UseCustomMagnitudeNames,
            () => base.QuadrillionthName = value,
            () => UseCustomMagnitudeNames = true);
        }
      }
    }

    [ActualProperty]
    public override string ActualTrillionthName
    {
      get => UseCustomMagnitudeNames == false ? Template.TrillionthName : base.TrillionthName;
      set
      {
        if (this.ActualTrillionthName != value)
        {
          this.ChangeCustomProperty(this.BarChartView, nameof(TrillionthName), UseCustomMagnitudeNames,
            () => base.TrillionthName = value,
            () => UseCustomMagnitudeNames = true);
        }
      }
    }

    [ActualProperty]
    public override string ActualBillionthName
    {
      get => UseCustomMagnitudeNames == false ? Template.BillionthName : base.BillionthName;
      set
      {
        if (this.ActualBillionthName != value)
        {
          this.ChangeCustomProperty(this.BarChartView, nameof(BillionthName), UseCustomMagnitudeNames,
            () => base.BillionthName = value,
            () => UseCustomMagnitudeNames = true);
        }
      }
    }

    [ActualProperty]
    public override string ActualMillionthName
    {
      get => UseCustomMagnitudeNames == false ? Template.MillionthName : base.MillionthName;
      set
      {
        if (this.ActualMillionthName != value)
        {
          this.ChangeCustomProperty(this.BarChartView, nameof(MillionthName), UseCustomMagnitudeNames,
            () => base.MillionthName = value,
            () => UseCustomMagnitudeNames = true);
        }
      }
    }

    [ActualProperty]
    public override string ActualThousandthName
    {
      get => UseCustomMagnitudeNames == false ? Template.ThousandthName : base.ThousandthName;
      set
      {
        if (this.ActualThousandthName != value)
        {
          this.ChangeCustomProperty(this.BarChartView, nameof(ThousandthName), UseCustomMagnitudeNames,
            () => base.ThousandthName = value,
            () => UseCustomMagnitudeNames = true);
        }
      }
    }

    /// <summary>
    /// The whole-magnitude names, from here down to ActualSeptillionName, follow the same pattern
    /// as the fractional names above. The template is read only while the flag is exactly false.
    /// </summary>
    [ActualProperty]
    public override string ActualThousandName
    {
      get => UseCustomMagnitudeNames == false ? Template.ThousandName : base.ThousandName;
      set
      {
        if (this.ActualThousandName != value)
        {
          this.ChangeCustomProperty(this.BarChartView, nameof(ThousandName), UseCustomMagnitudeNames,
            () => base.ThousandName = value,
            () => UseCustomMagnitudeNames = true);
        }
      }
    }

    [ActualProperty]
    public override string ActualMillionName
    {
      get => UseCustomMagnitudeNames == false ? Template.MillionName : base.MillionName;
      set
      {
        if (this.ActualMillionName != value)
        {
          this.ChangeCustomProperty(this.BarChartView, nameof(MillionName), UseCustomMagnitudeNames,
            () => base.MillionName = value,
            () => UseCustomMagnitudeNames = true);
        }
      }
    }

    [ActualProperty]
    public override string ActualBillionName
    {
      get => UseCustomMagnitudeNames == false ? Template.BillionName : base.BillionName;
      set
      {
        if (this.ActualBillionName != value)
        {
          this.ChangeCustomProperty(this.BarChartView, nameof(BillionName), UseCustomMagnitudeNames,
            () => base.BillionName = value,
            () => UseCustomMagnitudeNames = true);
        }
      }
    }

    [ActualProperty]
    public override string ActualTrillionName
    {
      get => UseCustomMagnitudeNames == false ? Template.TrillionName : base.TrillionName;
      set
      {
        if (this.ActualTrillionName != value)
        {
          this.ChangeCustomProperty(this.BarChartView, nameof(TrillionName), UseCustomMagnitudeNames,
            () => base.TrillionName = value,
            () => UseCustomMagnitudeNames = true);
        }
      }
    }

    [ActualProperty]
    public override string ActualQuadrillionName
    {
      get => UseCustomMagnitudeNames == false ? Template.QuadrillionName : base.QuadrillionName;
      set
      {
        if (this.ActualQuadrillionName != value)
        {
          this.ChangeCustomProperty(this.BarChartView, nameof(QuadrillionName), UseCustomMagnitudeNames,
            () => base.QuadrillionName = value,
            () => UseCustomMagnitudeNames = true);
        }
      }
    }

    [ActualProperty]
    public override string ActualQuintillionName
    {
      get => UseCustomMagnitudeNames == false ? Template.QuintillionName : base.QuintillionName;
      set
      {
        if (this.ActualQuintillionName != value)
        {
          this.ChangeCustomProperty(this.BarChartView, nameof(QuintillionName), UseCustomMagnitudeNames,
            () => base.QuintillionName = value,
            () => UseCustomMagnitudeNames = true);
        }
      }
    }

    [ActualProperty]
    public override string ActualSextillionName
    {
      get => UseCustomMagnitudeNames == false ? Template.SextillionName : base.SextillionName;
      set
      {
        if (this.ActualSextillionName != value)
        {
          this.ChangeCustomProperty(this.BarChartView, nameof(SextillionName), UseCustomMagnitudeNames,
            () => base.SextillionName = value,
            () => UseCustomMagnitudeNames = true);
        }
      }
    }

    [ActualProperty]
    public override string ActualSeptillionName
    {
      get => UseCustomMagnitudeNames == false ? Template.SeptillionName : base.SeptillionName;
      set
      {
        if (this.ActualSeptillionName != value)
        {
          this.ChangeCustomProperty(this.BarChartView, nameof(SeptillionName), UseCustomMagnitudeNames,
            () => base.SeptillionName = value,
            () => UseCustomMagnitudeNames = true);
        }
      }
    }


    /// <summary>
    /// Relays template edits so that bindings on the Actual values refresh even though no stored
    /// value changed. A template property named X becomes a notification for ActualX on this
    /// object, and names not listed below are ignored. For example, a change to
    /// Template.MillionName raises ActualMillionName here.
    /// </summary>
    private void HandleTemplateChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        // The two frequency prefix names are relayed the same way, as ActualWeeklyFrequencyPrefix
        // and ActualQuarterlyFrequencyPrefix.
        case nameof(Template.WeeklyFrequencyPrefix):
        case nameof(Template.QuarterlyFrequencyPrefix):
        case nameof(Template.SeptillionthName):
        case nameof(Template.SextillionthName):
        case nameof(Template.QuintillionthName):
        case nameof(Template.QuadrillionthName):
        case nameof(Template.TrillionthName):
        case nameof(Template.BillionthName):
        case nameof(Template.MillionthName):
        case nameof(Template.ThousandthName):
        case nameof(Template.ThousandName):
        case nameof(Template.MillionName):
        case nameof(Template.BillionName):
        case nameof(Template.TrillionName):
        case nameof(Template.QuadrillionName):
        case nameof(Template.QuintillionName):
        case nameof(Template.SextillionName):
        case nameof(Template.SeptillionName):
          OnPropertyChanged("Actual" + e.PropertyName);
          break;
      }
    }

    /// <summary>
    /// Widens change notification so that a change to a stored name or to the flag also announces
    /// the Actual properties that depend on it.
    /// </summary>
    protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      // A flag change goes through ApplyTemplateProperties instead of straight to the base
      // notifier. That call receives the flag cast to bool, the copy action below and
      // base.OnPropertyChanged as the notifier to use.
      if (propertyName == nameof(UseCustomMagnitudeNames))
      {
        this.ApplyTemplateProperties(this.BarChartView, propertyName, (bool)UseCustomMagnitudeNames,
          () =>
          {
            // When run, this action copies each template name into its stored property, so the
            // stored values start out equal to the template's current text.
            SeptillionthName = Template.SeptillionthName;
            SextillionthName = Template.SextillionthName;
            QuintillionthName = Template.QuintillionthName;
            QuadrillionthName = Template.QuadrillionthName;
            TrillionthName = Template.TrillionthName;
            BillionthName = Template.BillionthName;
            MillionthName = Template.MillionthName;
            ThousandthName = Template.ThousandthName;
            ThousandName = Template.ThousandName;
            MillionName = Template.MillionName;
            BillionName = Template.BillionName;
            TrillionName = Template.TrillionName;
            QuadrillionName = Template.QuadrillionName;
            QuintillionName = Template.QuintillionName;
            SextillionName = Template.SextillionName;
            SeptillionName = Template.SeptillionName;
          }, base.OnPropertyChanged);
      }
      else
      {
        // Every other name, including the Actual* names raised by the switch below, goes straight
        // to the base notifier.
        base.OnPropertyChanged(propertyName);
      }

      // Runs after the base notification, so listeners see the stored-name or flag change first
      // and the Actual change second.
      switch (propertyName)
      {
        case nameof(SeptillionthName):
        case nameof(SextillionthName):
        case nameof(QuintillionthName):
        case nameof(QuadrillionthName):
        case nameof(TrillionthName):
        case nameof(BillionthName):
        case nameof(MillionthName):
        case nameof(ThousandthName):
        case nameof(ThousandName):
        case nameof(MillionName):
        case nameof(BillionName):
        case nameof(TrillionName):
        case nameof(QuadrillionName):
        case nameof(SextillionName):
        case nameof(SeptillionName):
          // Re-enters with an Actual name. That name matches no case in this switch, so the
          // recursion ends after one level. For example, MillionName leads to exactly one extra
          // ActualMillionName notification.
          OnPropertyChanged("Actual" + propertyName);
          break;

        // A flag flip changes which source the Actual getters read, so the listed Actual
        // properties are announced together.
        case nameof(UseCustomMagnitudeNames):
          OnPropertyChanged(nameof(ActualSeptillionthName));
          OnPropertyChanged(nameof(ActualSextillionthName));
          OnPropertyChanged(nameof(ActualQuintillionthName));
          OnPropertyChanged(nameof(ActualQuadrillionthName));
          OnPropertyChanged(nameof(ActualTrillionthName));
          OnPropertyChanged(nameof(ActualBillionthName));
          OnPropertyChanged(nameof(ActualMillionthName));
          OnPropertyChanged(nameof(ActualThousandthName));
          OnPropertyChanged(nameof(ActualThousandName));
          OnPropertyChanged(nameof(ActualMillionName));
          OnPropertyChanged(nameof(ActualBillionName));
          OnPropertyChanged(nameof(ActualTrillionName));
          OnPropertyChanged(nameof(ActualQuadrillionName));
          OnPropertyChanged(nameof(ActualSextillionName));
          OnPropertyChanged(nameof(ActualSeptillionName));
          break;
      }

    }

  }
}
