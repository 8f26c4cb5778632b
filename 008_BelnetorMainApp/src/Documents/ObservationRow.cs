using ZallaRen.Common.Entities;

namespace Belnetor.MainApp.Documents;

/// <summary>
/// Reads one pasted cell as an observation, in the field form of
/// <see cref="ObservationValueCollection.Parse"/>: "f" marks a forecast, "s" a skipped cell, and
/// text that is no number gives a missing value.
/// </summary>
internal static class ObservationRow
{
    public static ObservationValue ParseObservation(string value)
    {
        var (result, skips) = ObservationValueCollection.Parse(value + ";", 0, 1.0);
        return skips.Count > 0 ? new ObservationValue(double.NaN, ObservationProperties.Skip) : result.AsArray()[0];
    }
}
