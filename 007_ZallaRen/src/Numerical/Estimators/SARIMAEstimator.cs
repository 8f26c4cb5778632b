namespace ZallaRen.Numerical.Estimators;

using System;
using System.Linq;

/// <summary>
/// Simple SARIMA class.
/// </summary>
public class SARIMAEstimator : ARIMAEstimator
{
    /// <summary>
    /// This constructor creates SARIMA objects.
    /// </summary>
    /// <param name="vector">The dependent variable.</param>
    /// <param name="p">The AR lags.</param>
    /// <param name="d">The integration order.</param>
    /// <param name="q">The MA lags.</param>
    /// <param name="SP">The Seasonal AR lags (determined by periodicity).</param>
    /// <param name="SD">The Seasonal integration order.</param>
    /// <param name="SQ">The Seasonal MA lags (determined by periodicity).</param>
    /// <param name="periodicity">The periodicity of the seasonal lags.</param>
    /// <param name="constant">True, iff the model should include a constant.</param>
    public SARIMAEstimator(Vector vector, int p, int d, int q, int SP, int SD, int SQ,
                           int periodicity, bool constant)
        : base(vector.Difference(SD, periodicity), Enumerable.Range(1, p).Concat(Enumerable.Range(1, SP).Select(i => i * periodicity)).ToArray(),
               Enumerable.Range(1, q).Concat(Enumerable.Range(1, SQ).Select(i => i * periodicity)).ToArray(), d, constant)
    {
        // The seasonal orders are kept only for reporting; the lag arrays passed to the base
        // already carry them. With p = 2 and periodicity 12, the AR lags are 1, 2 followed by
        // the SP multiples of the periodicity: 12, 24, and so on.
        this.SP = SP;
        this.SQ = SQ;
        // The base receives the series already differenced SD times at lag periodicity, and
        // differences it d more times.
        this.SD = SD;
    }

    /// <summary>
    /// The Seasonal difference order.
    /// </summary>
    public int SD { get; }

    /// <summary>
    /// The Seasonal Moving Average order.
    /// </summary>
    public int SQ { get; }

    /// <summary>
    /// The Seasonal Auto-regressive order.
    /// </summary>
    public int SP { get; }
}
