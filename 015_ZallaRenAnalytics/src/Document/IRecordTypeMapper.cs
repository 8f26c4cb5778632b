using System;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Abstration for the mapping class to do the simple mapping thing
    /// </summary>
    public interface IRecordTypeMapper
    {
        /// <summary>
        /// return a type that is appropriate for the request... it might be the same, in which case there will be no creation
        /// </summary>
        /// <param name="type">wanted type</param>
        /// <param name="properties">current settings</param>
        /// <returns>appropriate type</returns>
        Type GetMappedType(Type type, ManuscriptPropertiesBase properties);
    }
}
