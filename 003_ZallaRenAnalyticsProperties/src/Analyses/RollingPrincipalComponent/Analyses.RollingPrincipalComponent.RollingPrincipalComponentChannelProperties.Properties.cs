using ZallaRen.Common;
using ZallaRen.Common.Entities;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses.RollingPrincipalComponent
{
    /// <summary>
    /// Channel properties for rolling PCA.
    /// </summary>
    public partial class RollingPrincipalComponentChannelProperties : ListChannelBase
    {
        /// <summary>
        /// Null means not decided. With no stored value and no default, load gets its value from
        /// the converter's CreateType for bool?.
        /// </summary>
        bool? m_isIncluded;

        /// <summary>
        /// Initialize to defaults.
        /// </summary>
        public RollingPrincipalComponentChannelProperties()
        {
            // This turns off loading from the list in ListChannelBase for this channel type. The
            // generated ApplyTo still copies IsIncluded when the target is this type.
            LoadPropertiesFromList = false;
        }

        /// <summary>
        /// Whether to include in model.
        /// </summary>
        [ManuscriptProperty("Is included", Default = null)]
        public bool? IsIncluded
        {
            get => m_isIncluded;
            set => UpdateProperty(ref m_isIncluded, value);
        }
    }
}
