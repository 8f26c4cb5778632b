/*
 * Declares what a vector autoregression model exposes to its callers, together with the enums that
 * go with it. Apart from CompareAndReturnBestModel, Qualifies and the Compute methods, every
 * member is a get-only property. These properties cover lag bounds, lag index lists held as jagged
 * int arrays, information criteria, residual test statistics, eigenvalue moduli, intercepts,
 * matrices and the estimator. ComputeStatistics, ComputeIndividualSeriesEstimationResults and
 * ComputeEigenvalues return void, so whatever they produce can be seen only through the object's
 * state, never through a return value.
 */
using System.Collections.Generic;
using System.Threading;
using ZallaRen.Numerical.Estimators;
using ZallaRen.Analytics.Econometrics.Estimators;
using ZallaRen.Analytics.Econometrics;
namespace ZallaRen.Numerical
{
  public interface IVectorAutoregressionModel
  {
    double ComparisonCriteria
    {
      get;
    }

    int MinimumLagEndogenous
    {
      get;
    }

    int MaximumLagEndogenous
    {
      get;
    }

    int MinimumLagExogenous
    {
      get;
    }

    int MaximumLagExogenous
    {
      get;
    }

    int MaximumLag
    {
      get;
    }

    int EquationCount
    {
      get;
    }

    IList<int[][]> DeterministicLagsLists
    {
      get;
    }

    IList<int[][]> EndogenousLagsLists
    {
      get;
    }

    IList<int[][]> ExogenousLagsLists
    {
      get;
    }

    double Akaike
    {
      get;
    }

    double Schwarz
    {
      get;
    }

    double HannanQuinn
    {
      get;
    }

    int SampleSize
    {
      get;
    }

    bool AnyExogenous
    {
      get;
    }

    double ResidualCovarianceDeterminantDegreesOfFreedomAdjusted
    {
      get;
    }

    IList<TestStatistic> ResidualKurtoses
    {
      get;
    }

    IList<TestStatistic> ResidualSkewnesses
    {
      get;
    }

    IList<TestStatistic> JarqueBeras
    {
      get;
    }

    IList<TestStatistic> PortmanteauScores
    {
      get;
    }

    IList<TestStatistic> AdjustedPortmanteauScores
    {
      get;
    }

    IList<RegressionDiagnostics> IndividualSeriesEstimationResults
    {
      get;
    }

    Vector EigenvalueModuli
    {
      get;
    }

    IList<bool> UsingIntercepts
    {
      get;
    }

    Vector Intercepts
    {
      get;
    }

    VectorAutoregressionModelQualification Qualification
    {
      get;
    }

    string EstimationReportSummary
    {
      get;
    }

    IVectorAutoregressionModel CompareAndReturnBestModel(IVectorAutoregressionModel other);

    /// <summary>
    /// autocorrelationLags is a nullable int, so the signature lets a caller pass null instead of a
    /// lag count.
    /// </summary>
    void ComputeStatistics(int? autocorrelationLags);

    void ComputeIndividualSeriesEstimationResults();

    bool Qualifies();

    /// <summary>
    /// Returns an array of the same DenseCompanionMatrix type that ParameterCompanionMatrix
    /// exposes, sized by the caller's horizon.
    /// </summary>
    DenseCompanionMatrix[] ComputeMovingAverageMatrices(int horizonLength);

    DenseCompanionMatrix ParameterCompanionMatrix
    {
      get;
    }

    Matrix CoefficientMatrix
    {
      get;
    }

    VectorAutoregressionEstimator Estimator
    {
      get;
    }

    IList<Vector> ComputeErrors(int horizonLength, IReadOnlyList<Vector> endogenousVariables, IReadOnlyList<Vector> exogenousVariables, bool includeParameterUncertainty, CancellationToken cancellationToken);

    void ComputeEigenvalues();
  }

  /// <summary>
  /// LongRun, ShortRun and None place a deterministic term of the Johansen tables; the members
  /// after them are the names that the vector error correction and autoregression calculators of
  /// part 015 use (a term in levels or in differences; a series integrated of order zero or one).
  /// </summary>
  public enum IntegrationOrder
  {
    /// <summary>
    /// LongRun is the first member, so a default or unassigned IntegrationOrder is LongRun, not
    /// None or Unset.
    /// </summary>
    LongRun,
    ShortRun,
    None,
    Level,
    Difference,
    Zero,
    First,
    Second,
    I0,
    I1,
    Unset,
  }

  /// <summary>
  /// Ascending is 0, so a default or unassigned Order is Ascending rather than None.
  /// </summary>
  public enum Order
  {
    Ascending,
    Descending,
    None,
  }

  public enum StructuralVectorAutoregressionApproach
  {
    /// <summary>
    /// A is first and None last, so default(StructuralVectorAutoregressionApproach) is A, not None.
    /// </summary>
    A,
    B,
    AB,
    BlanchardQuah,
    None,
  }

  /// <summary>
  /// Endogenous has no initializer and is first, so it is 0; the others are set explicitly. By
  /// numeric value the order is Endogenous 0, Intercept 1, LinearTrend 2, Deterministic 3,
  /// Exogenous 4, None 5, which differs from the declaration order. Casts and numeric sorts follow
  /// these numbers.
  /// </summary>
  public enum VariableType
  {
    Endogenous,
    Exogenous = 4,
    Deterministic = 3,
    Intercept = 1,
    LinearTrend = 2,
    None = 5,
  }

  public enum Sign
  {
    /// <summary>
    /// Positive is 0, so a default Sign is Positive.
    /// </summary>
    Positive,
    Negative,
  }
}
