using System.Runtime.InteropServices;

namespace Belnetor.ComApi
{
    /// <summary>
    /// Interface for the Quanovel search query.
    /// </summary>
    [ComVisible(true)]
    [Guid("AF50A64D-DFE9-40EF-B91B-439707EFA837")]
    [System.ComponentModel.Description("Interface for the Quanovel search query.")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISearchQuery
    {
        /// <summary>
        /// The free text search property.
        /// </summary>
        [DispId(0)]
        [System.ComponentModel.Description("The free text search property.")]
        string Text { get; set; }

        /// <summary>
        /// If to include discontinued series, false by default.
        /// </summary>
        [DispId(1)]
        [System.ComponentModel.Description("If to include discontinued series, false by default.")]
        bool IncludeDiscontinued { get; set; }

        /// <summary>
        /// Add an entity type filter.
        /// </summary>
        [DispId(2)]
        [System.ComponentModel.Description("Add an entity type filter.")]
        void SetEntityTypeFilter([MarshalAs(UnmanagedType.Struct)] object entityTypes);

        /// <summary>
        /// Add an attribute filter.
        /// </summary>
        [DispId(3)]
        [System.ComponentModel.Description("Add an attribute filter.")]
        void AddAttributeFilter(string attributeName, bool include = true);

        /// <summary>
        /// Add an attribute value filter.
        /// </summary>
        [DispId(4)]
        [System.ComponentModel.Description("Add an attribute value filter.")]
        void AddAttributeValueFilter(string attributeName, [MarshalAs(UnmanagedType.Struct)] object attributeValues, bool include = true);
    }
}
