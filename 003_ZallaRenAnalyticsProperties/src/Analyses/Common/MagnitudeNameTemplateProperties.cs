/*
 * Supplies the word shown for a power-of-ten scale factor, so that a value scaled by 10^6 can be
 * labelled with a configurable name such as "million". GetNameForScale maps each multiple of three
 * from -24 to 24 to one of sixteen name properties, reading them through virtual Actual* wrappers.
 * Scale 0 gives an empty name, and any other exponent goes to NumericalUtilities.GetScaleName.
 * Each name is stored in a backing field preset to its English word. Each name is also paired with
 * a Source string property whose attribute lists that name as its variable target. Name setters go
 * through UpdateProperty, source setters through SetProperty, and both receive the property's own
 * name via nameof.
 */
using ZallaRen.Common;
using ZallaRen.Common.Numerics;

using System;

namespace ZallaRen.AnalyticsProperties.Analyses.Common {
  [ManuscriptGenerator]
  [CLSCompliant(false)]
  public partial class MagnitudeNameTemplateProperties : PropertyChangedBase, IScaleMagnitudeNameProvider {
    /// <summary>
    /// Returns the display name for an exponent of ten, and only exact keys match. For example,
    /// GetNameForScale(6) reads ActualMillionName, which by default yields the field value
    /// "million". Scale 7 or 27 matches no case and falls to the default branch. Negative exponents
    /// pick the fractional "-th" names, so -3 gives "thousandth".
    /// </summary>
    public string GetNameForScale(int scale) {
      // Every named case reads an Actual* wrapper rather than the plain name property, so a
      // subclass that overrides a wrapper changes what this returns without touching the stored
      // value.
      switch (scale) {
        case -3: return ActualThousandthName;
        case -6: return ActualMillionthName;
        case -9: return ActualBillionthName;
        case -12: return ActualTrillionthName;
        case -15: return ActualQuadrillionthName;
        case -18: return ActualQuintillionthName;
        case -21: return ActualSextillionthName;
        case -24: return ActualSeptillionthName;

        // Zero is handled here as its own case and yields an empty string rather than a word, so
        // it never reaches the fallback.
        case 0: return string.Empty;
        // Positive cases mirror the negative ones: 3 reads ActualThousandName, 6 reads
        // ActualMillionName, and so on up to 24, which reads ActualSeptillionName.
        case 3: return ActualThousandName;
        case 6: return ActualMillionName;
        case 9: return ActualBillionName;
        case 12: return ActualTrillionName;
        case 15: return ActualQuadrillionName;
        case 18: return ActualQuintillionName;
        case 21: return ActualSextillionName;
        case 24: return ActualSeptillionName;

        default:
          // Every exponent not listed above goes to NumericalUtilities.GetScaleName. That includes
          // non-multiples of three such as 4 and values beyond plus or minus 24. Names set on this
          // object therefore have no effect on those exponents.
          return NumericalUtilities.GetScaleName(scale);
      }
    }

