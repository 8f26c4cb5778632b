using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;

namespace Belnetor.ComApi
{
    /// <summary>
    /// Interface for a Quanovel metadata collection.
    /// </summary>
    [Guid("D23DE9DE-0D6C-4313-ADE1-465623E6E897"), ComVisible(true), Description("Interface for a Quanovel metadata collection."), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMetadata
    {
        /// <summary>
        /// Gets a value indicating whether this instance is readonly.
        /// </summary>
        [DispId(1), Description("Gets a value indicating whether this instance is readonly.")]
        bool IsReadonly { get; }

        /// <summary>
        /// Get the first metadata value with the specified name.
        /// </summary>
        [DispId(2), Description("Get the first metadata value with the specified name.")]
        object GetFirstValue(string name);

        /// <summary>
        /// Get a list of metadata values with the specified name.
        /// </summary>
        [DispId(3), Description("Get a list of metadata values with the specified name.")]
        object[] GetValues(string name);

        /// <summary>
        /// Get a list of metadata names and their descriptions.
        /// </summary>
        [DispId(4), Description("Get a list of metadata names and their descriptions.")]
        string[,] ListNames();

        /// <summary>
        /// Add a value to the metadata collection. The value can be a single value or a list of values.
        /// </summary>
        [DispId(5), Description("Add a value to the metadata collection. The value can be a single value or a list of values.")]
        void AddValue(string name, object value);

        /// <summary>
        /// Hide a value inherited from a parent metadata collection.
        /// </summary>
        [DispId(6), Description("Hide a value inherited from a parent metadata collection.")]
        void HideValue(string name);
    }
}
