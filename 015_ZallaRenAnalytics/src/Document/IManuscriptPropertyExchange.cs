using System;
using ZallaRen.Utilities;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// define the simple read or write all approach
    /// </summary>
    public interface IManuscriptPropertyExchange
    {
        /// <summary>
        /// fills the properties back in using the converter
        /// </summary>
        /// <param name="propertyStore">destination</param>
        /// <param name="converter">converter</param>
        /// <returns>whether before were different</returns>
        bool ReadAllDynamicProperties(ManuscriptPropertiesBase propertyStore, IConverter converter);

        /// <summary>
        /// Sets the provided values back to the record
        /// </summary>
        /// <param name="propertyStore">source</param>
        bool WriteAllDynamicProperties(ManuscriptPropertiesBase propertyStore);

        /// <summary>
        /// event raised when the properties change
        /// </summary>
        event EventHandler DynamicPropertiesChanged;
    }
}
