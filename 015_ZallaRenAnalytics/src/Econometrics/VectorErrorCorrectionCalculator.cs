/*
 * Estimates a vector error correction model from the calculator's endogenous, deterministic and
 * exogenous series and rewrites it as an equivalent VAR in levels. BuildModel validates its
 * options against the supplied VAR model, differences the endogenous series, and splits regressors
 * into a level block and a short-run (differenced) block. Two auxiliary regressions on the
 * short-run block produce residuals whose moment matrices feed a singular value decomposition for
 * the cointegration eigenvalues and the trace and maximum-eigenvalue statistics. The rank is
 * either given or chosen from table p-values, and then α and β are estimated by one of two
 * approaches. When the rank is non-zero, the difference coefficients are mapped back to level-lag
 * coefficients.
 */
namespace ZallaRen.Analytics.Econometrics
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading;
  using ZallaRen;
  using ZallaRen.Analytics.Econometrics.Estimators;
  using ZallaRen.Analytics.Econometrics.StatisticalTables;
  using ZallaRen.Common;
  using ZallaRen.Common.Entities;
  using ZallaRen.Common.Enums;
  using ZallaRen.Numerical;
  using ZallaRen.Numerical.Decompositions;
  using ZallaRen.Numerical.Matrices;

  /// <summary>
  /// Works on the series held by the base calculator, read through EndogenousVariables,
  /// DeterministicVariables, ExogenousVariables and EquationCount.
  /// </summary>
  public class VectorErrorCorrectionCalculator : VectorAutoregressionCalculator
  {
    /// <summary>
    /// Forwards everything to the base constructor and adds one false flag for each endogenous
    /// collection.
    /// </summary>
    public VectorErrorCorrectionCalculator(
      IReadOnlyCollection<ObservationValueCollection> endogenousValueCollections,
      IReadOnlyCollection<ObservationValueCollection> deterministicValueCollections,
      IReadOnlyCollection<ObservationValueCollection> exogenousValueCollections,
      SeriesCalendar calendar,
      PointInTime rangeStart,
      PointInTime rangeStop)
      : base(
        endogenousValueCollections,
        deterministicValueCollections,
        exogenousValueCollections,
        calendar,
        rangeStart,
        rangeStop,
        Enumerable.Repeat(false, endogenousValueCollections.Count).ToArray())
    {
    }

    public VectorErrorCorrectionCalculator(VectorAutoregressionCalculator calculator)
      : base(calculator)
    {
    }

    /// <summary>
    /// Callers either fix the rank, which must lie between 1 and EquationCount - 1, or leave it
    /// null so that it is chosen from the rank tests at confidenceLevel, which defaults to 0.05. A
    /// rank of zero yields a plain VAR in differences and no level model.
    /// </summary>
    public VectorErrorCorrectionModel BuildModel(
      VectorErrorCorrectionModelApproach vecmApproach,
      VectorAutoregressionAsymmetricModel vectorAutoregressionModel,
      IntegrationOrder intercept,
      IntegrationOrder trend,
      IList<int[]> longRunExogenousLagsList,
      IList<int[]> deterministicLagsList,
      IList<IntegrationOrder> deterministicVariableIntegrationOrders,
      IProgressReportTracker progressReportTracker,
      int? rank,
      double? confidenceLevel,
      TestStatisticType rankTestApproach,
      CointegrationRankPerspective testStatisticType,
      CancellationToken cancellationToken)
    {
      var isLsq = true;
      // The first design matrix is the reference; its endogenous lags define the short-run block
      // for every equation.
      var estimator = vectorAutoregressionModel.Estimator.DesignMatrices[0];

      // Ensure consistency in the endogenous lags across all matrices in the estimator.
      for (var col = 1; col < vectorAutoregressionModel.Estimator.DesignMatrices.Count; ++col)
      {
        var estimatorMatrix = vectorAutoregressionModel.Estimator.DesignMatrices[col];
        // Besides the lag lists, the constant and trend flags must also match the reference,
        // because one shared regressor matrix is built for all equations below.
        if
        (
          !AreLagsListsIdentical(estimator.EndogenousLagsList, estimatorMatrix.EndogenousLagsList)
          || estimator.HasConstant != estimatorMatrix.HasConstant
          || estimator.HasTrend != estimatorMatrix.HasTrend
        )
        {
          isLsq = false;
          break;
        }
      }

      if (!isLsq)
      {
        throw new ArgumentException("The VECM lag specification must be identical between equations.");
      }

      // A fixed rank makes a significance level for rank selection meaningless, so both at once
      // are rejected.
      if (confidenceLevel != null && rank != null)
      {
        throw new ArgumentException("Rank and confidence level cannot both be explicitly stated.", nameof(rank));
      }

      // The critical-value tables only cover constant and trend cases, so any extra deterministic
      // lags rule out test-based rank selection.
      if (confidenceLevel != null && deterministicLagsList != null && deterministicLagsList.Any())
      {
        throw new ArgumentException("There are no tables for arbitrary deterministic variables, only constant and trend. Rank must be set by user.", nameof(deterministicLagsList));
      }

      // With 3 equations only ranks 1 and 2 are accepted; 0 and 3 throw. Rank 0 can still come out
      // of the test-based selection.
      if (rank != null && rank >= vectorAutoregressionModel.EquationCount || rank != null && rank <= 0)
      {
        throw new ArgumentException("Predetermined rank must be greater than zero and less than the number of equations", nameof(rank));
      }

      if (this.DeterministicVariables != null && this.DeterministicVariables.Length > 0)
      {
        // Each deterministic variable needs its own lag array and integration order, matched by
        // position.
        if (deterministicLagsList.Count != this.DeterministicVariables.Length)
        {
          throw new ArgumentException("Deterministic lagsList must equal the number of deterministic variables");
        }

        if (deterministicVariableIntegrationOrders.Count != this.DeterministicVariables.Length)
        {
          throw new ArgumentException("Deterministic integration order list must equal the number of deterministic variables");
        }
      }

      var endogenousVariables = this.EndogenousVariables;

      var seriesNorm = endogenousVariables.Select(vector => vector.Difference()).ToList();

      var estimatorLag = vectorAutoregressionModel.Estimator.DesignMatrices[0].EndogenousLagsList.ToArray();
      // The sample is trimmed by the largest lag used anywhere, so every lagged regressor has data
      // for each retained row.
      var endogenousLag = estimatorLag.Max(x => x.Max());

      endogenousLag = Math.Max(deterministicLagsList != null && deterministicLagsList.Count != 0
        ? deterministicLagsList.Max(x => x.Length == 0 ? 0 : x.Max())
        : 0, endogenousLag);

      // Long-run exogenous lags only widen this trim; they are not used as regressors below.
      if (longRunExogenousLagsList != null && this.ExogenousVariables.Length > 0)
      {
        endogenousLag = Math.Max(longRunExogenousLagsList.Max(x => x.Length == 0 ? 0 : x.Max()), endogenousLag);
      }

      var shortTermVariableMetadatas = new List<VectorAutoregressionVariableMetadata>();
      // Lag arrays of the deterministic variables that enter in levels; only their total length is
      // used, as part of the Johansen column count.
      var varMatrix = deterministicLagsList?.Zip(deterministicVariableIntegrationOrders, Tuple.Create).Where(x => x.Item2 == IntegrationOrder.Level).Select(x => x.Item1).ToList() ?? new List<int[]>();
      // Usable sample length, e.g. 99 differenced points with a largest lag of 3 give 96 rows.
      var shortTermMatrixLength = seriesNorm.First().Count - endogenousLag;
      var shortTerm = seriesNorm.Select(endogenousSeriesDifferenced => endogenousSeriesDifferenced.TakeFromEnd(shortTermMatrixLength)).ToList();

      var levelRegressors = new List<VectorAutoregressionVariableMetadata>();
      var levelMatrix = new List<Vector>();

      var offset = 0;
      foreach (var vector in endogenousVariables)
      {
        // Each endogenous level enters the long-run block once, at lag 1.
        levelRegressors.Add(new VectorAutoregressionVariableMetadata(VariableType.Endogenous, 1, vector.TakeFromEnd(seriesNorm.First().Count), offset, IntegrationOrder.Level, 0));
        // The window starts one step before the short-run window, so row t pairs the level at t-1
        // with the difference at t.
        levelMatrix.Add(vector.GetRange(vector.Count - shortTermMatrixLength - 1, vector.Count - 1));
        offset++;
      }

      offset = 0;
      // One differenced regressor per requested lag of each endogenous series, using the reference
      // lag lists.
      foreach (var (series, lags) in seriesNorm.Zip(estimatorLag, Tuple.Create))
      {
        foreach (var lag in lags)
        {
          var variableMetadata = new VectorAutoregressionVariableMetadata(VariableType.Endogenous, lag, series, offset, IntegrationOrder.Difference, 0);
          shortTermVariableMetadatas.Add(variableMetadata);
        }

        offset++;
      }

      if (deterministicLagsList != null)
      {
        for (var va = 0; va < deterministicLagsList.Count; va++)
        {
          var lags = deterministicLagsList[va];
          var series = this.DeterministicVariables[va];

          switch (deterministicVariableIntegrationOrders[va])
          {
            case IntegrationOrder.Level:
              foreach (var lag in lags)
              {
                levelRegressors.Add(new VectorAutoregressionVariableMetadata(VariableType.Deterministic, lag, series, va, IntegrationOrder.Level, 0));
                // Level deterministic terms are shifted back by their own lag within the same
                // window length as the endogenous levels.
                levelMatrix.Add(series.GetRange(series.Count - shortTermMatrixLength - lag, series.Count - lag));
              }

              break;
            case IntegrationOrder.Difference:
              foreach (var lag in lags)
              {
                // Differenced deterministic terms drop their first point to line up with the
                // differenced endogenous series.
                var variableMetadata = new VectorAutoregressionVariableMetadata(VariableType.Deterministic, lag, series.Skip(1), va, IntegrationOrder.Difference, 0);
                shortTermVariableMetadatas.Add(variableMetadata);
              }

              break;
          }
        }
      }

      if (intercept != IntegrationOrder.None)
      {
        // Constant series of ones with the length of the differenced data; Level puts it in the
        // cointegrating space, Difference in the short-run block.
        var series = new Vector(seriesNorm.First().Count, 1);
        switch (intercept)
        {
          case IntegrationOrder.Level:
            levelRegressors.Add(new VectorAutoregressionVariableMetadata(VariableType.Intercept, 1, series, 0, intercept, 0));
            levelMatrix.Add(series.GetRange(series.Count - shortTermMatrixLength - 1, series.Count - 1));
            break;
          case IntegrationOrder.Difference:
            shortTermVariableMetadatas.Add(new VectorAutoregressionVariableMetadata(VariableType.Intercept, 1, series, 0, intercept, 0));
            break;
        }
      }

      if (trend != IntegrationOrder.None)
      {
        var internalTrend = new
        {
          Start = trend == IntegrationOrder.Level ? 2 : 3
        };

        // Trend values start at 2 for Level, giving 2, 3, 4, and so on, and at 3 for Difference.
        var series = new Vector(seriesNorm.First().Count, i => i + internalTrend.Start);
        switch (trend)
        {
          case IntegrationOrder.Level:
            levelRegressors.Add(new VectorAutoregressionVariableMetadata(VariableType.LinearTrend, 1, series, 0, trend, 0));
            levelMatrix.Add(series.GetRange(series.Count - shortTermMatrixLength - 1, series.Count - 1));
            break;
          case IntegrationOrder.Difference:
            shortTermVariableMetadatas.Add(new VectorAutoregressionVariableMetadata(VariableType.LinearTrend, 1, series, 0, trend, 0));
            break;
        }
      }

      // completeMatrix orders level regressors before short-run ones; the coefficient vectors
      // built later follow this same order.
      var completeMatrix = new LaggedMatrix(levelRegressors.Concat(shortTermVariableMetadatas));

      var shortMatrix = new LaggedMatrix(shortTermVariableMetadatas);

      cancellationToken.ThrowIfCancellationRequested();
      // Regresses the differenced endogenous series on the short-run block; the residuals hold the
      // part of each change not explained by lagged changes.
      var residualMeasuringEstimator = new EstimatedGeneralizedLeastSquaresEstimator(shortTerm.Select(vector => vector.TakeFromEnd(shortTermMatrixLength)).ToList(), shortMatrix);
      residualMeasuringEstimator.Solve(cancellationToken);
      residualMeasuringEstimator.ComputeEstimate();
      residualMeasuringEstimator.ComputeResiduals();
      var shortResiduals = residualMeasuringEstimator.ResidualMatrix;

      cancellationToken.ThrowIfCancellationRequested();
      // Regresses the lagged level regressors on the same short-run block, giving their residuals.
      var gls = new EstimatedGeneralizedLeastSquaresEstimator(levelMatrix.ToList(), shortMatrix);
      gls.Solve(cancellationToken);
      gls.ComputeEstimate();
      gls.ComputeResiduals();
      var levelResiduals = gls.ResidualMatrix;

      // Despite its name, this is the moment matrix of the level residuals.
      var sumOfShortSquaredResiduals = SymmetricMatrix.Selfproject(levelResiduals) / shortTermMatrixLength;
      // The -0.5 power is used as an inverse matrix square root, to whiten the level residuals.
      var invsumOfShortSquaredResiduals = sumOfShortSquaredResiduals ^ -0.5;

      if (progressReportTracker != null)
      {
        progressReportTracker.Tick(1);
      }

      // Cross moment between level residuals and short-run residuals, averaged over the sample.
      var covariance = levelResiduals.Transpose() * shortResiduals / shortTermMatrixLength;

      if (progressReportTracker != null)
      {
        progressReportTracker.Tick(1);
      }

      // Despite its name, this is the moment matrix of the short-run residuals.
      var sumOfLevelSquaredResiduals = SymmetricMatrix.Selfproject(shortResiduals) / shortTermMatrixLength;

      if (progressReportTracker != null)
      {
        progressReportTracker.Tick(1);
      }

      var invsumOfLevelSquaredResiduals = sumOfLevelSquaredResiduals ^ -0.5;

      cancellationToken.ThrowIfCancellationRequested();
      // The singular values of the whitened cross moment are canonical correlations, so their
      // squares are the cointegration eigenvalues, largest first.
      var singularValueDecomposition = Matrix.SingularValueDecompose(invsumOfShortSquaredResiduals * covariance * invsumOfLevelSquaredResiduals, Order.Descending);

      var maxEigenvalueTestStatisticCollection = new TestStatisticCollection(rankTestApproach, confidenceLevel ?? .05);
      var tracesTestStatisticCollection = new TestStatisticCollection(rankTestApproach, confidenceLevel ?? .05);
      var traces = new Vector(this.EquationCount);
      var maxEigs = new Vector(this.EquationCount);
      var squaredEigenvalues = (singularValueDecomposition.S * singularValueDecomposition.S).Diagonal;

      // The row count of the short-run block is the effective sample size that scales every
      // statistic.
      var lagged = shortMatrix.RowCount;

      cancellationToken.ThrowIfCancellationRequested();
      var traceSum = 0.0;
      // Walking from the smallest eigenvalue accumulates trace sums. With three equations and
      // per-eigenvalue statistics s0, s1, s2, traces holds s0+s1+s2, s1+s2, s2 before the Reverse
      // calls.
      for (var i = this.EquationCount - 1; i >= 0; i--)
      {
        var squaredEigenvalue = squaredEigenvalues[i];
        var maxEig = -Math.Log(1 - squaredEigenvalue) * lagged;
        traceSum += maxEig;

        maxEigs[i] = maxEig;
        traces[i] = traceSum;
      }

      maxEigs.Reverse();
      traces.Reverse();

      Vector tablePRankValuesMaximumEigenvalue = null;
      Vector tablePRankValuesTraces = null;
      Vector tableCriticalRankValuesMaximumEigenvalue = null;
      Vector tableCriticalRankValuesTrace = null;

      // Defaulted here so AddTables can read confidenceLevel.Value.
      if (confidenceLevel == null)
      {
        confidenceLevel = .05;
      }

      cancellationToken.ThrowIfCancellationRequested();

      // When the rank must come from the tests, table failures propagate because p-values are
      // required.
      if (rank == null)
      {
        AddTables();
      }
      else
      {
        // With a fixed rank, an InvalidOperationException from the tables only leaves p-values and
        // critical values null.
        try
        {
          AddTables();
        }
        catch (InvalidOperationException)
        {
          // Ignored
        } // Didn't NEED PValues anyway, predetermined rank is enough
      }

      cancellationToken.ThrowIfCancellationRequested();
      // Statistic i tests rank i against the pairs of the i-th eigenvalue, reading position
      // EquationCount - 1 - i of the reversed vectors.
      for (var i = 0; i < this.EquationCount; i++)
      {
        maxEigenvalueTestStatisticCollection.Add(
          new TestStatistic(
            rankTestApproach,
            maxEigs[this.EquationCount - 1 - i],
            lagged,
            i,
            squaredEigenvalues[i],
            tablePRankValuesMaximumEigenvalue?[this.EquationCount - 1 - i],
            tableCriticalRankValuesMaximumEigenvalue?[this.EquationCount - 1 - i]));

        tracesTestStatisticCollection.Add(
          new TestStatistic(
            rankTestApproach,
            traces[this.EquationCount - 1 - i],
            lagged,
            i,
            squaredEigenvalues[i],
            tablePRankValuesTraces?[this.EquationCount - 1 - i],
            tableCriticalRankValuesTrace?[this.EquationCount - 1 - i]));
      }

      if (rank == null)
      {
        var testStatistics = testStatisticType == CointegrationRankPerspective.MaximumEigenvalue
          ? maxEigenvalueTestStatisticCollection
          : tracesTestStatisticCollection;

        // Counts leading hypotheses rejected at confidenceLevel, e.g. p-values 0.01, 0.03, 0.2
        // give rank 2. A null probability compares as false and ends the count.
        rank = 0;
        foreach (var testStatistic in testStatistics)
        {
          if (!(testStatistic.Probability < confidenceLevel))
          {
            break;
          }

          rank = rank + 1;
        }
      }

      // Keeps the SVD index order of the first rank components for the returned model.
      var order = singularValueDecomposition.IndexOrder.Take(rank.Value).ToArray();

      Matrix beta = null;
      Matrix alpha = null;
      VectorAutoregressionEstimator levelLagEstimator = null;

      IList<Vector> residualVectors = null;
      IReadOnlyList<Vector> restOfResidualVectors = null;

      if (rank != 0)
      {
        switch (vecmApproach)
        {
          case VectorErrorCorrectionModelApproach.AhnReinselSaikkonen:
            // Candidate β is taken from the first rank columns of the whitened right singular
            // vectors, mapped back by the inverse square root.
            var betaMat = (invsumOfShortSquaredResiduals * singularValueDecomposition.V).GetVerticalSlice(0, rank.Value);
            // Multiplying by the inverse of the leading square block makes that block the
            // identity, so β is normalized.
            var normalizer = betaMat.GetHorizontalSlice(0, betaMat.ColumnCount).Inverse();
            var harmonizedBetaMatrix = betaMat * normalizer;
            // α is the least-squares loading of the short-run residuals on βᵀ times the level
            // residuals.
            alpha = covariance.Transpose() * harmonizedBetaMatrix * (harmonizedBetaMatrix.Transpose() * sumOfShortSquaredResiduals * harmonizedBetaMatrix).Inverse();
            beta = harmonizedBetaMatrix;

            // Subtracts the fitted error-correction term from each differenced series, so the
            // remaining short-run regression only estimates lag coefficients.
            var regressorMatrix = new Matrix(levelMatrix).MultiplyWithImplicitTranspose(alpha.MultiplyWithImplicitTranspose(harmonizedBetaMatrix));
            var regressorColumns = regressorMatrix.GetColumns();
            var shortTermEstimator = new VectorAutoregressionEstimator(shortTerm.Zip(regressorColumns, (dependent, correction) => dependent - correction).ToList(), shortMatrix);
            shortTermEstimator.Solve(cancellationToken);

            // Rows of αβᵀ are the long-run coefficients of each equation, later joined with its
            // short-run coefficients.
            residualVectors = alpha.MultiplyWithImplicitTranspose(harmonizedBetaMatrix).GetRows().ToList();
            restOfResidualVectors = shortTermEstimator.CoefficientsList;
            break;
          case VectorErrorCorrectionModelApproach.Johansen:
            // Unrestricted regression of the differences on both blocks; its leading coefficients
            // belong to the level regressors.
            var fit = new VectorAutoregressionEstimator(shortTerm, completeMatrix);
            fit.Solve(cancellationToken);
            fit.ComputeStatistics();

            // Number of level columns: endogenous levels, level deterministic lags, and restricted
            // intercept and trend.
            var columnCount = this.EquationCount + varMatrix.Sum(x => x?.Length ?? 0) + (intercept == IntegrationOrder.Level ? 1 : 0) + (trend == IntegrationOrder.Level ? 1 : 0);

            // α is read from the first rank slice of the unrestricted level coefficients.
            alpha = new Matrix(fit.CoefficientsList.Select(coefficients => coefficients.Take(columnCount))).GetHorizontalSlice(0, rank.Value).Transpose();
            var structuralCovariance = fit.ResidualCovarianceMatrix.Inverse();
            var error = levelResiduals.GetVerticalSlice(0, rank.Value).Transpose();
            var regressor = levelResiduals.GetVerticalSlice(rank.Value, columnCount);
            // Target is a GLS-weighted projection of the short-run residuals after removing α
            // times the first rank level-residual columns; it is regressed on the remaining
            // level-residual columns.
            var gls2 = new EstimatedGeneralizedLeastSquaresEstimator(((alpha.Transpose() * structuralCovariance).MultiplyToSymmetric(alpha).Inverse() * alpha.Transpose() * structuralCovariance * (shortResiduals.Transpose() - alpha * error)).ToDense().GetRows().ToList(), regressor);

            gls2.Solve(cancellationToken);
            // β stacks an identity for the first rank variables above the estimated remaining
            // rows, the same normalization as the other approach.
            beta = Matrix.Identity(rank.Value).ConcatenateRight(new Matrix(gls2.CoefficientsList).Transpose()).Transpose();
            residualVectors = alpha.MultiplyWithImplicitTranspose(beta).GetRows().ToList();
            restOfResidualVectors = fit.CoefficientsList.Select(x => x.Skip(columnCount)).ToList();
            break;
        }

        // Per equation, long-run coefficients come first and short-run coefficients second,
        // matching the column order of completeMatrix.
        var constants = residualVectors.Zip(restOfResidualVectors, (levelCoefs, changeCoefs) => new Vector(levelCoefs.Concat(changeCoefs))).ToList();

        levelLagEstimator = new VectorErrorCorrectionEstimator(shortTerm, completeMatrix, intercept, trend, alpha, beta, constants);
        levelLagEstimator.ComputeEstimate();
      }
      else
      {
        // Without cointegration only the short-run block is estimated, as a VAR in differences.
        levelLagEstimator = new VectorAutoregressionEstimator(shortTerm, shortMatrix);
        levelLagEstimator.Solve(cancellationToken);
      }

      levelLagEstimator.ComputeStatistics();

      VectorAutoregressionAsymmetricModel shortLagModel = null;

      if (rank != 0)
      {
        // The rest of the method converts the error correction form into level-lag coefficients.
        var longRunMatrix = alpha * beta.Transpose();
        var estimatedCoefficients = levelLagEstimator.CoefficientsList.ToArray();
        var endogenousMatrix = vectorAutoregressionModel.Estimator.DesignMatrices.Select(x => x.EndogenousLagsList.ToArray()).ToList();
        var integrationOrders = deterministicVariableIntegrationOrders.ToList();
        if (intercept != IntegrationOrder.None)
        {
          integrationOrders.Add(intercept);
        }

        if (trend != IntegrationOrder.None)
        {
          integrationOrders.Add(trend);
        }

        for (var i = 0; i < this.EquationCount; ++i)
        {
          // Adding the identity on the endogenous diagonal turns the change equation into a level
          // equation: y at t equals y at t-1 plus the change.
          longRunMatrix[i, i] += 1;
        }

        var integratedCoefficients = new List<Vector>();
        var matrices = new LaggedMatrix[this.EquationCount];

        for (var colCounter = 0; colCounter < this.EquationCount; ++colCounter)
        {
          var differencedIntercept = new List<int[]>();
          // Short-run coefficients follow the long-run columns; counter walks through them in
          // regressor order.
          var diffcoefs = estimatedCoefficients[colCounter].Skip(longRunMatrix.ColumnCount);
          var counter = 0;

          var params1 = new List<double>();
          var params2 = new List<double>();

          for (var a = 0; a < endogenousMatrix[colCounter].Length; ++a)
          {
            var variableLags = endogenousMatrix[colCounter][a];

            var addedLags = new List<int>();
            addedLags.AddRange(new[] { 1 });
            // If lag 1 already has a difference coefficient, the two combine. Otherwise the
            // long-run part stays alone at lag 1 and the first difference coefficient gets its own
            // lag.
            var coefficient = longRunMatrix[colCounter, a];
            if (variableLags[0] == 1)
            {
              params1.Add(diffcoefs[counter] + coefficient);
            }
            else
            {
              params1.Add(coefficient);
              addedLags.Add(variableLags[0]);
              params1.Add(diffcoefs[counter]);
            }

            var b = 1;
            for (; b < variableLags.Length; ++b)
            {
              counter++;

              // Each difference coefficient Γ at lag l adds Γ at l and -Γ at l+1. For lags 1 and 2
              // this gives Π+Γ1 at lag 1, Γ2-Γ1 at lag 2 and -Γ2 at lag 3.
              if (variableLags[b - 1] + 1 == variableLags[b])
              {
                addedLags.AddRange(new[] { variableLags[b] });
                params1.Add(diffcoefs[counter] - diffcoefs[counter - 1]);
              }
              else
              {
                // For a gap in the lags, the previous coefficient's negation goes to
                // variableLags[b] - 1 and the current coefficient to variableLags[b].
                addedLags.AddRange(new[] { variableLags[b] - 1, variableLags[b] });
                params1.Add(-diffcoefs[counter - 1]);
                params1.Add(+diffcoefs[counter]);
              }
            }

            // The last difference coefficient leaves a negated term one lag beyond the highest
            // lag, and counter moves on to the next variable.
            addedLags.Add(variableLags[b - 1] + 1);
            params1.Add(-diffcoefs[counter++]);

            differencedIntercept.Add(addedLags.ToArray());
          }

          // Level deterministic terms gain one lag, like the endogenous levels; differenced ones
          // keep their lags.
          var newDeterministicVariables = deterministicLagsList?.Zip(deterministicVariableIntegrationOrders, (lags, lagOrder) => lagOrder == IntegrationOrder.Level ? lags.Select(x => x + 1).ToArray() : lags).ToArray() ?? new int[0][];

          // Long-run columns after the endogenous ones belong to the level deterministic terms,
          // then the restricted intercept and trend. Short-run coefficients follow the same order.
          var counter2 = this.EquationCount;

          // Zip stops at the shorter list, so the intercept and trend orders appended to
          // integrationOrders are never reached here. The two switches below handle them instead.
          foreach (var (variableOrder, deterministicLags) in integrationOrders.Zip(newDeterministicVariables, (lagOrder, lags) => (lagOrder, lags)))
          {
            // Level terms take the next long-run column and differenced terms the next short-run
            // coefficient; continue skips to the next lag without the shared Add.
            for (var i = 0; i < deterministicLags.Length; i++)
            {
              switch (variableOrder)
              {
                case IntegrationOrder.Level:
                  params2.Add(longRunMatrix[colCounter, counter2++]);
                  continue;
                case IntegrationOrder.Difference:
                  break;
                default:
                  continue;
              }

              params2.Add(diffcoefs[counter++]);
            }
          }

          switch (intercept)
          {
            case IntegrationOrder.Level:
              params2.Add(longRunMatrix[colCounter, counter2++]);
              break;
            case IntegrationOrder.Difference:
              params2.Add(diffcoefs[counter++]);
              break;
            default:
              break;
          }

          switch (trend)
          {
            case IntegrationOrder.Level:
              params2.Add(longRunMatrix[colCounter, counter2++]);
              break;
            case IntegrationOrder.Difference:
              params2.Add(diffcoefs[counter++]);
              break;
            default:
              break;
          }

          var finalCombo = new Vector(params1.Concat(params2));
          integratedCoefficients.Add(finalCombo);

          // Passed as null without a trend and as 1 with one.
          var scale = trend == IntegrationOrder.None ? (int?)null : 1;
          // All equations share the same endogenous lag lists, as checked at the start, so these
          // matrices are built from identical specifications.
          matrices[colCounter] = new LaggedMatrix(endogenousVariables, this.DeterministicVariables, this.ExogenousVariables, differencedIntercept, newDeterministicVariables, new List<int[]>(), intercept != IntegrationOrder.None, scale, 0, IntegrationOrder.Level);
        }

        var integratedMatrixRowCount = matrices.First().RowCount;

        // Coefficients are assigned rather than estimated; the levels model reuses the residual
        // covariance and degrees-of-freedom compensation of the VECM estimator.
        var integratedLevelsMatrix = new VectorAutoregressionEstimator(endogenousVariables.Select(x => x.TakeFromEnd(integratedMatrixRowCount)).ToList(), matrices.First())
        {
          DegreesOfFreedomCompensation = levelLagEstimator.DegreesOfFreedomCompensation,
          CoefficientsList = integratedCoefficients,
          ResidualCovarianceMatrix = levelLagEstimator.ResidualCovarianceMatrix
        };

        integratedLevelsMatrix.ComputeStatistics();

        shortLagModel = new VectorAutoregressionAsymmetricModel(integratedLevelsMatrix, VectorAutoregressionModelQualification.None, vectorAutoregressionModel.EndogenousLagsLists, vectorAutoregressionModel.DeterministicLagsLists, vectorAutoregressionModel.DeterministicLagsLists);
      }

      return new VectorErrorCorrectionModel(
        levelLagEstimator,
        shortLagModel,
        vecmApproach,
        null,
        maxEigenvalueTestStatisticCollection,
        tracesTestStatisticCollection,
        order,
        alpha,
        beta,
        rank.Value);

      void AddTables()
      {
        // Table lookup for the given intercept and trend settings and the number of deterministic
        // variables. It assigns the captured critical-value and p-value vectors, reading maxEigs
        // and traces after they were reversed.
        var table = new MackinnonHaugMichelisTable(intercept, trend, this.DeterministicVariables.Length, TestStatisticType.TraceAndMaximumEigenvalue);

        tableCriticalRankValuesMaximumEigenvalue = table.GetCriticalValues(confidenceLevel.Value, CointegrationRankPerspective.MaximumEigenvalue, this.EquationCount);

        tableCriticalRankValuesTrace = table.GetCriticalValues(confidenceLevel.Value, CointegrationRankPerspective.Trace, this.EquationCount);
        tablePRankValuesMaximumEigenvalue = table.GetPValues(maxEigs, CointegrationRankPerspective.MaximumEigenvalue);
        tablePRankValuesTraces = table.GetPValues(traces, CointegrationRankPerspective.Trace);
      }
    }
  }
}
