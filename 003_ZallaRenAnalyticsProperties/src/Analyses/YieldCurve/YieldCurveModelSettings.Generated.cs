/*
 * Keeps the Settings collection of yield curve model settings in step with a property store in
 * which each channel holds one setting. ApplyTo copies Settings into another instance through
 * ManuscriptUtilities.ForEach, gated by an optional filter. The static constructor registers
 * ApplyVariablesGenerated, which resolves document variables channel by channel.
 * LoadRecordFromStoreGenerated matches settings to channels by ChannelId. It reloads matches,
 * creates settings for new channels through the record factory, and removes settings that no
 * channel claims. It finishes by signalling IManuscriptPropertiesState when implemented.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.YieldCurve
{
  using ZallaRen.Common;
  using ZallaRen.Common.Collections;
  using ZallaRen.Common.Extensions;
  using System;
  using System.Linq;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Diagnostics.CodeAnalysis;
  public partial class YieldCurveModelSettings :
    IGeneratedApplyProperties<YieldCurveModelSettings>,
    IGeneratedApplyProperties,
    IGeneratedLoadRecord
  {
    static YieldCurveModelSettings()
    {
      ManuscriptUtilities.RegisterApplyVariables<YieldCurveModelSettings>(ApplyVariablesGenerated);
    }

    void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
    {
      ApplyTo((YieldCurveModelSettings)target, recordFactory, filter);
    }

    ///<summary>
    ///Applies the primitive types from this instance to the corresponding target instance
    ///</summary>
    public virtual void ApplyTo(YieldCurveModelSettings target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
    {
      if (target == null) throw new ArgumentNullException("target");

      if ((filter == null || filter(this, "Settings")))
      {
        var source = this.Settings;
        // A non-ObservableCollection target becomes null and is rejected below.
        var sourceTarget = target.Settings as ObservableCollection<YieldCurveModelSetting>;
        if(source == null) throw new ArgumentException("Channel source list 'Settings' must not be null.");
        if(sourceTarget == null) throw new ArgumentException("Channel target list 'Settings' must not be null.");
        ManuscriptUtilities.ForEach(source, sourceTarget, recordFactory, filter);
      }

     }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
      foreach (AnalysisChannelProperties channelProperties in __store.Channels)
      {
        // Each channel is resolved as a YieldCurveModelSetting and then stored back.
        channelProperties.ApplyVariables(typeof(YieldCurveModelSetting), __variables, __converter);
        __store.StoreChannelProperties(channelProperties);
      }
    }

    void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
      LoadRecordFromStoreGenerated(__store, __converter, __factory);
    }

    protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
      // handle 'Settings'
      
      var settings = this.Settings;
      if (settings != null)
      {
        // Settings with a null ChannelId are not indexed, so loading neither updates nor removes
        // them; with duplicate ids the later setting wins.
        var unusedSettings = new Dictionary<string, YieldCurveModelSetting>();
        foreach (var setting in settings)
        {
          var channelId = setting.ChannelId;
          if (channelId != null)
            unusedSettings[channelId] = setting;
        }

        foreach (var channel in __store.Channels)
        {
          var channelId = channel.Id;
          YieldCurveModelSetting setting;
          if (unusedSettings.TryGetValue(channelId, out setting))
          {
            // Populate the existing settings' records from channel properties
            channel.LoadRecord(setting, __converter, __factory);
            // Once matched, a setting cannot be matched again, so a repeated channel Id falls to
            // the create branch.
            unusedSettings.Remove(channelId);
          }
          else
          {
            // Create the setting and populate it from channel properties
            var newSetting = (YieldCurveModelSetting)__factory.Create(typeof(YieldCurveModelSetting), channelId, channel);
            // A null result from the factory skips that channel.
            if (newSetting == null) continue;
            channel.LoadRecord(newSetting, __converter, __factory);
            // Backfill identifying information to prevent re-adding every load
            newSetting.ChannelId = channelId;
            // The constructor's fresh ChannelId has already been replaced by the channel Id, so a
            // later load matches this setting instead of creating another.
            if (__factory.ShouldAdd == null || __factory.ShouldAdd(channelId, newSetting))
            settings.Add(newSetting);
            
          }
        }

        // Example: settings X and Y with channels X and Z leave X reloaded, Z added, and Y removed
        // unless ShouldDelete vetoes it.
        foreach (var staleSetting in unusedSettings.Values)
        {
          if (__factory.ShouldDelete == null || __factory.ShouldDelete(staleSetting))
            settings.Remove(staleSetting);
        }
        
      }

      var propState = this as IManuscriptPropertiesState;
      if (propState != null)
      {
        // Runs after all additions and removals, so it sees the final collection.
        propState.DoneSettingPropertiesFromSet();
      }

    }

  }
}
