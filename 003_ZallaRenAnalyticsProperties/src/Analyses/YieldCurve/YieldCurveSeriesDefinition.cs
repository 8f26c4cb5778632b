/*
 * Marks whether a channel's series takes part in yield curve calculations, and offers a static
 * Copy that builds a separate instance from an existing one. IsIncluded writes through
 * UpdateProperty and starts false, as its attribute declares.
 */
using System;
using ZallaRen.Common;
namespace ZallaRen.AnalyticsProperties.Analyses.YieldCurve
{

    [AnalysisIdentity(
        @"YieldCurveSeriesDefinition",
        "Yield curve series definition",
        @"This class contains properties that identify a series whether to include in the yield curve calculations",
        NamespaceResourceId = @"ZallaRen.AnalyticsProperties.Analyses.YieldCurve.Documentation.YieldCurveSeriesDefinition.xhtml",
        Version = "1.25.109.0")]
    [CreateVariable(0, VariableTypeEnum.Boolean, null)]
    public sealed partial class YieldCurveSeriesDefinition : ChannelIdPropertiesBase
    {

        /// <summary>
        /// Copies only ChannelId and IsIncluded, and a null source throws NullReferenceException
        /// when ChannelId is read.
        /// </summary>
        public static YieldCurveSeriesDefinition Copy(YieldCurveSeriesDefinition source)
        {
            // The object initializer assigns IsIncluded through its setter, so the copy's value
            // passes through UpdateProperty.
            var target = new YieldCurveSeriesDefinition
            {
                ChannelId = source.ChannelId,
                IsIncluded = source.IsIncluded,
            };

            return target;
        }

        /// <summary>
        /// Whether to include a series in the yield curve model
        /// </summary>
        [ManuscriptProperty("Whether to include a series in the yield curve model", Default = false)]
        public bool IsIncluded 
        { 
            get
            {
                return m_isIncluded;
            }
            
            set
            {
                UpdateProperty(ref m_isIncluded, value);
            }
        }
        private bool m_isIncluded = false;


    }
}
