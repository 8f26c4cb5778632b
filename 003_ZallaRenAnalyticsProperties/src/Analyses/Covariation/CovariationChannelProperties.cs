#pragma warning disable CS1591
namespace ZallaRen.AnalyticsProperties.Analyses.Covariation;

using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

public partial class CovariationChannelProperties : ListChannelBase
{
    /// <summary>
    /// No initializer, so this starts as the enum's zero value until loaded.
    /// </summary>
    private CovariationType m_covariationType;
    private string m_explanatoryChannelId = null;
    /// <summary>
    /// Kept equal to the attribute Default and the load fallback of 100; change all three together.
    /// </summary>
    private int m_calculationWindow = 100;
    /// <summary>
    /// Starts as the enum's zero value; loading without a saved value sets Observation.
    /// </summary>
    private StandardLengthUnit m_unit;
    private bool m_annualize = false;

    /// <summary>
    /// Gets or sets the type of covariation calculation to use.
    /// </summary>
    [ManuscriptProperty("Type of covariation calculation", Default = CovariationType.None)]
    public CovariationType CovariationType
    {
        get
        {
            return this.m_covariationType;
        }

        set
        {
            // Setters go through UpdateProperty so that changes are reported to listeners.
            this.UpdateProperty(ref this.m_covariationType, value);
        }
    }

    /// <summary>
    /// Gets or sets the channel ID of the explanatory channel.
    /// </summary>
    /// <value>The channel ID of the explanatory channel.</value>
    [ManuscriptProperty("Channel id for the explanatory channel")]
    public string ExplanatoryChannelId
    {
        get
        {
            return this.m_explanatoryChannelId;
        }

        set
        {
            this.UpdateProperty(ref this.m_explanatoryChannelId, value);
        }
    }

    /// <summary>
    /// Gets or sets the length of the calculation window.
    /// </summary>
    [ManuscriptProperty("Number of observations of calculatiion window", Default = 100)]
    public int CalculationWindow
    {
        get
        {
            return this.m_calculationWindow;
        }

        set
        {
            this.UpdateProperty(ref this.m_calculationWindow, value);
        }
    }

    /// <summary>
    /// Gets or sets the unit of the calculation window.
    /// </summary>
    [ManuscriptProperty("Calculation window unit", Default = StandardLengthUnit.Observation)]
    public StandardLengthUnit Unit
    {
        get
        {
            return this.m_unit;
        }

        set
        {
            this.UpdateProperty(ref this.m_unit, value);
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to annualize.
    /// </summary>
    /// <value>A value indicating whether to annualize.</value>
    [ManuscriptProperty("Flag to annualize", Default = false)]
    public bool Annualize
    {
        get
        {
            return this.m_annualize;
        }

        set
        {
            this.UpdateProperty(ref this.m_annualize, value);
        }
    }
}
#pragma warning restore CS1591