    /// <summary>
    /// Each name property's ManuscriptProperty Default repeats the initializer of its backing
    /// field, here "septillionth". Change both together so that the declared default matches what
    /// an unset instance actually holds.
    /// </summary>
    [ManuscriptProperty("The name to display for septillionth (10**-24) scale factor", Default = "septillionth")]
    public string SeptillionthName {
      get { return m_septillionthName; }
      // The field is passed by ref together with nameof of the property, so renaming the property
      // keeps the name argument in step. All sixteen name setters use UpdateProperty, unlike the
      // source setters further down, which use SetProperty.
      set { this.UpdateProperty(ref m_septillionthName, value, nameof(SeptillionthName)); }
    }
    [ManuscriptProperty("The name to display for sextillionth (10**-21) scale factor", Default = "sextillionth")]
    public string SextillionthName {
      get { return m_sextillionthName; }
      set { this.UpdateProperty(ref m_sextillionthName, value, nameof(SextillionthName)); }
    }
    [ManuscriptProperty("The name to display for quintillionth (10**-18) scale factor", Default = "quintillionth")]
    public string QuintillionthName {
      get { return m_quintillionthName; }
      set { this.UpdateProperty(ref m_quintillionthName, value, nameof(QuintillionthName)); }
    }
    [ManuscriptProperty("The name to display for quadrillionth (10**-15) scale factor", Default = "quadrillionth")]
    public string QuadrillionthName {
      get { return m_quadrillionthName; }
      set { this.UpdateProperty(ref m_quadrillionthName, value, nameof(QuadrillionthName)); }
    }
    [ManuscriptProperty("The name to display for trillionth (10**-12) scale factor", Default = "trillionth")]
    public string TrillionthName {
      get { return m_trillionthName; }
      set { this.UpdateProperty(ref m_trillionthName, value, nameof(TrillionthName)); }
    }
    [ManuscriptProperty("The name to display for billionth (10**-9) scale factor", Default = "billionth")]
    public string BillionthName {
      get { return m_billionthName; }
      set { this.UpdateProperty(ref m_billionthName, value, nameof(BillionthName)); }
    }
    [ManuscriptProperty("The name to display for millionth (10**-6) scale factor", Default = "millionth")]
    public string MillionthName {
      get { return m_millionthName; }
      set { this.UpdateProperty(ref m_millionthName, value, nameof(MillionthName)); }
    }
    [ManuscriptProperty("The name to display for thousandth (10**-3) scale factor", Default = "thousandth")]
    public string ThousandthName {
      get { return m_thousandthName; }
      set { this.UpdateProperty(ref m_thousandthName, value, nameof(ThousandthName)); }
    }
    /// <summary>
    /// ThousandName is the name GetNameForScale returns for scale 3. Like its neighbours, its
    /// Default must agree with the m_thousandName initializer.
    /// </summary>
    [ManuscriptProperty("The name to display for thousand (10**3) scale factor", Default = "thousand")]
    public string ThousandName {
      get { return m_thousandName; }
      set { this.UpdateProperty(ref m_thousandName, value, nameof(ThousandName)); }
    }
    [ManuscriptProperty("The name to display for million (10**6) scale factor", Default = "million")]
    public string MillionName {
      get { return m_millionName; }
      set { this.UpdateProperty(ref m_millionName, value, nameof(MillionName)); }
    }
    [ManuscriptProperty("The name to display for billion (10**9) scale factor", Default = "billion")]
    public string BillionName {
      get { return m_billionName; }
      set { this.UpdateProperty(ref m_billionName, value, nameof(BillionName)); }
    }
    [ManuscriptProperty("The name to display for trillion (10**12) scale factor", Default = "trillion")]
    public string TrillionName {
      get { return m_trillionName; }
      set { this.UpdateProperty(ref m_trillionName, value, nameof(TrillionName)); }
    }
    [ManuscriptProperty("The name to display for quadrillion (10**15) scale factor", Default = "quadrillion")]
    public string QuadrillionName {
      get { return m_quadrillionName; }
      set { this.UpdateProperty(ref m_quadrillionName, value, nameof(QuadrillionName)); }
    }
    [ManuscriptProperty("The name to display for quintillion (10**18) scale factor", Default = "quintillion")]
    public string QuintillionName {
      get { return m_quintillionName; }
      set { this.UpdateProperty(ref m_quintillionName, value, nameof(QuintillionName)); }
    }
    [ManuscriptProperty("The name to display for sextillion (10**21) scale factor", Default = "sextillion")]
    public string SextillionName {
      get { return m_sextillionName; }
      set { this.UpdateProperty(ref m_sextillionName, value, nameof(SextillionName)); }
    }
    [ManuscriptProperty("The name to display for septillion (10**24) scale factor", Default = "septillion")]
    public string SeptillionName {
      get { return m_septillionName; }
      set { this.UpdateProperty(ref m_septillionName, value, nameof(SeptillionName)); }
    }
    /// <summary>
    /// Each Source property carries IsSource = true and names exactly one name property in
    /// VariableTargets, here SeptillionthName. When adding a scale, keep the nameof target
    /// matching. This attribute is the only link between a source and its name anywhere in this
    /// class.
    /// </summary>
    [ManuscriptProperty(
      "Variable source",
      VariableTargets = new string[] { nameof(SeptillionthName) },
      IsSource = true)]
    public string SeptillionthNameSource {
      get { return m_septillionthNameSource; }
      // Stored through SetProperty from the base type. Nothing in this class reads a source value,
      // and GetNameForScale uses only the name properties.
      set { SetProperty(ref m_septillionthNameSource, value, nameof(SeptillionthNameSource)); }
    }
    [ManuscriptProperty(
      "Variable source",
      VariableTargets = new string[] { nameof(SextillionthName) },
      IsSource = true)]
    public string SextillionthNameSource {
      get { return m_sextillionthNameSource; }
      set { SetProperty(ref m_sextillionthNameSource, value, nameof(SextillionthNameSource)); }
    }
    [ManuscriptProperty(
      "Variable source",
      VariableTargets = new string[] { nameof(QuintillionthName) },
      IsSource = true)]
    public string QuintillionthNameSource {
      get { return m_quintillionthNameSource; }
      set { SetProperty(ref m_quintillionthNameSource, value, nameof(QuintillionthNameSource)); }
    }
    [ManuscriptProperty(
      "Variable source",
      VariableTargets = new string[] { nameof(QuadrillionthName) },
      IsSource = true)]
    public string QuadrillionthNameSource {
      get { return m_quadrillionthNameSource; }
      set { SetProperty(ref m_quadrillionthNameSource, value, nameof(QuadrillionthNameSource)); }
    }
    [ManuscriptProperty(
      "Variable source",
      VariableTargets = new string[] { nameof(TrillionthName) },
      IsSource = true)]
    public string TrillionthNameSource {
      get { return m_trillionthNameSource; }
      set { SetProperty(ref m_trillionthNameSource, value, nameof(TrillionthNameSource)); }
    }
    [ManuscriptProperty(
      "Variable source",
      VariableTargets = new string[] { nameof(BillionthName) },
      IsSource = true)]
    public string BillionthNameSource {
      get { return m_billionthNameSource; }
      set { SetProperty(ref m_billionthNameSource, value, nameof(BillionthNameSource)); }
    }
    [ManuscriptProperty(
      "Variable source",
      VariableTargets = new string[] { nameof(MillionthName) },
      IsSource = true)]
    public string MillionthNameSource {
      get { return m_millionthNameSource; }
      set { SetProperty(ref m_millionthNameSource, value, nameof(MillionthNameSource)); }
    }
    [ManuscriptProperty(
      "Variable source",
      VariableTargets = new string[] { nameof(ThousandthName) },
      IsSource = true)]
    public string ThousandthNameSource {
      get { return m_thousandthNameSource; }
      set { SetProperty(ref m_thousandthNameSource, value, nameof(ThousandthNameSource)); }
    }
    /// <summary>
    /// ThousandNameSource targets ThousandName, the property behind scale 3. Each source points at
    /// the name with the same prefix, so the sixteen pairs line up one to one.
    /// </summary>
    [ManuscriptProperty(
      "Variable source",
      VariableTargets = new string[] { nameof(ThousandName) },
      IsSource = true)]
    public string ThousandNameSource {
      get { return m_thousandNameSource; }
      set { SetProperty(ref m_thousandNameSource, value, nameof(ThousandNameSource)); }
    }
    [ManuscriptProperty(
      "Variable source",
      VariableTargets = new string[] { nameof(MillionName) },
      IsSource = true)]
    public string MillionNameSource {
      get { return m_millionNameSource; }
      set { SetProperty(ref m_millionNameSource, value, nameof(MillionNameSource)); }
    }
    [ManuscriptProperty(
      "Variable source",
      VariableTargets = new string[] { nameof(BillionName) },
      IsSource = true)]
    public string BillionNameSource {
      get { return m_billionNameSource; }
      set { SetProperty(ref m_billionNameSource, value, nameof(BillionNameSource)); }
    }
    [ManuscriptProperty(
      "Variable source",
      VariableTargets = new string[] { nameof(TrillionName) },
      IsSource = true)]
    public string TrillionNameSource {
      get { return m_trillionNameSource; }
      set { SetProperty(ref m_trillionNameSource, value, nameof(TrillionNameSource)); }
    }
    [ManuscriptProperty(
      "Variable source",
      VariableTargets = new string[] { nameof(QuadrillionName) },
      IsSource = true)]
    public string QuadrillionNameSource {
      get { return m_quadrillionNameSource; }
      set { SetProperty(ref m_quadrillionNameSource, value, nameof(QuadrillionNameSource)); }
    }
    [ManuscriptProperty(
      "Variable source",
      VariableTargets = new string[] { nameof(QuintillionName) },
      IsSource = true)]
    public string QuintillionNameSource {
      get { return m_quintillionNameSource; }
      set { SetProperty(ref m_quintillionNameSource, value, nameof(QuintillionNameSource)); }
    }
    [ManuscriptProperty(
      "Variable source",
      VariableTargets = new string[] { nameof(SextillionName) },
      IsSource = true)]
    public string SextillionNameSource {
      get { return m_sextillionNameSource; }
      set { SetProperty(ref m_sextillionNameSource, value, nameof(SextillionNameSource)); }
    }
    [ManuscriptProperty(
      "Variable source",
      VariableTargets = new string[] { nameof(SeptillionName) },
      IsSource = true)]
    public string SeptillionNameSource {
      get { return m_septillionNameSource; }
      set { SetProperty(ref m_septillionNameSource, value, nameof(SeptillionNameSource)); }
    }

