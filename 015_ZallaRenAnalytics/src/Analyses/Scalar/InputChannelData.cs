using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Scalar
{
    /// <summary>
    /// The input channel result type.
    /// </summary>
    public record InputChannelData(ObservationValueCollection Observations, SeriesCalendarFrequency Frequency, MetaAttributeCollection Meta);
}
