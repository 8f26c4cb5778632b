/*
 * Kernel estimator that forwards construction to the linear base and stores an integer Bandwidth.
 * Only the design-matrix constructor sets Bandwidth; the other two leave it at 0.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Numerical.Matrices;
using ZallaRen.Analytics.Econometrics.Estimators;
// ReSharper disable ArrangeMethodOrOperatorBody

namespace ZallaRen.Numerical.Estimators
{
    public class KernelEstimator : LinearEstimatorFunctionality
    {
        public KernelEstimator(LinearEstimatorFunctionality estimator) : base(estimator) { }

        public KernelEstimator(Vector dependentVariables, IMatrix designMatrix, Int32 bandwidth) : base(dependentVariables, designMatrix)
        {
            Bandwidth = bandwidth;
        }

        public KernelEstimator(Vector dependentVariables, IList<Vector> independentVariables, Boolean intercept) : base(dependentVariables, independentVariables, intercept) { }
        public Int32 Bandwidth { get; }
    }
}
