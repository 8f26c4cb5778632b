namespace ZallaRen.Common
{
    /// <summary>
    /// An interface for something providing names for magnitude scales.
    /// </summary>
    public interface IScaleMagnitudeNameProvider
    {
        /// <summary>
        /// Obtains a printable string that represents a given scale, e.g. "1,000" or "Magnitude 3,000"
        /// </summary>
        /// <param name="scale">The scale to convert to a string.</param>
        string GetNameForScale(int scale);
    }
}
