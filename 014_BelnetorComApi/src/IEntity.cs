using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Entities;

namespace Belnetor.ComApi
{
    /// <summary>
    /// Interface for a database Quanovel entity.
    /// </summary>
    [Guid("52191E20-CEDC-4A2D-AFED-FE65DADD59AE"), ComVisible(true), Description("Interface for a database Quanovel entity."), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IEntity
    {
        /// <summary>
        /// The name of the entity.
        /// </summary>
        [DispId(0), Description("The name of the entity.")]
        string Name { get; }

        /// <summary>
        /// The primary name of the entity.
        /// </summary>
        [DispId(1), Description("The primary name of the entity.")]
        string PrimaryName { get; }

        /// <summary>
        /// Is true if the request resulted in an error. The ErrorMessage property contains the error message.
        /// </summary>
        [DispId(2), Description("Is true if the request resulted in an error. The ErrorMessage property contains the error message.")]
        bool IsError { get; }

        /// <summary>
        /// The error message if IsError is true. Otherwise it is empty.
        /// </summary>
        [DispId(3), Description("The error message if IsError is true. Otherwise it is empty.")]
        string ErrorMessage { get; }

        /// <summary>
        /// The title of the entity.
        /// </summary>
        [DispId(4), Description("The title of the entity.")]
        string Title { get; }

        /// <summary>
        /// The metadata for the entity.
        /// </summary>
        [DispId(5), Description("The metadata for the entity.")]
        IMetadata Metadata { get; }
    }

}
