using System.Linq;
using ZallaRen.Numerical;
using ZallaRen.Numerical.Estimators;
using Xunit;

namespace Belnetor.Tests.Core;

public class EstimatorTests
{
    [Fact]
    public void WeightedLeastSquaresStartsFromTheOrdinaryLeastSquaresFit()
    {
        var x = new Vector(new[] { 1.0, 2, 3, 4, 5, 6 });
        var y = new Vector(new[] { 3.1, 4.9, 7.2, 8.8, 11.1, 13.0 });
        var design = new Matrix(new[] { new Vector(6, 1.0), x });

        var estimator = new WeightedLeastSquaresEstimator(y, design);

        Assert.Equal(1.0466667, estimator.Coefficients[0], 6);
        Assert.Equal(1.9914286, estimator.Coefficients[1], 6);
        // With an intercept the residuals of the least-squares fit sum to zero.
        Assert.Equal(0, estimator.Residuals.Sum(), 9);
        Assert.False(estimator.HasConverged);
    }

    [Fact]
    public void MatrixSolvesInvertsAndFactorizes()
    {
        var a = new SymmetricMatrix(new[] { 4.0, 2, 0.6, 5, 1, 3 }, 3);

        var inverse = a.Inverse();
        var identity = a.Multiply(inverse);
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                Assert.Equal(i == j ? 1 : 0, identity[i, j], 12);
            }
        }

        var upper = a.CholeskyDecompose();
        var rebuilt = upper.Transpose().Multiply(upper);
        Assert.Equal(a[2, 1], rebuilt[2, 1], 12);
        Assert.Equal(a.Determinant(), upper.Diagonal.Aggregate(1.0, (p, d) => p * d * d), 10);

        // Dropping a variable from the factor gives the factor of the reduced matrix.
        var reduced = upper.DeleteColumn(1);
        var expected = new SymmetricMatrix(new[] { 4.0, 0.6, 3 }, 2);
        var product = reduced.Transpose().Multiply(reduced);
        Assert.Equal(expected[1, 0], product[1, 0], 12);
        Assert.Equal(expected[1, 1], product[1, 1], 12);

        Assert.Throws<System.InvalidOperationException>(() => new Matrix(new[] { new[] { 1.0, 2 }, new[] { 2.0, 4 } }).Inverse());
    }
}
