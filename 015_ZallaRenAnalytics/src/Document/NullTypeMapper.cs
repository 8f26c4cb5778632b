using System;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Doesn't modify the original type.
    /// </summary>
    public sealed class NullTypeMapper : IRecordTypeMapper
    {
        #region IRecordTypeMapper Members

        /// <summary>
        /// Maps this instance.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="properties">The properties.</param>
        /// <returns></returns>
        public Type GetMappedType(Type type, ManuscriptPropertiesBase properties)
        {
            // Identity mapping: the properties argument is ignored and the requested type is
            // returned unchanged.
            return type;
        }

        #endregion
    }
}
