/*
 * Holds the covariation analysis setting for how missing input series are handled. Its setter goes
 * through UpdateProperty from PropertyChangedBase.
 */
#pragma warning disable CS1591
namespace ZallaRen.AnalyticsProperties.Analyses.Covariation;

using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

public partial class CovariationProperties : PropertyChangedBase
{
    /// <summary>
    /// Has no initializer, so a new instance holds the enum's zero value until it is set or loaded.
    /// The loader's fallback is MissingInputMode.Error.
    /// </summary>
    private MissingInputMode m_selectedMissingInputMode;

    /// <summary>
    /// Gets or sets the mode for handling missing input series.
    /// </summary>
    [ManuscriptProperty("The way we should handle missing series", Default = MissingInputMode.Error)]
    public MissingInputMode SelectedMissingInputMode
    {
        get
        {
            return this.m_selectedMissingInputMode;
        }

        set
        {
            this.UpdateProperty(ref this.m_selectedMissingInputMode, value);
        }
    }
}
#pragma warning restore CS1591
