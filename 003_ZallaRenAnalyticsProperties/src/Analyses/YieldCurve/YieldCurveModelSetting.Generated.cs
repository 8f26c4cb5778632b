/*
 * Moves YieldCurveModelSetting values between instances and a property store. ApplyTo copies the
 * five scalar settings, each gated by the optional filter, then pushes SeriesDefinitions into the
 * target's existing nested object. LoadRecordFromStoreGenerated resolves each scalar from the
 * stored value, then from an IPropertyDefault default, then from a fixed value. It loads the
 * nested SeriesDefinitions through a temporary AnalysisChannelProperties wrapper. The static
 * constructor registers ApplyVariablesGenerated, which resolves document variables only in the
 * nested SeriesDefinitions store.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.YieldCurve
{
  using ZallaRen.Common;
  using ZallaRen.Common.Collections;
  using ZallaRen.Common.Extensions;
  using System;
  using System.Linq;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using ZallaRen.Common.Entities;

  public partial class YieldCurveModelSetting :
    IGeneratedApplyProperties<YieldCurveModelSetting>,
    IGeneratedApplyProperties,
    IGeneratedLoadRecord
  {
    static YieldCurveModelSetting()
    {
      ManuscriptUtilities.RegisterApplyVariables<YieldCurveModelSetting>(ApplyVariablesGenerated);
    }

    void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
    {
      // The cast throws InvalidCastException if target is another type.
      ApplyTo((YieldCurveModelSetting)target, recordFactory, filter);
    }

    ///<summary>
    ///Applies the primitive types from this instance to the corresponding target instance
    ///</summary>
    public virtual void ApplyTo(YieldCurveModelSetting target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
    {
      if (target == null) throw new ArgumentNullException("target");

      // A null filter copies every property; otherwise each property name is offered to the filter
      // separately, so a partial copy is possible.
      if ((filter == null || filter(this, "Name")))
      {
        // The casts here are identity casts, because source and target properties share the same
        // type.
        target.Name = (string)(this.Name);
      }

      if ((filter == null || filter(this, "UseCubicNaturalSpline")))
      {
        target.UseCubicNaturalSpline = (bool)(this.UseCubicNaturalSpline);
      }

      if ((filter == null || filter(this, "CalculationUnit")))
      {
        target.CalculationUnit = (SeriesCalendarFrequency)(this.CalculationUnit);
      }

      if ((filter == null || filter(this, "CalculationCount")))
      {
        target.CalculationCount = (double)(this.CalculationCount);
      }

      if ((filter == null || filter(this, "RateCalculation")))
      {
        target.RateCalculation = (YieldRateCalculationType)(this.RateCalculation);
      }

      if ((filter == null || filter(this, "SeriesDefinitions")))
      {
        var source = this.SeriesDefinitions;
        if(source == null) throw new ArgumentException("Nested property 'SeriesDefinitions' in source must not be null.");
        var sourceTarget = target.SeriesDefinitions;
        // SeriesDefinitions has no setter, so the target cannot be given a new object; a null one
        // is rejected instead of being created as settable nested properties are.
        if(sourceTarget == null) throw new ArgumentException("Nested target property 'SeriesDefinitions' must not be null because it does not have a setter.");
        ManuscriptUtilities.ApplyProperties2(source, sourceTarget, recordFactory, filter);
      }

     }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
      // handle 'SeriesDefinitions'
      ManuscriptPropertiesBase seriesDefinitionsManuscriptProperty;
      // If the store has no nested SeriesDefinitions entry, nothing is resolved or stored.
      if (__store.TryGetNestedProperty("SeriesDefinitions", out seriesDefinitionsManuscriptProperty))
      {
        seriesDefinitionsManuscriptProperty.ApplyVariables(typeof(YieldCurveSeriesDefinitions), __variables, __converter);
        // The variable-resolved nested store is written back under the same key.
        __store.StoreProperty("SeriesDefinitions", seriesDefinitionsManuscriptProperty.ManuscriptPropertyStore);
      }

    }

    void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
      LoadRecordFromStoreGenerated(__store, __converter, __factory);
    }

    protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
      // Every scalar follows the same order: a stored value, converted by the IConverter if its
      // runtime type differs; otherwise an IPropertyDefault default, if this instance implements
      // that interface; otherwise a fixed value.
      var __propertyObject_0000 = __store.GetPropertyObject("Name");
      if (__propertyObject_0000 != null)
      {
        // A string is taken as it is; any other stored object is converted.
        var __assignableValue_0000 = __propertyObject_0000 as string ?? __converter.ChangeType<string>(__propertyObject_0000);
        this.Name = (string)__assignableValue_0000;
      }
      else
      {
        var __propertyDefault_0000 = (this as IPropertyDefault);
        if (__propertyDefault_0000 != null && __propertyDefault_0000.HasDefaultValue("Name"))
        {
          var __defaultValue = __propertyDefault_0000.GetDefaultValue("Name");
          // A null default gives a null Name without calling the converter.
          var __assignableValue_0000 = __defaultValue as string ?? (__defaultValue != null ? __converter.ChangeType<string>(__defaultValue) : null);
          this.Name = (string)__assignableValue_0000;
        }
        else
        {
          // With neither a stored value nor a default, Name is cleared instead of kept.
          this.Name = null;
        }
      }
      
      var __propertyObject_0001 = __store.GetPropertyObject("UseCubicNaturalSpline");
      if (__propertyObject_0001 != null)
      {
        // For example, a stored boxed true is unboxed directly, while a stored string goes through
        // the converter.
        var __assignableValue_0001 = __propertyObject_0001 is bool ? (bool)__propertyObject_0001 : __converter.ChangeType<bool>(__propertyObject_0001);
        this.UseCubicNaturalSpline = (bool)__assignableValue_0001;
      }
      else
      {
        var __propertyDefault_0001 = (this as IPropertyDefault);
        if (__propertyDefault_0001 != null && __propertyDefault_0001.HasDefaultValue("UseCubicNaturalSpline"))
        {
          var __defaultValue = __propertyDefault_0001.GetDefaultValue("UseCubicNaturalSpline");
          // Unlike Name, a null default here leaves UseCubicNaturalSpline at its current value,
          // because a bool cannot hold null.
          if (__defaultValue is bool)
            this.UseCubicNaturalSpline = (bool)__defaultValue;
          else if (__defaultValue != null)
            this.UseCubicNaturalSpline = __converter.ChangeType<bool>(__defaultValue);
        }
        else
        {
          // false matches both the field initializer and the attribute Default.
          this.UseCubicNaturalSpline = (bool)false;
        }
      }

      var __propertyObject_0002 = __store.GetPropertyObject("CalculationUnit");
      if (__propertyObject_0002 != null)
      {
        // An enum stored as itself is unboxed; a stored name or number is converted.
        var __assignableValue_0002 = __propertyObject_0002 is SeriesCalendarFrequency ? (SeriesCalendarFrequency)__propertyObject_0002 : __converter.ChangeType<SeriesCalendarFrequency>(__propertyObject_0002);
        this.CalculationUnit = (SeriesCalendarFrequency)__assignableValue_0002;
      }
      else
      {
        var __propertyDefault_0002 = (this as IPropertyDefault);
        if (__propertyDefault_0002 != null && __propertyDefault_0002.HasDefaultValue("CalculationUnit"))
        {
          var __defaultValue = __propertyDefault_0002.GetDefaultValue("CalculationUnit");
          if (__defaultValue is SeriesCalendarFrequency)
            this.CalculationUnit = (SeriesCalendarFrequency)__defaultValue;
          else if (__defaultValue != null)
            this.CalculationUnit = __converter.ChangeType<SeriesCalendarFrequency>(__defaultValue);
        }
        else
        {
          // Monthly matches the field initializer and the attribute Default.
          this.CalculationUnit = (SeriesCalendarFrequency)SeriesCalendarFrequency.Monthly;
        }
      }

      var __propertyObject_0003 = __store.GetPropertyObject("CalculationCount");
      if (__propertyObject_0003 != null)
      {
        var __assignableValue_0003 = __propertyObject_0003 is double ? (double)__propertyObject_0003 : __converter.ChangeType<double>(__propertyObject_0003);
        this.CalculationCount = (double)__assignableValue_0003;
      }
      else
      {
        var __propertyDefault_0003 = (this as IPropertyDefault);
        if (__propertyDefault_0003 != null && __propertyDefault_0003.HasDefaultValue("CalculationCount"))
        {
          var __defaultValue = __propertyDefault_0003.GetDefaultValue("CalculationCount");
          if (__defaultValue is double)
            this.CalculationCount = (double)__defaultValue;
          else if (__defaultValue != null)
            this.CalculationCount = __converter.ChangeType<double>(__defaultValue);
        }
        else
        {
          // 3.0 matches the field initializer and the attribute Default = 3.
          this.CalculationCount = (double)3.0;
        }
      }

      var __propertyObject_0004 = __store.GetPropertyObject("RateCalculation");
      if (__propertyObject_0004 != null)
      {
        var __assignableValue_0004 = __propertyObject_0004 is YieldRateCalculationType ? (YieldRateCalculationType)__propertyObject_0004 : __converter.ChangeType<YieldRateCalculationType>(__propertyObject_0004);
        this.RateCalculation = (YieldRateCalculationType)__assignableValue_0004;
      }
      else
      {
        var __propertyDefault_0004 = (this as IPropertyDefault);
        if (__propertyDefault_0004 != null && __propertyDefault_0004.HasDefaultValue("RateCalculation"))
        {
          var __defaultValue = __propertyDefault_0004.GetDefaultValue("RateCalculation");
          if (__defaultValue is YieldRateCalculationType)
            this.RateCalculation = (YieldRateCalculationType)__defaultValue;
          else if (__defaultValue != null)
            this.RateCalculation = __converter.ChangeType<YieldRateCalculationType>(__defaultValue);
        }
        else
        {
          // Spot matches the field initializer and the attribute Default.
          this.RateCalculation = (YieldRateCalculationType)YieldRateCalculationType.Spot;
        }
      }

      // A stored value that is not an ImmutableSearchTree becomes null here and is treated like a
      // missing entry.
      var __propertyObject_0005 = __store.GetPropertyObject("SeriesDefinitions") as ImmutableSearchTree<string, object>;
      // found on source object but target is read-only; populate target directly
      var __target_0005 = this.SeriesDefinitions;
      // SeriesDefinitions is get-only and set inline, so there is no path that creates it; a null
      // value would skip the nested load.
      if (__target_0005 != null)
      {
        // A missing entry is replaced by an empty tree, so the nested object is still loaded,
        // against an empty store.
        var __tmpDps_0005 = new AnalysisChannelProperties("SeriesDefinitions", __propertyObject_0005 ?? ImmutableSearchTree<string, object>.Empty);
        __tmpDps_0005.LoadRecord(__target_0005, __converter, __factory);
      }

      var propState = this as IManuscriptPropertiesState;
      if (propState != null)
      {
        // Called only after every property, including the nested one, has been loaded.
        propState.DoneSettingPropertiesFromSet();
      }

    }

  }

}
