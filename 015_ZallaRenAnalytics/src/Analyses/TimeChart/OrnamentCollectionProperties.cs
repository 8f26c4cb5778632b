/*
 * Wraps one pane's ornament list: the constructor builds a ParentChildObservableCollection owned
 * by the given pane, and the get-only Ornaments property keeps that same instance for the object's
 * life.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Collections;
using ZallaRen.Utilities;
using System.Collections.Generic;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class OrnamentCollectionProperties : PropertyChangedBase
    {
        public OrnamentCollectionProperties(IPaneProperties pane)
        {
            Ornaments = new ParentChildObservableCollection<IPaneProperties, OrnamentProperties, OrnamentProperties>(pane);
        }

        [ManuscriptChannelsProperty]
        public IList<OrnamentProperties> Ornaments { get; }
    }
}
