using ZallaRen.Analytics.Document;
using ZallaRen.Collections;
using ZallaRen.Utilities;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    /// <summary>
    /// OrnamentProperties collection wrapper class.
    /// </summary>
    public class OrnamentCollectionProperties : PropertyChangedBase
    {
        /// <summary>
        /// Gets the collection of ornament.
        /// </summary>
        [ManuscriptChannelsProperty]
        public IList<OrnamentProperties> Ornaments { get; }

        /// <summary>
        /// OrnamentCollectionProperties constructor.
        /// </summary>
        /// <param name="pane"> propety of a plot pane </param>
        public OrnamentCollectionProperties(IPaneProperties pane)
        {
            // Each ornament added to the list gets this pane as its parent, and the pane is fixed
            // when this object is built.
            Ornaments = new ParentChildObservableCollection<IPaneProperties, OrnamentProperties, OrnamentProperties>(pane);
        }
    }
}
