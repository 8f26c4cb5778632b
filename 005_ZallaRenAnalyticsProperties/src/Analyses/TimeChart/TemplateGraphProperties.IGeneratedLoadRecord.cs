
/*
 * Routes IGeneratedLoadRecord's record loading for graph template properties to the class's
 * LoadRecordFromStoreGenerated method.
 */
using System;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    /// <summary>
    /// The scheme for the properties of a graph template
    /// </summary>
    public partial class TemplateGraphProperties : PropertyChangedBase, IPropertyDefault, IGraphTemplate, IGeneratedApplyProperties<TemplateGraphProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Explicit implementation, so callers can reach it only through an IGeneratedLoadRecord
        /// reference; store, converter and factory are passed on unchanged.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory) => 
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
    }
}