    /// <summary>
    /// The Actual* properties are the virtual layer that GetNameForScale reads. By default each
    /// passes straight through to its name property in both directions. Setting
    /// ActualSeptillionName to "x" therefore runs the SeptillionName setter and its UpdateProperty
    /// call, and a later GetNameForScale(24) returns "x".
    /// </summary>
    public virtual string ActualSeptillionthName {
      get => SeptillionthName;
      set => SeptillionthName = value;
    }
    public virtual string ActualSextillionthName {
      get => SextillionthName;
      set => SextillionthName = value;
    }
    public virtual string ActualQuintillionthName {
      get => QuintillionthName;
      set => QuintillionthName = value;
    }
    public virtual string ActualQuadrillionthName {
      get => QuadrillionthName;
      set => QuadrillionthName = value;
    }
    public virtual string ActualTrillionthName {
      get => TrillionthName;
      set => TrillionthName = value;
    }
    public virtual string ActualBillionthName {
      get => BillionthName;
      set => BillionthName = value;
    }
    public virtual string ActualMillionthName {
      get => MillionthName;
      set => MillionthName = value;
    }
    public virtual string ActualThousandthName {
      get => ThousandthName;
      set => ThousandthName = value;
    }
    /// <summary>
    /// Wrapper for scale 3. An override of this getter alone changes the result for
    /// GetNameForScale(3), while ThousandName itself keeps its stored value.
    /// </summary>
    public virtual string ActualThousandName {
      get => ThousandName;
      set => ThousandName = value;
    }
    public virtual string ActualMillionName {
      get => MillionName;
      set => MillionName = value;
    }
    public virtual string ActualBillionName {
      get => BillionName;
      set => BillionName = value;
    }
    public virtual string ActualTrillionName {
      get => TrillionName;
      set => TrillionName = value;
    }
    public virtual string ActualQuadrillionName {
      get => QuadrillionName;
      set => QuadrillionName = value;
    }
    public virtual string ActualQuintillionName {
      get => QuintillionName;
      set => QuintillionName = value;
    }
    public virtual string ActualSextillionName {
      get => SextillionName;
      set => SextillionName = value;
    }
    public virtual string ActualSeptillionName {
      get => SeptillionName;
      set => SeptillionName = value;
    }

