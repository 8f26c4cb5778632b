namespace ZallaRen.DataRelease
{
    /// <summary>
    /// Defines if a value provided or expected as part of a release is the final or a preliminary value
    /// </summary>
    public enum ReleaseValueType
    {
        /// <summary>
        /// None, value zero, is the enum default when neither final nor preliminary is known.
        /// </summary>
        None = 0,
        Final = 1,
        Preliminary = 2,
    }
}
