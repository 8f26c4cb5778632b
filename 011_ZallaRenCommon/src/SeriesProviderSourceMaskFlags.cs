using System;

using JetBrains.Annotations;

namespace ZallaRen.Common
{
    /// <summary>
    /// The origin of the series.
    /// </summary>
    [PublicAPI]
    [Flags]
    public enum SeriesProviderSourceMaskFlags
    {
        /// <summary>
        /// The type of the series is unknown or the series has not been translated.
        /// </summary>
        None = 0,

        /// <summary>
        /// The provider is an in-house provider.
        /// </summary>
        InHouseProvider = 0x1,

        /// <summary>
        /// The series has a Talrotro origin.
        /// </summary>
        Talrotro = 0x2,

        /// <summary>
        /// The series has a CyveLia origin.
        /// </summary>
        CyveLia = 0x4,

        /// <summary>
        /// The series has an internally restricted origin.
        /// </summary>
        InternalRestricted = 0x8,
    }
}
