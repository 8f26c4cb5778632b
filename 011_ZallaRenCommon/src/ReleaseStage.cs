namespace ZallaRen.Common
{
    /// <summary>
    /// Indicates the release stage of a value.
    /// </summary>
    public enum ReleaseStage
    {
        /// <summary>
        /// No information about the release stage of the value is available.
        /// </summary>
        None,

        /// <summary>
        /// The value is a final value.
        /// </summary>
        Final,

        /// <summary>
        /// The value is initial.
        /// </summary>
        Preliminary,

        /// <summary>
        /// The value has been released sooner than expected.
        /// </summary>
        Advance
    }
}
