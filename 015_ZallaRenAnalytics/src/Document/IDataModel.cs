using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    ///     A data model.
    /// </summary>
    /// <typeparam name="TManuscriptProperties">Type of the manuscript properties.</typeparam>
    /// <remarks>
    ///     The data model acts as a container for data that is not stored in manuscript
    ///     properties. It has two main functions; '<see cref="IDataModel{TManuscriptProperties}" />'
    ///     can be used to extract data to add or update manuscript properties, and can
    ///     reference or convert manuscript properties for use in a GUI or to produce
    ///     output documents. As manuscript properties are fixed to specific types, a
    ///     data model can be used to expose additional properties that are derived
    ///     or more complex and not storable directly in the manuscript properties.
    /// </remarks>
    /// <seealso cref="ManuscriptDataModel" />
    public interface IDataModel<in TManuscriptProperties>
        where TManuscriptProperties : ManuscriptPropertiesBase
    {
        /// <summary>
        /// Pushes the model's data back into the manuscript properties.
        /// </summary>
        void UpdateManuscriptProperties(TManuscriptProperties manuscriptProperties);
    }
}
