using System;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// A mechanism for upgrading an output document to a later format. It can 
    /// be used to either transform properties, so they are the same as if the document was created with the
    /// latest version, or it can adjust default settings to reflect different product
    /// behaviour or default settings.
    /// </summary>
    public interface IDocumentUpgrade
    {
        /// <summary>
        /// Upgrade the document to the latest version. 
        /// </summary>
        /// <param name="fromVersion">The document version</param>
        /// <param name="properties">The properties to upgrade</param>
        void Upgrade(int fromVersion, ManuscriptPropertiesBase properties);

        /// <summary>
        /// Adjusts the <see cref="ManuscriptPropertiesBase"/> for legacy readers and may raise the
        /// required reader version to reflect the changes made.
        /// </summary>
        /// <param name="properties">The properties to modify</param>
        /// <param name="requiredVersion">The required reader version</param>
        /// <returns>Returns true if any change is done, otherwise false.</returns>
        bool AdjustForLegacy(ManuscriptPropertiesBase properties, ref Version requiredVersion);
    }
}
