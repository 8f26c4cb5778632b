/*
 * Holds one channel's seasonal adjustment settings: the method, a weight time window, and an id
 * for the weights output channel. Changing Method to anything but None fills in a weights channel
 * id if none exists yet, and only then raises the change event. The two weight times notify
 * through UpdateProperty. CreateWeightChannelId derives a separate id by adding a fixed suffix to
 * an input channel id.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Lists;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustment
{
    public class SeasonalAdjustmentChannelProperties : ListChannelBase
    {
        private SeasonalAdjustmentMethod m_method;

        [ManuscriptProperty("Seasonal adjustment method", Default = SeasonalAdjustmentMethod.None, DirectsOtherProperties = true)]
        public SeasonalAdjustmentMethod Method
        {
            get => m_method;
            set
            {
                // Equal values return early, so the id check and the change event run only on a
                // real change.
                if (value != m_method)
                {
                    m_method = value;
                    // The id is assigned before the event, so listeners already see it when
                    // Method's change is raised.
                    UpdateWeightCalculationChannelId();

                    OnPropertyChanged(nameof(Method));
                }
            }
        }


        private PointInTime m_weightStartTime;
        [ManuscriptProperty("Weight start time", Default = PointInTime.EmptyString)]
        public PointInTime WeightStartTime
        {
            get => m_weightStartTime;
            set => UpdateProperty(ref m_weightStartTime, value);
        }

        private PointInTime m_weightEndTime;
        [ManuscriptProperty("Weight end time", Default = PointInTime.EmptyString)]
        public PointInTime WeightEndTime
        {
            get => m_weightEndTime;
            set => UpdateProperty(ref m_weightEndTime, value);
        }

        [ManuscriptProperty("Channel Id for weights calculation output.")]
        public string WeightsCalculationChannelId { get; set; }

        private void UpdateWeightCalculationChannelId()
        {
            // Only a null id is filled, so the id stays the same across later method changes and
            // even after a switch back to None.
            if (Method != SeasonalAdjustmentMethod.None && WeightsCalculationChannelId is null)
                WeightsCalculationChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
        }

        /// <summary>
        /// Plain concatenation: "abc" gives "abcsamaweights". A null input gives just the suffix,
        /// because C# treats null as empty in string concatenation.
        /// </summary>
        public static string CreateWeightChannelId(string inputChannelId)
        {
            return inputChannelId + "samaweights";
        }
    }
}
