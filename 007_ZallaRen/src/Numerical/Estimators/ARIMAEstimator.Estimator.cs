/*
 * Sets up an ARIMA-style regression on one series. The constructor differences the input, builds a
 * lagged design matrix from the differenced series at the autoregressive lags, and aligns the
 * dependent variable so each target has a full row of lags. Subclasses then fit coefficients
 * through the inherited least-squares members and store LogLikelihood, from which AIC, AICc and
 * BIC are computed on each read. Static helpers split polynomial roots around 1 and pick one
 * covariance entry by index region. The dependent variable can be log or Box–Cox transformed after
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Extensions;
using ZallaRen.Numerical.Matrices;
using ZallaRen.Analytics.Econometrics;
using ZallaRen.Analytics.Econometrics.Estimators;

namespace ZallaRen.Numerical.Estimators
{
    public abstract class ARIMAEstimator
        : SingleEquationOrdinaryLeastSquaresEstimator
    {
        /// <summary>
        /// Equal to Int32.MaxValue; used as the upper bound of the open-ended sums in Covariance.
        /// </summary>
        private const int Inf = 0x7FFFFFFF;

        internal Vector IntegratedX;

        /// <summary>
        /// Orders p and q become the consecutive lag lists 1..p and 1..q (an order of 0 gives an
        /// empty list). The lag-list constructor runs first, then the scalar orders and flags are
        /// stored. linearTrend is only stored and never reaches the design matrix.
        /// </summary>
        protected ARIMAEstimator(Vector vector, Int32 autoregressiveOrder, Int32 integrationOrder, Int32 movingAverageOrder, Boolean constant, Boolean linearTrend = false, Int32 outOfSampleOffset = 0) : this(vector, Enumerable.Range(1, autoregressiveOrder).ToList(), Enumerable.Range(1, movingAverageOrder).ToList(), integrationOrder, constant, outOfSampleOffset)
        {
            P = autoregressiveOrder;
            D = integrationOrder;
            Q = movingAverageOrder;
            Constant = constant;
            LinearTrend = linearTrend;
            // SampleSize is the length of the raw input, not of the differenced or lag-trimmed
            // series, and the information criteria use it as n.
            SampleSize = vector.Count;
        }

        /// <summary>
        /// Duplicate lags are dropped by Distinct. Only the AR lags enter the design matrix here;
        /// the MA lags are stored for subclasses that add residual columns later.
        /// </summary>
        protected ARIMAEstimator(Vector vector, IList<Int32> autoregressiveLags, IList<Int32> movingAverageLags, Int32 integrationOrder,
                               Boolean constant, Int32 outOfSampleOffset=0)
        {
            OutOfSampleOffset = outOfSampleOffset;
            OriginalVector = vector;
            ARlags = autoregressiveLags.Distinct().ToArray();
            MAlags = movingAverageLags.Distinct().ToArray();

            DiffedX = vector.Difference(integrationOrder);
            LaggedMatrix designMatrix = new LaggedMatrix(new List<Vector> { DiffedX }, new List<Int32[]> { ARlags.ToArray() }, constant);
            DesignMatrix = designMatrix;
            // Skipping MaxLag leading points pairs each target with a complete row of lags, e.g.
            // with lags {1, 3} the first target is DiffedX[3].
            DependentVariable = DiffedX.Skip(designMatrix.MaxLag);
        }

        //properties
        public Vector Z { get; set; }
        public Vector DiffedX { get; }
        protected Vector OriginalVector { get; }
        public Boolean LinearTrend { get; }
        public IList<Int32> ARlags { get; }
        public IList<Int32> MAlags { get; }
        public Int32 Q { get; }
        public Int32 P { get; }
        public Int32 D { get; protected set; }
        /// <summary>
        /// The penalty counts P + Q + D + 1 parameters.
        /// </summary>
        public Double AIC => -2 * LogLikelihood + 2 * (P + Q + D + 1);
        /// <summary>
        /// With k = P+Q+D+1, the correction is 2k(k+1)/(n-k-1). For P=1, Q=1, D=0 that is 24/(n-4),
        /// and the denominator reaches zero when SampleSize equals P+Q+D+2.
        /// </summary>
        public Double AICc => AIC + (2 * (P + Q + D + 1) * (P + Q + D + 2.0) / (SampleSize - P - Q - D - 2));
        /// <summary>
        /// The log factor uses SampleSize - 2, e.g. 102 points give ln 100 ≈ 4.605 per counted
        /// parameter.
        /// </summary>
        public Double BIC => -2 * LogLikelihood + (Math.Log(SampleSize - 2)) * (P + Q + D + 1);
        public Double LogLikelihood { get; protected set; }
        public Vector Theta { get; internal set; }
        public Vector Fi { get; internal set; }

        /// <summary>
        /// Finds the real roots of the polynomial whose coefficients are in vector, then rebuilds
        /// one polynomial from the roots at or above 1 and one from the roots below 1. The split
        /// point is 1, whatever the tuple element names say. The ?. skips sorting when
        /// RootsToPolynomial returns null.
        /// </summary>
        protected static (Vector, Vector) SeparateNegativeAndPositiveRootsInPolynomial(Vector vector)
        {
            Vector complexRoots = Mathematics.RealPolynomialRoots(vector, false);

            Vector shouldBeNegativeRoots = Mathematics.RootsToPolynomial(new Vector(complexRoots.Where(x => x >= 1.0)), true);
            Vector shouldBePositiveRoots = Mathematics.RootsToPolynomial(new Vector(complexRoots.Where(x => x < 1.0)), true);
            shouldBeNegativeRoots?.SortAscending();
            shouldBePositiveRoots?.SortAscending();

            return ((negativeRoots: shouldBeNegativeRoots, positiveRoots: shouldBePositiveRoots));
        }

        public Vector Roots { get; private set; }

        /// <summary>
        /// Returns entry (u, v) of a block covariance matrix whose indices run 1..r, r+1..p,
        /// p+1..p+r2, up to p+p2, with p+p2+1 for sigma. The cases are tested in numbered order and
        /// the first match wins, so overlapping ranges resolve by position; pairs that no case
        /// covers get 0. Example with r=2 and p=4: (1, 3) fails cases 0 to 3 and lands in case 4.
        /// </summary>
        protected static Double Covariance(int u, int v, Double sigma, Vector alpha, Vector beta, Vector alpha2, Vector beta2, Double c1, Double c2, Int32 p, Int32 p2, Int32 r, Int32 r2, Int32 s, Int32 s2)
        {
            //0
            if (AreInRange(u, v, 1, r))
            {
                // The offset |u - v - 1| is not symmetric: u=3, v=1 gives 1, while u=1, v=3 gives
                // 3.
                return c1 * Mathematics.Sum(0, Inf, j => alpha[j] * alpha[j + Math.Abs(u - v - 1)]);
            }
            //1
            if (AreInRange(u, v, r + 1, p) && !AreEqual(u, v, p))
            {
                // Both indices lie in r+1..p except the diagonal cell (p, p), which case 3
                // handles.
                return c1 * Mathematics.Sum(0, Inf, j => beta[j] * beta[j + Math.Abs(u - v - 1)]);
            }
            //2
            if (u > p && v > p)
            {
                return beta[s - 1] * beta[s - 1] * (c2 - 1) + c1 * Mathematics.Sum(s, Inf, j => beta[j] * beta[j]);
            }
            //3
            if (u == v && v == p)
            {
                return beta[s] * beta[s] * (c2 - 1);
            }
            //4
            if (u <= r && v <= r + 1)
            {
                return beta[s] * beta[s] * (c2 - 1);
            }
            //5
            if (AreInRange(u, v, p + 1, p + r2) && !AreEqual(u, v, p + p2))
            {
                return Mathematics.Sum(0, Inf, j => alpha2[j]);
            }
            //6
            if (u == v && v == p + p2)
            {
                return Math.Pow(beta[s2], 2) * (c2 - 1) + c1 * Mathematics.Sum(s2, Inf, j => Math.Pow(beta2[j + 1], 2));
            }
            //7
            if (IsInRange(u, p, r2) && IsInRange(v, p, p + r2))
            {
                return Mathematics.Sum(Math.Max(r2 - v, u), Inf, j => alpha2[j - u] * beta2[j + v - r2]);
            }
            //8
            if (IsInRange(u, 1, r) && IsInRange(v, p + 1, p + r2))
            {
                return -c1 * Mathematics.Sum(0, Inf, j => alpha[j] * alpha2[j - v + p]);
            }
            //9
            if (IsInRange(u, r + 1, p) && IsInRange(v, p + r2, p + p2))
            {
                return -c1 * Mathematics.Sum(Math.Max(0, r - u - r2 + v - p), Inf, j => beta[j] * beta2[j + r - u - r2 + v - p]);
            }
            //10
            if (u == p && v == p + p2)
            {
                return -beta[s] * beta2[s2] * (c2 - 1) - c1 * Mathematics.Sum(1, Inf, j => beta[s + j] * beta2[s + j]);
            }
            //11
            if (IsInRange(u, 1, r) && IsInRange(v, p + r2 + 1, p + p2))
            {
                return -Mathematics.Sum(0, Inf, j => alpha[j - u] * beta2[j + v - p - r2]);
            }
            //12
            if (IsInRange(u, r + 1, p) && IsInRange(v, p + 1, p + r2))
            {
                return -Mathematics.Sum(0, Inf, j => alpha2[j - v + p] * beta[j + v - p - r2]);
            }
            //13
            if (u == p && v == p + p2 + 1)
            {
                return -1 / sigma * beta[s] * (c2 - 1);
            }
            //14
            if (u == p + p2 && v == p + p2 + 1)
            {
                return -1 / sigma * beta2[s2] * (c2 - 1);
            }
            //15
            if (u == v && v == p + p2 + 1)
            {
                return Math.Pow(sigma, -2) * (c2 - 1);
            }
            return 0;
        }

        /// <summary>
        /// Inclusive at both ends.
        /// </summary>
        private static Boolean IsInRange(Int32 index, Int32 start, Int32 stop)
        {
            return index >= start && index <= stop;
        }

        /// <summary>
        /// True only for the single diagonal cell (expected, expected).
        /// </summary>
        private static Boolean AreEqual(Int32 first, Int32 second, Int32 expected)
        {
            return first == expected && second == expected;
        }

        /// <summary>
        /// Both indices must fall in the same inclusive range.
        /// </summary>
        private static Boolean AreInRange(Int32 first, Int32 second, Int32 start, Int32 stop)
        {
            return IsInRange(first, start, stop) && IsInRange(second, start, stop);
        }

        /// <summary>
        /// Zip pairs each element of Roots with the index sequence 0..P-1 followed by 0..Q-1,
        /// stopping at the shorter sequence. With Roots (a, b, c), P=2 and Q=1 the weights are (0,
        /// b, 0), and the design matrix is multiplied by them. Roots must be set before the call.
        /// </summary>
        public void ComputePolynomialEstimation()
        {
            Estimate = DesignMatrix.RightMultiply(new Vector(Roots.Zip(Enumerable.Range(0, P).Concat(Enumerable.Range(0, Q)), (degree, coefficient) =>
                   degree * coefficient)));
        }

        /// <summary>
        /// Only DependentVariable is transformed; DiffedX and the design matrix keep the
        /// untransformed values. Zero or negative values yield -Infinity or NaN from Math.Log.
        /// </summary>
        public void LogTransform()
        {
            DependentVariable.Transform(Math.Log);
            Logged = true;
        }

        public Boolean Logged { get; private set; }

        public Boolean BoxCoxTransformded { get; private set; }

        public void BoxCoxTransform(Double lambda)
        {
            // 10E-16 is 1e-15. A lambda closer to zero than this takes the log branch, the Box–Cox
            // limit at 0, so both Logged and BoxCoxTransformded end up true.
            if (Math.Abs(lambda) < 10E-16)
            {
                LogTransform();
            }
            else
            {
                // e.g. lambda = 0.5 and x = 4 give (2 - 1) / 0.5 = 2.
                DependentVariable.Transform(x => (Math.Pow(x, lambda) - 1) / lambda);
            }

            BoxCoxTransformded = true;
        }
    }
}
