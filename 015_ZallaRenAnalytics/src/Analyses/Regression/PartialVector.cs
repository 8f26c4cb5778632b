using ZallaRen.Numerical;

namespace ZallaRen.Analytics.Analyses.Regression;

/// <summary>
/// A vector of a given length of which only the first values are known, such as an independent
/// that ends before the forecast horizon does; the values after them read as missing (NaN).
/// </summary>
public sealed class PartialVector
{
    private readonly Vector m_values;
    private readonly int m_count;

    public PartialVector(Vector values, int count)
    {
        m_values = values;
        m_count = count;
    }

    public static explicit operator Vector(PartialVector vector) =>
        new Vector(vector.m_count, i => i < vector.m_values.Count ? vector.m_values[i] : double.NaN);
}
