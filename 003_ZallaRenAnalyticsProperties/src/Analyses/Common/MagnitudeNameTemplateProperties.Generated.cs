/*
 * Copies the sixteen magnitude names and their sixteen *Source properties onto another instance.
 * It binds each name to the variable its *Source property names, and fills all thirty-two
 * properties from a property store. The static constructor hands ApplyVariablesGenerated to
 * ManuscriptUtilities. The two explicit interface members forward to the virtual ApplyTo and
 * LoadRecordFromStoreGenerated, so an override in a subclass is what the interfaces reach. Names
 * are loaded with their lowercase word as the default argument, and *Source properties with null.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Common {
  // Members that [ManuscriptGenerator] stands for (no checked-in output for this class), written by
  // hand in the shape of the checked-in output of the other classes: the copy to another
  // instance, the variables named by the *Source properties, and the load from a store (stored
  // value, then an IPropertyDefault value, then the attribute default).
  public partial class MagnitudeNameTemplateProperties : IGeneratedApplyProperties<MagnitudeNameTemplateProperties>, IGeneratedLoadRecord {
    /// <summary>
    /// A static constructor runs once, before the first instance is created or a static member is
    /// used, so this registration happens only once the class has been touched, not when the
    /// program starts.
    /// </summary>
    static MagnitudeNameTemplateProperties() {
      ManuscriptUtilities.RegisterApplyVariables<MagnitudeNameTemplateProperties>(ApplyVariablesGenerated);
    }

    /// <summary>
    /// A target of any other type throws InvalidCastException at the cast. A null target passes the
    /// cast and reaches the ArgumentNullException in ApplyTo.
    /// </summary>
    void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter) {
      ApplyTo((MagnitudeNameTemplateProperties)target, recordFactory, filter);
    }

    /// <summary>
    /// Each of the 32 properties is copied unless a filter is given and returns false for it. The
    /// filter receives this instance as the source and the property name taken from nameof. For
    /// example, a filter that accepts only "ThousandName" leaves every other value on target as it
    /// was. The method is virtual, so a subclass can add its own members, and the explicit
    /// interface member reaches that override.
    /// </summary>
    public virtual void ApplyTo(MagnitudeNameTemplateProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null) {
      // Checked before any copy, so a null target throws with nothing changed on either side.
      if (target == null) throw new ArgumentNullException(nameof(target));
      // A null filter copies everything; a non-null filter is called once per property, 32 times
      // per call, in the order written here.
      if (filter == null || filter(this, nameof(SeptillionthName))) target.SeptillionthName = SeptillionthName;
      if (filter == null || filter(this, nameof(SextillionthName))) target.SextillionthName = SextillionthName;
      if (filter == null || filter(this, nameof(QuintillionthName))) target.QuintillionthName = QuintillionthName;
      if (filter == null || filter(this, nameof(QuadrillionthName))) target.QuadrillionthName = QuadrillionthName;
      if (filter == null || filter(this, nameof(TrillionthName))) target.TrillionthName = TrillionthName;
      if (filter == null || filter(this, nameof(BillionthName))) target.BillionthName = BillionthName;
      if (filter == null || filter(this, nameof(MillionthName))) target.MillionthName = MillionthName;
      if (filter == null || filter(this, nameof(ThousandthName))) target.ThousandthName = ThousandthName;
      if (filter == null || filter(this, nameof(ThousandName))) target.ThousandName = ThousandName;
      if (filter == null || filter(this, nameof(MillionName))) target.MillionName = MillionName;
      if (filter == null || filter(this, nameof(BillionName))) target.BillionName = BillionName;
      if (filter == null || filter(this, nameof(TrillionName))) target.TrillionName = TrillionName;
      if (filter == null || filter(this, nameof(QuadrillionName))) target.QuadrillionName = QuadrillionName;
      if (filter == null || filter(this, nameof(QuintillionName))) target.QuintillionName = QuintillionName;
      if (filter == null || filter(this, nameof(SextillionName))) target.SextillionName = SextillionName;
      if (filter == null || filter(this, nameof(SeptillionName))) target.SeptillionName = SeptillionName;
      // The *Source properties pass through the same filter rule on their own names, so accepting
      // "ThousandName" alone does not bring "ThousandNameSource" with it; each needs its own
      // accepted entry.
      if (filter == null || filter(this, nameof(SeptillionthNameSource))) target.SeptillionthNameSource = SeptillionthNameSource;
      if (filter == null || filter(this, nameof(SextillionthNameSource))) target.SextillionthNameSource = SextillionthNameSource;
      if (filter == null || filter(this, nameof(QuintillionthNameSource))) target.QuintillionthNameSource = QuintillionthNameSource;
      if (filter == null || filter(this, nameof(QuadrillionthNameSource))) target.QuadrillionthNameSource = QuadrillionthNameSource;
      if (filter == null || filter(this, nameof(TrillionthNameSource))) target.TrillionthNameSource = TrillionthNameSource;
      if (filter == null || filter(this, nameof(BillionthNameSource))) target.BillionthNameSource = BillionthNameSource;
      if (filter == null || filter(this, nameof(MillionthNameSource))) target.MillionthNameSource = MillionthNameSource;
      if (filter == null || filter(this, nameof(ThousandthNameSource))) target.ThousandthNameSource = ThousandthNameSource;
      if (filter == null || filter(this, nameof(ThousandNameSource))) target.ThousandNameSource = ThousandNameSource;
      if (filter == null || filter(this, nameof(MillionNameSource))) target.MillionNameSource = MillionNameSource;
      if (filter == null || filter(this, nameof(BillionNameSource))) target.BillionNameSource = BillionNameSource;
      if (filter == null || filter(this, nameof(TrillionNameSource))) target.TrillionNameSource = TrillionNameSource;
      if (filter == null || filter(this, nameof(QuadrillionNameSource))) target.QuadrillionNameSource = QuadrillionNameSource;
      if (filter == null || filter(this, nameof(QuintillionNameSource))) target.QuintillionNameSource = QuintillionNameSource;
      if (filter == null || filter(this, nameof(SextillionNameSource))) target.SextillionNameSource = SextillionNameSource;
      if (filter == null || filter(this, nameof(SeptillionNameSource))) target.SeptillionNameSource = SeptillionNameSource;
    }

    /// <summary>
    /// Each call passes the name of a *Source property first and the name of the property it feeds
    /// second, typed as string, for all sixteen pairs. The store, variables and converter are
    /// handed through unchanged.
    /// </summary>
    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter) {
      RecordSetLoader.ApplyVariable<string>(__store, __variables, __converter, nameof(SeptillionthNameSource), nameof(SeptillionthName));
      RecordSetLoader.ApplyVariable<string>(__store, __variables, __converter, nameof(SextillionthNameSource), nameof(SextillionthName));
      RecordSetLoader.ApplyVariable<string>(__store, __variables, __converter, nameof(QuintillionthNameSource), nameof(QuintillionthName));
      RecordSetLoader.ApplyVariable<string>(__store, __variables, __converter, nameof(QuadrillionthNameSource), nameof(QuadrillionthName));
      RecordSetLoader.ApplyVariable<string>(__store, __variables, __converter, nameof(TrillionthNameSource), nameof(TrillionthName));
      RecordSetLoader.ApplyVariable<string>(__store, __variables, __converter, nameof(BillionthNameSource), nameof(BillionthName));
      RecordSetLoader.ApplyVariable<string>(__store, __variables, __converter, nameof(MillionthNameSource), nameof(MillionthName));
      RecordSetLoader.ApplyVariable<string>(__store, __variables, __converter, nameof(ThousandthNameSource), nameof(ThousandthName));
      RecordSetLoader.ApplyVariable<string>(__store, __variables, __converter, nameof(ThousandNameSource), nameof(ThousandName));
      RecordSetLoader.ApplyVariable<string>(__store, __variables, __converter, nameof(MillionNameSource), nameof(MillionName));
      RecordSetLoader.ApplyVariable<string>(__store, __variables, __converter, nameof(BillionNameSource), nameof(BillionName));
      RecordSetLoader.ApplyVariable<string>(__store, __variables, __converter, nameof(TrillionNameSource), nameof(TrillionName));
      RecordSetLoader.ApplyVariable<string>(__store, __variables, __converter, nameof(QuadrillionNameSource), nameof(QuadrillionName));
      RecordSetLoader.ApplyVariable<string>(__store, __variables, __converter, nameof(QuintillionNameSource), nameof(QuintillionName));
      RecordSetLoader.ApplyVariable<string>(__store, __variables, __converter, nameof(SextillionNameSource), nameof(SextillionName));
      // The list ends with the SeptillionName pair, in the same order as ApplyTo and the load.
      RecordSetLoader.ApplyVariable<string>(__store, __variables, __converter, nameof(SeptillionNameSource), nameof(SeptillionName));
    }

    /// <summary>
    /// Forwards to the protected virtual method, so an override in a subclass is what a load
    /// through IGeneratedLoadRecord runs.
    /// </summary>
    void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
      LoadRecordFromStoreGenerated(__store, __converter, __factory);
    }

    /// <summary>
    /// Assigns every property from the store in turn: the sixteen names first, then the sixteen
    /// *Source properties. Each Load call receives this instance, the store, the converter, the
    /// property name and a default whose type fixes the loaded type as string.
    /// </summary>
    protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
      // The defaults for the names are their lowercase words, so SeptillionthName is given
      // "septillionth" as its fallback.
      SeptillionthName = RecordSetLoader.Load(this, __store, __converter, nameof(SeptillionthName), "septillionth");
      SextillionthName = RecordSetLoader.Load(this, __store, __converter, nameof(SextillionthName), "sextillionth");
      QuintillionthName = RecordSetLoader.Load(this, __store, __converter, nameof(QuintillionthName), "quintillionth");
      QuadrillionthName = RecordSetLoader.Load(this, __store, __converter, nameof(QuadrillionthName), "quadrillionth");
      TrillionthName = RecordSetLoader.Load(this, __store, __converter, nameof(TrillionthName), "trillionth");
      BillionthName = RecordSetLoader.Load(this, __store, __converter, nameof(BillionthName), "billionth");
      MillionthName = RecordSetLoader.Load(this, __store, __converter, nameof(MillionthName), "millionth");
      ThousandthName = RecordSetLoader.Load(this, __store, __converter, nameof(ThousandthName), "thousandth");
      // The plain magnitudes start here and run upward from "thousand" to "septillion", while the
      // ordinals above ran downward from "septillionth" to "thousandth".
      ThousandName = RecordSetLoader.Load(this, __store, __converter, nameof(ThousandName), "thousand");
      MillionName = RecordSetLoader.Load(this, __store, __converter, nameof(MillionName), "million");
      BillionName = RecordSetLoader.Load(this, __store, __converter, nameof(BillionName), "billion");
      TrillionName = RecordSetLoader.Load(this, __store, __converter, nameof(TrillionName), "trillion");
      QuadrillionName = RecordSetLoader.Load(this, __store, __converter, nameof(QuadrillionName), "quadrillion");
      QuintillionName = RecordSetLoader.Load(this, __store, __converter, nameof(QuintillionName), "quintillion");
      SextillionName = RecordSetLoader.Load(this, __store, __converter, nameof(SextillionName), "sextillion");
      SeptillionName = RecordSetLoader.Load(this, __store, __converter, nameof(SeptillionName), "septillion");
      // (string)null gives Load a typed default, so its type argument resolves to string. A bare
      // null has no type, leaving the generic call with nothing to infer from.
      SeptillionthNameSource = RecordSetLoader.Load(this, __store, __converter, nameof(SeptillionthNameSource), (string)null);
      SextillionthNameSource = RecordSetLoader.Load(this, __store, __converter, nameof(SextillionthNameSource), (string)null);
      QuintillionthNameSource = RecordSetLoader.Load(this, __store, __converter, nameof(QuintillionthNameSource), (string)null);
      QuadrillionthNameSource = RecordSetLoader.Load(this, __store, __converter, nameof(QuadrillionthNameSource), (string)null);
      TrillionthNameSource = RecordSetLoader.Load(this, __store, __converter, nameof(TrillionthNameSource), (string)null);
      BillionthNameSource = RecordSetLoader.Load(this, __store, __converter, nameof(BillionthNameSource), (string)null);
      MillionthNameSource = RecordSetLoader.Load(this, __store, __converter, nameof(MillionthNameSource), (string)null);
      ThousandthNameSource = RecordSetLoader.Load(this, __store, __converter, nameof(ThousandthNameSource), (string)null);
      ThousandNameSource = RecordSetLoader.Load(this, __store, __converter, nameof(ThousandNameSource), (string)null);
      MillionNameSource = RecordSetLoader.Load(this, __store, __converter, nameof(MillionNameSource), (string)null);
      BillionNameSource = RecordSetLoader.Load(this, __store, __converter, nameof(BillionNameSource), (string)null);
      TrillionNameSource = RecordSetLoader.Load(this, __store, __converter, nameof(TrillionNameSource), (string)null);
      QuadrillionNameSource = RecordSetLoader.Load(this, __store, __converter, nameof(QuadrillionNameSource), (string)null);
      QuintillionNameSource = RecordSetLoader.Load(this, __store, __converter, nameof(QuintillionNameSource), (string)null);
      SextillionNameSource = RecordSetLoader.Load(this, __store, __converter, nameof(SextillionNameSource), (string)null);
      // Every one of the 32 properties is assigned a result here, even where the store held
      // nothing for it, since each line assigns the return value of Load.
      SeptillionNameSource = RecordSetLoader.Load(this, __store, __converter, nameof(SeptillionNameSource), (string)null);
    }
  }
}
