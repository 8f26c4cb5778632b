using System;
using Xunit;
using ZallaRen.Analytics.Econometrics;

namespace Belnetor.Tests.Analytics
{
    // The automatic VAR tries lag subsets: every ascending subset of the lags, counted per lag structure.
    public class VectorAutoregressionLagSearchTests
    {
        [Fact]
        public void LagSubsetsAreAllAscendingCombinationsSmallerSizesFirst()
        {
            var subsets = VectorAutoregressionCalculator.GetAllLagSubsets(new[] { 1, 2, 3 }, 1, 2);

            Assert.Equal(new[] { new[] { 1 }, new[] { 2 }, new[] { 3 }, new[] { 1, 2 }, new[] { 1, 3 }, new[] { 2, 3 } }, subsets);
            Assert.Throws<ArgumentOutOfRangeException>(() => VectorAutoregressionCalculator.GetAllLagSubsets(new[] { 1, 2 }, 1, 3));
        }

        [Fact]
        public void ModelCountsFollowTheLagStructure()
        {
            // Four lags with one or two per model: C(4,1) + C(4,2) symmetric models; three equations each choosing one of them: C(10,3).
            Assert.Equal(10, VectorAutoregressionCalculator.ComputeSymmetricVarModelCombinationsCount(4, 1, 2));
            Assert.Equal(120, VectorAutoregressionCalculator.ComputeSemisymmetricVarModelCombinationsCount(4, 1, 2, 3));
        }
    }
}
