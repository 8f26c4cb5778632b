using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Belnetor.ComApi
{
    /// <summary>
    /// Interface for a type of metadata in the Quanovel database.
    /// </summary>
    [Guid("6E47B06E-5783-4197-91D8-39B5DE03F0ED"), ComVisible(true), Description("Interface for a type of metadata in the Quanovel database."), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMetadataInformation
    {
        /// <summary>
        /// The name of the metadata.
        /// </summary>
        [DispId(0), Description("The name of the metadata.")]
        string Name
        {
            // This is the name to pass to GetMetadataInformation and to the IMetadata value
            // methods.
            get;
        }

        /// <summary>
        /// The description of the metadata.
        /// </summary>
        [DispId(1), Description("The description of the metadata.")]
        string Description
        {
            get;
        }

        /// <summary>
        /// The comment about the metadata.
        /// </summary>
        [DispId(2), Description("The comment about the metadata.")]
        string Comment
        {
            get;
        }

        /// <summary>
        /// Returns True if this type of metadata has a list of possible values.
        /// </summary>
        [DispId(3), Description("Returns True if this type of metadata has a list of possible values.")]
        bool UsesValueList
        {
            // When this is true, GetValueInformation and ListAllValues describe the allowed
            // values.
            get;
        }

        /// <summary>
        /// The datatype that corresponds directly to the COM VT_* values.
        /// </summary>
        [DispId(4), Description("The datatype that corresponds directly to the COM VT_* values.")]
        MetadataValueType ValueType
        {
            // COM clients can compare this directly with the VT_* type of a VARIANT value.
            get;
        }

        /// <summary>
        /// If True then this type of metadata can have multiple values in a metadata collection.
        /// </summary>
        [DispId(5), Description("If True then this type of metadata can have multiple values in a metadata collection.")]
        bool CanHaveMultipleValues
        {
            // When this is true, read values with GetValues rather than GetFirstValue, and
            // ArrangeValues may order them.
            get;
        }

        /// <summary>
        /// If True then this type of metadata is an entity that can be retrieved from the database.
        /// </summary>
        [DispId(6), Description("If True then this type of metadata is an entity that can be retrieved from the database.")]
        bool IsDatabaseEntity
        {
            // When this is true, values name entities that can be passed to FetchOneEntity.
            get;
        }

        /// <summary>
        /// Format the value as a text.
        /// </summary>
        [DispId(7), Description("Format the value as a text.")]
        string GetValuePresentationText(object value);

        /// <summary>
        /// Get detailed information of a value when this type of metadata uses a list of values.
        /// </summary>
        [DispId(8), Description("Get detailed information of a value when this type of metadata uses a list of values.")]
        IMetadataValueInformation GetValueInformation(object value);

        /// <summary>
        /// Get a list of possible values for this type of metadata if it uses a list of values.
        /// </summary>
        [DispId(9), Description("Get a list of possible values for this type of metadata if it uses a list of values.")]
        [return: MarshalAs(UnmanagedType.SafeArray)]
        IMetadataValueInformation[] ListAllValues();

        /// <summary>
        /// If True then the values of this type of metadata can be listed using the ListAllValues function.
        /// </summary>
        [DispId(10), Description("If True then the values of this type of metadata can be listed using the ListAllValues function.")]
        bool CanListValues
        {
            // Check this before calling ListAllValues.
            get;
        }

        /// <summary>
        /// Arrange a set of values of a multi valued attribute.
        /// </summary>
        [DispId(11), Description("Arrange a set of values of a multi valued attribute.")]
        [return: MarshalAs(UnmanagedType.SafeArray)]
        object[] ArrangeValues(object values);

        /// <summary>
        /// Potential restriction of the data type. Can be 'date', 'json' or 'positive'.
        /// </summary>
        [DispId(12), Description("Potential restriction of the data type. Can be 'date', 'json' or 'positive'.")]
        string Restriction
        {
            // This is one of 'date', 'json' or 'positive' when the data type is restricted.
            get;
        }
    }

    /// <summary>
    /// Interface for a metadata value in the Quanovel database.
    /// </summary>
    [Guid("4F6263AB-FEA0-4EC0-AFC5-FB126B0DA644"), ComVisible(true), Description("Interface for a metadata value in the Quanovel database."), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMetadataValueInformation
    {
        /// <summary>
        /// The value of the metadata.
        /// </summary>
        [DispId(0), Description("The value of the metadata.")]
        object Value
        {
            get;
        }

        /// <summary>
        /// The description of the metadata value.
        /// </summary>
        [DispId(1), Description("The description of the metadata value.")]
        string Description
        {
            get;
        }

        /// <summary>
        /// The comment about the metadata value.
        /// </summary>
        [DispId(2), Description("The comment about the metadata value.")]
        string Comment
        {
            get;
        }
    }

}
