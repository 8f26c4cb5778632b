using System;
using System.Xml.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Interface for saving and loading series to and from XML.
    /// </summary>
    public interface ISeriesSerializer
    {
        /// <summary>
        /// Optional flags add client-side attributes, compact observations and database storage.
        /// </summary>
        XElement SaveToXml(Series series, bool doNotUseScaleFactor, bool storeClientSideAttributes = false, bool useCompactObservationsFormat = false,
            bool storeDatabase = false);

        Series LoadFromXml(XElement seriesElement, bool doNotUseScaleFactor);

        /// <summary>
        /// The callback receives the loaded metadata before the series is built from the element.
        /// </summary>
        Series LoadFromXml(XElement seriesElement, Func<MetaAttributeCollection, bool> metadataLoaded);
    }
}
