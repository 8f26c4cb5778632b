namespace ZallaRen.DataSeries;

using ZallaRen.Common.Entities;

/// <summary>
/// One value repeated over count indexes from startIndex; missing outside them.
/// </summary>
public sealed class SingleValueVector : IObservationValueVector
{
    private readonly ObservationValue m_value;
    private readonly int m_startIndex;
    private readonly int m_count;

    public SingleValueVector(ObservationValue value, int startIndex, int count)
    {
        this.m_value = value;
        this.m_startIndex = startIndex;
        this.m_count = count;
    }

    public ObservationValue this[int index] => (uint)(index - this.m_startIndex) < (uint)this.m_count ? this.m_value : ObservationValue.Missing;
}
