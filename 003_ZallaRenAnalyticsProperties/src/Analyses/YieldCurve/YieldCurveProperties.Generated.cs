/*
 * Moves YieldCurveProperties between instances and a property store: two scalar choices and two
 * nested objects. ApplyTo copies YieldRate and OutputUnit, then applies ModelSettings and
 * DateDefinitions into the target's nested objects, creating those objects when the target has
 * none. The static constructor registers ApplyVariablesGenerated, which resolves document
 * variables in each nested store present. LoadRecordFromStoreGenerated resolves scalars from the
 * stored value, then an IPropertyDefault default, then a fixed value. It loads each nested object
 * through a temporary AnalysisChannelProperties wrapper, creating the object when this instance
 * holds none.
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

  public partial class YieldCurveProperties :
    IGeneratedApplyProperties<YieldCurveProperties>,
    IGeneratedApplyProperties,
    IGeneratedLoadRecord
  {
    static YieldCurveProperties()
    {
      ManuscriptUtilities.RegisterApplyVariables<YieldCurveProperties>(ApplyVariablesGenerated);
    }

    void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
    {
      // The cast throws InvalidCastException if target is another type.
      ApplyTo((YieldCurveProperties)target, recordFactory, filter);
    }

    ///<summary>
    ///Applies the primitive types from this instance to the corresponding target instance
    ///</summary>
    public virtual void ApplyTo(YieldCurveProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
    {
      if (target == null) throw new ArgumentNullException("target");

      if ((filter == null || filter(this, "YieldRate")))
      {
        target.YieldRate = (YieldRateType)(this.YieldRate);
      }

      if ((filter == null || filter(this, "OutputUnit")))
      {
        target.OutputUnit = (YieldCurveOutputUnitType)(this.OutputUnit);
      }

      if ((filter == null || filter(this, "ModelSettings")))
      {
        var source = this.ModelSettings;
        // A null source is an error even though a null target object is tolerated.
        if(source == null) throw new ArgumentException("Nested property 'ModelSettings' in source must not be null.");
        // handle nested generated classes
        var sourceTarget = target.ModelSettings;
        // Both nested properties have setters, so a missing target object is replaced instead of
        // rejected.
        if (sourceTarget == null)
        {
          // The factory is asked first, keyed by property name and given the source; if it returns
          // null, a parameterless instance is made with Activator.
          sourceTarget = (YieldCurveModelSettings)recordFactory.Create(typeof(YieldCurveModelSettings), "ModelSettings", source) ?? Activator.CreateInstance<YieldCurveModelSettings>();
          target.ModelSettings = sourceTarget;
        }
        // By this point sourceTarget is never null.
        ManuscriptUtilities.ApplyProperties2(source, sourceTarget, recordFactory, filter);
      }

      if ((filter == null || filter(this, "DateDefinitions")))
      {
        var source = this.DateDefinitions;
        if(source == null) throw new ArgumentException("Nested property 'DateDefinitions' in source must not be null.");
        // handle nested generated classes
        var sourceTarget = target.DateDefinitions;
        if (sourceTarget == null)
        {
          // Same creation order as ModelSettings: factory result first, Activator fallback second.
          sourceTarget = (YieldCurveDateDefinitions)recordFactory.Create(typeof(YieldCurveDateDefinitions), "DateDefinitions", source) ?? Activator.CreateInstance<YieldCurveDateDefinitions>();
          target.DateDefinitions = sourceTarget;
        }
        ManuscriptUtilities.ApplyProperties2(source, sourceTarget, recordFactory, filter);
      }

     }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
      // handle 'ModelSettings'
      ManuscriptPropertiesBase modelSettingsManuscriptProperty;
      // Each nested entry is handled on its own; a missing one is skipped without affecting the
      // other.
      if (__store.TryGetNestedProperty("ModelSettings", out modelSettingsManuscriptProperty))
      {
        modelSettingsManuscriptProperty.ApplyVariables(typeof(YieldCurveModelSettings), __variables, __converter);
        __store.StoreProperty("ModelSettings", modelSettingsManuscriptProperty.ManuscriptPropertyStore);
      }
      // handle 'DateDefinitions'
      ManuscriptPropertiesBase dateDefinitionsManuscriptProperty;
      if (__store.TryGetNestedProperty("DateDefinitions", out dateDefinitionsManuscriptProperty))
      {
        dateDefinitionsManuscriptProperty.ApplyVariables(typeof(YieldCurveDateDefinitions), __variables, __converter);
        // The resolved nested store replaces what is held under the same key.
        __store.StoreProperty("DateDefinitions", dateDefinitionsManuscriptProperty.ManuscriptPropertyStore);
      }

    }

    void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
      LoadRecordFromStoreGenerated(__store, __converter, __factory);
    }

    protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
      // Scalars resolve in order: stored value, converted if its type differs; then an
      // IPropertyDefault default; then a fixed value.
      var __propertyObject_0000 = __store.GetPropertyObject("YieldRate");
      if (__propertyObject_0000 != null)
      {
        var __assignableValue_0000 = __propertyObject_0000 is YieldRateType ? (YieldRateType)__propertyObject_0000 : __converter.ChangeType<YieldRateType>(__propertyObject_0000);
        this.YieldRate = (YieldRateType)__assignableValue_0000;
      }
      else
      {
        var __propertyDefault_0000 = (this as IPropertyDefault);
        if (__propertyDefault_0000 != null && __propertyDefault_0000.HasDefaultValue("YieldRate"))
        {
          var __defaultValue = __propertyDefault_0000.GetDefaultValue("YieldRate");
          // A null default leaves YieldRate unchanged, because an enum cannot hold null.
          if (__defaultValue is YieldRateType)
            this.YieldRate = (YieldRateType)__defaultValue;
          else if (__defaultValue != null)
            this.YieldRate = __converter.ChangeType<YieldRateType>(__defaultValue);
        }
        else
        {
          // Effective matches the attribute Default; the backing field has no initializer.
          this.YieldRate = (YieldRateType)YieldRateType.Effective;
        }
      }
      
      var __propertyObject_0001 = __store.GetPropertyObject("OutputUnit");
      if (__propertyObject_0001 != null)
      {
        var __assignableValue_0001 = __propertyObject_0001 is YieldCurveOutputUnitType ? (YieldCurveOutputUnitType)__propertyObject_0001 : __converter.ChangeType<YieldCurveOutputUnitType>(__propertyObject_0001);
        this.OutputUnit = (YieldCurveOutputUnitType)__assignableValue_0001;
      }
      else
      {
        var __propertyDefault_0001 = (this as IPropertyDefault);
        if (__propertyDefault_0001 != null && __propertyDefault_0001.HasDefaultValue("OutputUnit"))
        {
          var __defaultValue = __propertyDefault_0001.GetDefaultValue("OutputUnit");
          if (__defaultValue is YieldCurveOutputUnitType)
            this.OutputUnit = (YieldCurveOutputUnitType)__defaultValue;
          else if (__defaultValue != null)
            this.OutputUnit = __converter.ChangeType<YieldCurveOutputUnitType>(__defaultValue);
        }
        else
        {
          // Rate matches the field initializer and the attribute Default.
          this.OutputUnit = (YieldCurveOutputUnitType)YieldCurveOutputUnitType.Rate;
        }
      }

      // Any stored value that is not an ImmutableSearchTree becomes null and is read as an empty
      // tree below.
      var __propertyObject_0002 = __store.GetPropertyObject("ModelSettings") as ImmutableSearchTree<string, object>;
      // Property 'ModelSettings' is a nested property. Build a props wrapper 
      var __target_0002 = this.ModelSettings;
      // An existing object is reloaded in place, so references to it stay valid.
      if (__target_0002 != null) {
        var __tmpDps_0002 = new AnalysisChannelProperties("ModelSettings", __propertyObject_0002 ?? ImmutableSearchTree<string, object>.Empty);
        __tmpDps_0002.LoadRecord(__target_0002, __converter, __factory);
      }
      else {
        var __tmpDps_0002 = new AnalysisChannelProperties("ModelSettings", __propertyObject_0002 ?? ImmutableSearchTree<string, object>.Empty);
        // With no existing object, the factory builds one from the wrapper; if it returns null,
        // ModelSettings stays null.
        var __tmp_0002 = (YieldCurveModelSettings)__factory.Create(typeof(YieldCurveModelSettings), "ModelSettings", __tmpDps_0002);
        if (__tmp_0002 != null) {
          __tmpDps_0002.LoadRecord(__tmp_0002, __converter, __factory);
          // The property is assigned only after the new object has been fully loaded.
          this.ModelSettings = __tmp_0002;
        }
      }

      var __propertyObject_0003 = __store.GetPropertyObject("DateDefinitions") as ImmutableSearchTree<string, object>;
      // Property 'DateDefinitions' is a nested property. Build a props wrapper 
      var __target_0003 = this.DateDefinitions;
      if (__target_0003 != null) {
        var __tmpDps_0003 = new AnalysisChannelProperties("DateDefinitions", __propertyObject_0003 ?? ImmutableSearchTree<string, object>.Empty);
        __tmpDps_0003.LoadRecord(__target_0003, __converter, __factory);
      }
      else {
        var __tmpDps_0003 = new AnalysisChannelProperties("DateDefinitions", __propertyObject_0003 ?? ImmutableSearchTree<string, object>.Empty);
        // Same as ModelSettings: a null factory result leaves DateDefinitions null.
        var __tmp_0003 = (YieldCurveDateDefinitions)__factory.Create(typeof(YieldCurveDateDefinitions), "DateDefinitions", __tmpDps_0003);
        if (__tmp_0003 != null) {
          __tmpDps_0003.LoadRecord(__tmp_0003, __converter, __factory);
          this.DateDefinitions = __tmp_0003;
        }
      }
      var propState = this as IManuscriptPropertiesState;
      if (propState != null)
      {
        // Called once, after both nested objects have been loaded.
        propState.DoneSettingPropertiesFromSet();
      }

    }

  }
}
