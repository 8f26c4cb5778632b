using System.Runtime.InteropServices;

namespace Belnetor.ComApi
{
    /// <summary>
    /// Interface for the Quanovel search result.
    /// </summary>
    [ComVisible(true)]
    [Guid("51D02898-33E4-4578-81E2-9685372AA012")]
    [System.ComponentModel.Description("Interface for the Quanovel search result.")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISearchResult
    {
        /// <summary>
        /// The entities returned from search.
        /// </summary>
        [DispId(0)]
        [System.ComponentModel.Description("The entities returned from search.")]
        IEntity[] Entities { get; }

        /// <summary>
        /// A boolean that shows whether the result was too large and is truncated.
        /// </summary>
        [DispId(1)]
        [System.ComponentModel.Description("A boolean that shows whether the result was too large and is truncated.")]
        bool IsTruncated { get; }
    }
}
