namespace ZallaRen.Numerical.Estimators;

using System;
using System.Linq;

/// <summary>
/// An ARMA forecasting estimator (we typically forecast using AR and initial ARMA estimators using future MA lags).
/// </summary>
public class YuleWalker : ARIMAEstimator
{
    /// <summary>
    /// Create an ARMA specification by sending lag vectors.
    /// </summary>
    /// <param name="vector">The dependent variable.</param>
    /// <param name="autoregressiveOrder">The L vector for the auto-regressive components.</param>
    /// <param name="integrationOrder">The integration order.</param>
    /// <param name="constant">True, iff the model should include a constant.</param>
    /// <param name="linearTrend">True, iff the model should include a linear trend.</param>
    /// <param name="outOfSampleOffset">The out of sample offset.</param>
    public YuleWalker(Vector vector, int autoregressiveOrder, int integrationOrder, bool constant, bool linearTrend = false, int outOfSampleOffset = 0)
        : base(vector, autoregressiveOrder, integrationOrder, 0, constant, linearTrend, outOfSampleOffset)
    {
        // This check runs after the base constructor, so the base already sees the zero order
        // before the exception is thrown.
        if(autoregressiveOrder == 0)
        {
            throw new InvalidOperationException("Pure MA model is a bit tricky at the moment. Let's either wait or use an initial AR model to set the ship afloat!");
        }
    }

    /// <summary>
    /// Run the YW estimation.
    /// </summary>
    public void Fit()
    {
        var v       =   DependentVariable;
        var length  =   DependentVariable.Count;
        // With an offset, the last offset observations are held out; for length 100 and offset
        // 20, only the first 80 are used. Without an offset, the whole series is used.
        var denom   =   OutOfSampleOffset        is null or 0 ? null as int?
                                                                : length - OutOfSampleOffset.Value;
        
        // Only the AR order P is estimated here; the MA order was fixed at zero in the
        // constructor.
        Coefficients = 
            v.Take(denom ?? length)
             .YuleWalkerPartialAutocorrelations(P, Constant, false, 2);
    }
}
