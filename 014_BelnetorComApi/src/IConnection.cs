using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ZallaRen.Common;
using ZallaRen.Communication;

namespace Belnetor.ComApi
{
    /// <summary>
    /// Interface for a Quanovel connection.
    /// </summary>
    [Guid("473445E5-C00B-4A5D-85D5-AEF133256DB4"), ComVisible(true), Description("Interface for a Quanovel connection."), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IConnection
    {
        /// <summary>
        /// The database.
        /// </summary>
        [DispId(0), Description("The database.")]
        IDatabase Database { get; }

        /// <summary>
        /// Close the connection.
        /// </summary>
        [DispId(1), Description("Close the connection.")]
        void Close();

        /// <summary>
        /// Get the version of the API.
        /// </summary>
        [DispId(2), Description("Get the version of the API.")]
        int[] Version { get; }

        /// <summary>
        /// Convert local time to UTC.
        /// </summary>
        [DispId(3), Description("Convert local time to UTC.")]
        DateTime LocalTimeToUtc(DateTime localTime);

        /// <summary>
        /// Convert UTC to local time.
        /// </summary>
        [DispId(4), Description("Convert UTC to local time.")]
        DateTime UtcToLocalTime(DateTime utcTime);
    }
}
