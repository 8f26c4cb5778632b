/*
 * Fits a Gaussian ARIMA by Hannan–Rissanen-style iteration. A first least-squares fit on the AR
 * lags gives residuals, which are fed back as a second lagged series, so each refit regresses on
 * past values and past residuals. Forecast reuses the resulting Coefficients and residuals to run
 * the recursion forward. InnovationsAlgorithm only acts when P is 0, and Solve runs it before
 * recomputing residuals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Numerical.Matrices;
using ZallaRen.Analytics.Econometrics;

namespace ZallaRen.Numerical.Estimators
{
    public class ARIMAGaussianEstimator : ARIMAEstimator
    {
        public ARIMAGaussianEstimator(Vector vector, Int32 autoregressiveOrder, Int32 integrationOrder, Int32 movingAverageOrder, Boolean constant) : base(vector, autoregressiveOrder, integrationOrder, movingAverageOrder, constant)
        {
        }

        public void InnovationsAlgorithm()
        {
            // Centering makes the autocovariances refer to a zero-mean series.
            Vector x = new Vector(DependentVariable);
            x.Center();

            // For P > 0 the method leaves Estimate as it was.
            if (P == 0)
            {
                Int32 numberOfIterations = 10;
                LaggedMatrix xx = new LaggedMatrix(new List<Vector> { DependentVariable }, new List<Int32[]> { Enumerable.Range(1, P).ToArray() }, false);
                Vector gamma = x.Autocovarianses(numberOfIterations, 0);

                Vector v = new Vector(numberOfIterations) { [0] = 0 };
                Matrix theta = new Matrix(Q, Q);

                // theta[n, n-k] subtracts the weighted products of earlier coefficients from
                // gamma[n-k] and divides by v[k]. v[n] is then gamma[n] less the squared
                // coefficients weighted by the earlier v, so each row depends only on rows before
                // it.
                for (Int32 n = 0; (n < Q); n++)
                {
                    for (Int32 k = 0; (k < n); k++)
                    {
                        theta[n, (n - k)] = ((gamma[(n - k)] - Mathematics.Sum(0, (k - 1), j => theta[k, (k - j)] * theta[n, (n - j)] * v[j])) / v[k]);
                    }
                    v[n] = gamma[n] - Mathematics.Sum(0, (n - 1), j => theta[n, (n - j)] * theta[n, (n - j)] * v[j]);
                }
                // x_ holds one-step predictions with x_[0] = 0. Each prediction at n+1 combines
                // theta with past prediction errors x - x_.
                Vector x_ = new Vector(SampleSize - 10) { [0] = 0 };
                for (Int32 n = (numberOfIterations - 1); (n < x_.Count); n++)
                {
                    x_[n + 1] = Mathematics.Sum(0, (numberOfIterations), j => theta[j, n] * (x[n + 1 - j] - x_[n + 1 - j]));
                }

                Estimate = x_;
            }
        }

        public void Fit()
        {
            HannanRissanen();
        }

        public void HannanRissanen()
        {
            // The first regression needs at least one AR lag to produce the residuals that seed
            // the MA columns.
            if (P == 0)
            {
                throw new InvalidOperationException("Pure MA model is a bit tricky at the moment. Let's either wait or use an initial AR model to set the ship afloat!");
            }
            // Uses the AR-only design matrix built by the base constructor.
            base.Fit();

            ComputeEstimate();
            ComputeResiduals();

            Vector estimatedZ = new Vector(DiffedX.Count);
            // Takes the last RowCount points so targets line up with design rows, e.g. 100
            // differenced points and 98 rows skip 2.
            DependentVariable = DiffedX.Skip(DiffedX.Count - DesignMatrix.RowCount);
            ComputeResiduals();
            Vector v1Old = new Vector(DesignMatrix.ColumnCount);
            Iterations = 0;
            // Always runs exactly 45 refits; Iterations ends at 45.
            while (Iterations < 45)
            {
                // Residuals are written from MaxLag onward so residual t sits beside DiffedX[t];
                // earlier slots stay 0. The rebuilt matrix takes AR lags of DiffedX and MA lags of
                // these residuals.
                estimatedZ.SetRange((DesignMatrix as LaggedMatrix).MaxLag, Residuals);
                DesignMatrix = new LaggedMatrix(new List<Vector> { DiffedX, estimatedZ }, new List<Int32[]> { ARlags.ToArray(), MAlags.ToArray() }, Constant);

                base.Fit();

                ComputeEstimate();
                ComputeResiduals();
                Iterations++;
            }
            // The likelihood subtracts the sum of Estimate_i² / Residuals_i from -ln(s²)/2, where
            // s² is the residual sum of squares over SampleSize - P - Q. A residual of exactly 0
            // gives an infinite weight.
            DiagonalMatrix oneOverResiduals = new DiagonalMatrix(1 / Residuals);
            Double firstPartOfSumLike = oneOverResiduals.LeftMultiply(Estimate).DotProduct(Estimate);
            Double localSecond = Residuals.SelfDotProduct();
            Int32 N = SampleSize;
            Double localS2 = Residuals.SelfDotProduct() / (N - P - Q);
            Double localFirstPartOfSum = Mathematics.Sum(0, N, x => Residuals[x]);
            LogLikelihood = (-(Math.Log(localS2)) / 2) - firstPartOfSumLike;
        }

        public Int32 Iterations { get; private set; }

        public void Solve(Approach approach = Approach.InnovationsAlgorithm)
        {
            if (approach == Approach.InnovationsAlgorithm)
            {
                InnovationsAlgorithm();
            }
            ComputeResiduals();
        }

        public (Vector, Vector) Forecast(Int32 length)
        {
            // Starting at DiffedX.Count refits every known point in sample and forecasts length
            // points past the data.
            return Forecast(DiffedX.Count, length);
        }

        /// <summary>
        /// Returns the forecast path and the implied innovations. The start must lie above MaxLag
        /// and at most at DiffedX.Count, the first point after the data.
        /// </summary>
        public (Vector, Vector) Forecast(Int32 start, Int32 length)
        {
            // Up to start, each known point is replaced by its one-step fit from the fitted design
            // matrix, and the innovation (actual minus fit) is recorded. From start on, rows of a
            // matrix built over the forecast and innovation vectors supply the lags. Example: 100
            // points, start 100 and length 5 forecast indices 100 to 104.
            if (start <= (DesignMatrix as LaggedMatrix).MaxLag)
            {
                throw new ArgumentException("Start value must be greater than or equal to max lag", nameof(start));
            }
            if (start > DiffedX.Count)
            {
                throw new ArgumentException("Start value must not be greater than the number of known values", nameof(start));
            }
            Vector forecasted = new Vector(DiffedX.Count + length);
            forecasted.SetRange(0, DiffedX);
            Vector forecastZ = new Vector(DiffedX.Count + length);
            forecastZ.SetRange((DesignMatrix as LaggedMatrix).MaxLag, Residuals);
            Vector estimatedZ = new Vector(DiffedX.Count + length);

            // Seeded with the residuals; the loops below overwrite slots as innovations are
            // recomputed.
            estimatedZ.SetRange(0, Residuals);

            LaggedMatrix designMatrix = new LaggedMatrix(new List<Vector> { forecasted, estimatedZ }, new List<Int32[]> { ARlags.ToArray(), MAlags.ToArray() }, Constant);

            Int32 n = 0;
            // Points without a full lag history are marked NaN.
            for (; n < (1 + designMatrix.MaxLag); n++)
            {
                forecasted[n] = Double.NaN;
            }

            for (; n < start; n++)
            {
                Double value = (DesignMatrix.GetRow(n - 1 - designMatrix.MaxLag).DotProduct(Coefficients));

                estimatedZ[n] = forecasted[n] - value;
                forecasted[n] = value;
            }
            for (; n < start + length; n++)
            {
                Double value = (designMatrix.GetRow(n - 1 - designMatrix.MaxLag).DotProduct(Coefficients));

                // Past the known data, the innovation is set to 0, its expected value.
                estimatedZ[n] = n < DiffedX.Count ? forecasted[n] - value : 0;
                forecasted[n] = value;
            }

            // Slots after start + length, which occur when start is below DiffedX.Count, are NaN.
            for (; n < forecasted.Count; n++)
            {
                forecasted[n] = Double.NaN;
            }
            return ((forecasted, estimatedZ));
        }
    }
}