    /// <summary>
    /// Source backing fields have no initializer, so each source stays null until something assigns
    /// it.
    /// </summary>
    private string m_septillionthNameSource;
    private string m_sextillionthNameSource;
    private string m_quintillionthNameSource;
    private string m_quadrillionthNameSource;
    private string m_trillionthNameSource;
    private string m_billionthNameSource;
    private string m_millionthNameSource;
    private string m_thousandthNameSource;
    private string m_thousandNameSource;
    private string m_millionNameSource;
    private string m_billionNameSource;
    private string m_trillionNameSource;
    private string m_quadrillionNameSource;
    private string m_quintillionNameSource;
    private string m_sextillionNameSource;
    private string m_septillionNameSource;

    /// <summary>
    /// Name backing fields start at the same English words that the attribute Defaults state. A
    /// fresh instance therefore returns "thousand" for scale 3 and "millionth" for scale -6 without
    /// any setter having run.
    /// </summary>
    private string m_septillionthName = "septillionth";
    private string m_sextillionthName = "sextillionth";
    private string m_quintillionthName = "quintillionth";
    private string m_quadrillionthName = "quadrillionth";
    private string m_trillionthName = "trillionth";
    private string m_billionthName = "billionth";
    private string m_millionthName = "millionth";
    private string m_thousandthName = "thousandth";
    private string m_thousandName = "thousand";
    private string m_millionName = "million";
    private string m_billionName = "billion";
    private string m_trillionName = "trillion";
    private string m_quadrillionName = "quadrillion";
    private string m_quintillionName = "quintillion";
    private string m_sextillionName = "sextillion";
    /// <summary>
    /// This field pairs with the 24 case, the largest exponent handled by name; any larger exponent
    /// goes to the default branch instead.
    /// </summary>
    private string m_septillionName = "septillion";
  }
}
