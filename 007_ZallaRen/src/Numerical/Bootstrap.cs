/*
 * Lazily yields refitted estimators, each drawn from the original estimator through DrawSubsample
 * with a selection array sized at one twentieth of the sample.
 */
using ZallaRen.Numerical.Matrices;
using System.Collections.Generic;

namespace ZallaRen.Numerical;

public class Bootstrap
{
    private readonly int m_size;
    private readonly IBootstrapFunctionality m_originalEstimator;

    public Bootstrap(IBootstrapFunctionality estimator)
    {
        m_originalEstimator = estimator;
        m_size = estimator.SampleSize;
    }


    public IEnumerable<IBootstrapFunctionality> GetEstimators(int iterations)
    {
        // Integer division: a sample of 105 gives 5 entries, and a sample under 20 gives none.
        int count = m_size/20;
        int[] selection = new int[count];
        for (int i = 0; i < iterations; i++)
        {
            var newEstimator = m_originalEstimator.DrawSubsample(selection);
            newEstimator.Fit();
            yield return newEstimator;
        }
    }
}
