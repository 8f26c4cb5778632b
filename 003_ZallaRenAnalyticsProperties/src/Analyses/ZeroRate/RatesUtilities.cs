/*
 * Holds settings for a zero coupon yield curve model: time epochs made of segments, which input
 * series to include, and the output maturities to produce. Each scalar setting is a backing field
 * changed only through UpdateProperty. Each collection is a get-only ObservableCollection, so
 * callers change its contents but never swap the instance. Output definitions also check their own
 * Count through IDataErrorInfo.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses.ZeroRate
{
   public partial class ZeroCouponEpochSetting : ChannelIdPropertiesBase
   {
      private PointInTime m_start = PointInTime.Empty;

      public ZeroCouponEpochSetting()
      {
         // Each new epoch gets its own channel id from Manuscript.CreateChannelId when it is
         // constructed.
         ChannelId = Manuscript.CreateChannelId();
      }

      /// <summary>
      /// The collection is created once, so anything holding it keeps seeing the same instance, and
      /// adds and removes raise collection-changed events.
      /// </summary>
      [ManuscriptChannelsProperty] public System.Collections.ObjectModel.ObservableCollection<ZeroCouponSegment> Segments { get; } = new();

      [ManuscriptProperty("The start time for the epoch", Default = "")]
      public PointInTime Start
      {
         get => m_start;
         set => UpdateProperty(ref m_start, value);
      }
   }

   public partial class ZeroCouponEpochSettings : PropertyChangedBase
   {
      [ManuscriptChannelsProperty] public System.Collections.ObjectModel.ObservableCollection<ZeroCouponEpochSetting> Epochs { get; } = new();
   }

   public partial class ZeroCouponInputSeriesDefinition : ChannelIdPropertiesBase
   {
      private bool m_isIncluded;

      [ManuscriptProperty("Whether to include a series in the yield curve model", Default = false)]
      public bool IsIncluded
      {
         get => m_isIncluded;
         set => UpdateProperty(ref m_isIncluded, value);
      }
   }

   public sealed partial class ZeroCouponOutputDefinition : ChannelIdPropertiesBase, System.ComponentModel.IDataErrorInfo
   {
      private string m_description;
      /// <summary>
      /// Together with the Annual unit below, a new output describes a three-year maturity.
      /// </summary>
      private double m_count = 3;

      private SeriesCalendarFrequency m_unit = SeriesCalendarFrequency.Annual;
      private bool m_isActive;
      private int m_tradeDayOffset;

      [ManuscriptProperty("The description of the output series")]
      public string Description
      {
         get => m_description;
         set => UpdateProperty(ref m_description, value);
      }

      [ManuscriptProperty("The maturity count", Default = 3d)]
      public double Count
      {
         get => m_count;
         set => UpdateProperty(ref m_count, value);
      }

      [ManuscriptProperty("The maturity unit", Default = SeriesCalendarFrequency.Annual)]
      public SeriesCalendarFrequency Unit
      {
         get => m_unit;
         set => UpdateProperty(ref m_unit, value);
      }

      [ManuscriptProperty("The settlement day offset", Default = false)]
      public bool IsActive
      {
         get => m_isActive;
         set => UpdateProperty(ref m_isActive, value);
      }

      [ManuscriptProperty("The settlement day offset", Default = 0)]
      public int TradeDayOffset
      {
         get => m_tradeDayOffset;
         set => UpdateProperty(ref m_tradeDayOffset, value);
      }

      /// <summary>
      /// An empty Error means no object-level error is ever reported, and validation happens only
      /// per property through the indexer.
      /// </summary>
      public string Error => string.Empty;

      /// <summary>
      /// Only Count is checked: 0.5 returns the message, 1.0 or more returns empty, and any other
      /// column name always returns empty.
      /// </summary>
      public string this[string columnName] => columnName == "Count" && m_count < 1.0 ? "The maturity length must be greather than 0" : string.Empty;
   }

   public partial class ZeroCouponOutputDefinitions : PropertyChangedBase
   {
      [ManuscriptChannelsProperty] public System.Collections.ObjectModel.ObservableCollection<ZeroCouponOutputDefinition> Outputs { get; } = new();
   }
}
