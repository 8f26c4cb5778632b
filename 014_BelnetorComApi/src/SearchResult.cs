/*
 * Immutable COM-visible result holding an entity array and an IsTruncated flag exactly as passed
 * to the constructor; neither is copied or checked.
 */
using System.Runtime.InteropServices;

namespace Belnetor.ComApi
{
    [Guid("37D89E31-012E-41BC-9263-96CAF6BFDA60")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof (ISearchResult))]
    public sealed class SearchResult : ISearchResult
    {
        public SearchResult(IEntity[] entities, bool isTruncated)
        {
            Entities = entities;
            IsTruncated = isTruncated;
        }

        public IEntity[] Entities { get; }

        public bool IsTruncated { get; }
    }
}
