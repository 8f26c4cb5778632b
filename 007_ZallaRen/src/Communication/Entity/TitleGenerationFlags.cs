namespace ZallaRen.Communication.Entity
{
    using System;


    /// <summary>
    /// Defines flags for title generation.
    /// </summary>
    [Flags]
    public enum TitleGenerationFlags
    {
        /// <summary>
        /// No flag.
        /// </summary>
        None = 0,

        /// <summary>
        /// If specified, the complete title shall be generated, taking all single value attributes into account,
        /// marked as "display in title" and/or "is key attribute", otherwise the brief title.
        /// </summary>
        Complete = 1
    }
}
