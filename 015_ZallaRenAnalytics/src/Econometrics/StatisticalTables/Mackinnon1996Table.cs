/*
 * Turns a unit-root test statistic into an approximate p-value, using tables packed in a zip
 * resource embedded in the assembly. The constructor fixes which block of a table file applies,
 * from the deterministic terms, the statistic type and the sample size. GetPValue reads the 221
 * probability rows, parses that block's coefficients and hands them to Fpval. Fpval evaluates a
 * critical value at each level with Eval, finds the level nearest the statistic, fits a local
 * cubic or quadratic by Gls, and maps the fit through the normal distribution; GetPValue stores
 * the model code that Fpval and Eval read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using ZallaRen.Analytics.Econometrics.StatisticalTests;
using ZallaRen.Common.Enums;
using ZallaRen.Numerical;
using ZallaRen.Numerical.Matrices;

namespace ZallaRen.Analytics.Econometrics.StatisticalTables
{
    public class Mackinnon1996Table
    {
        /// <summary>
        /// Takes the constant and trend flags from the estimator's design matrix, never asks for a
        /// squared trend, and uses the estimator's sample size.
        /// </summary>
        public Mackinnon1996Table(AugmentedDickeyFuller estimator, TestStatisticType testStatisticType)
            : this(estimator.DesignMatrix.HasConstant, estimator.DesignMatrix.HasTrend, false, testStatisticType, estimator.SampleSize)
        {
        }
        public Mackinnon1996Table(bool constant, bool trend, bool squaredTrend, TestStatisticType testType, int nobs)
        {
            if (testType != TestStatisticType.Tau && testType != TestStatisticType.ZScore)
            {
                throw new ArgumentException("Test type must be either Z-score or Tau", "testType");
            }
            m_nobs = nobs;
            // Block index from the deterministic terms: constant, trend and squared trend give 4,
            // constant and trend give 3, constant alone gives 2, and no constant gives 1 whatever
            // the other flags are.
            m_itv = constant ? trend ? squaredTrend ? 4 : 3 : 2 : 1;
            // Each block spans 222 lines, a header plus 221 coefficient rows, and the four Tau
            // blocks come before the four Z blocks; for example a Z statistic with constant and
            // trend skips 888 + 2 * 222 = 1332 lines.
            m_skip = (testType == TestStatisticType.Tau ? 0 : 888) + ((m_itv - 1) * 222);
            // The "0" and "00" formats add no padding here, so the names run urc-1.tab up to
            // urc-9.tab, then urc-10.tab to urc-12.tab.
            m_filenames = Enumerable.Range(1, 12).Select(x => "urc-" + x.ToString(x > 9 ? "00" : "0", CultureInfo.InvariantCulture) + ".tab").ToList();
        }

        public double GetPValue(double stat, int maxVariables = 1)
        {
            // The count of variables picks one of the twelve table files, so only 1 to 12 are
            // accepted.
            if (maxVariables < 1 || maxVariables > 12)
            {
                throw new ArgumentException("The number of variables", "maxVariables");
            }

            // The archive is opened again from the manifest resource on every call; nothing is
            // cached between calls.
            using (ZipArchive archive = new ZipArchive(Assembly.GetExecutingAssembly().GetManifestResourceStream(Root + "Mackinnon.zip")))
            {
                ZipArchiveEntry probsEntry = archive.GetEntry("Mackinnon1996/probs.tab");

                double[] probs = new double[221];
                double[] cnorm = new double[221];
                using (StreamReader reader = new StreamReader(probsEntry.Open()))
                {
                    for (int i = 0; i < 221; i++)
                    {
                        // Empty pieces from repeated whitespace are dropped so the first two
                        // fields are the probability level and its paired value.
                        var split = reader.ReadLine().Split().Where(x => x.Length > 0).ToArray();
                        probs[i] = Convert.ToDouble(split[0], CultureInfo.InvariantCulture);
                        cnorm[i] = Convert.ToDouble(split[1], CultureInfo.InvariantCulture);
                    }
                }

                var fileName = m_filenames[maxVariables - 1];
                using (StreamReader reader = new StreamReader(archive.GetEntry("Mackinnon1996/" + fileName).Open()))
                {
                    // The first line of the table file precedes all blocks and is always skipped
                    // before the block offset is applied.
                    reader.ReadLine();
                    for (int i = 0; i < m_skip; i++)
                    {
                        reader.ReadLine();
                    }

                    // Header fields 2, 3 and 4 hold the regressor count, the model code and the
                    // smallest sample size the block supports.
                    var split = reader.ReadLine().Split().Where(x => !string.IsNullOrEmpty(x)).ToArray();

                    int nreg = Convert.ToInt32(split[2], CultureInfo.InvariantCulture);
                    int tau = Convert.ToInt32(split[3], CultureInfo.InvariantCulture);
                    int smpl = Convert.ToInt32(split[4], CultureInfo.InvariantCulture);
                    // Model codes 2 and 4 have three coefficients per row, and every other code
                    // has four, which matches the polynomial degrees in Eval.
                    int ncoef = (tau == 2 || tau == 4) ? 3 : 4;
                    // Kept in a field because Fpval reads it after this method has parsed it.
                    m_model = tau;

                    if (m_nobs < smpl)
                    {
                        throw new InvalidOperationException("Specified sample size is too small for numerical accuracy in MacKinnon 1996.");
                    }

                    double[] wght = new double[221];
                    double[] crits = new double[221];
                    Matrix beta = new Matrix(221, ncoef);
                    for (int i = 0; i < 221; i++)
                    {
                        // Exponents in the tables use the letter D, which Double.Parse does not
                        // accept, so it is replaced with E; the value after the coefficients on
                        // each row is that row's weight.
                        var betas = reader.ReadLine().Split().Where(x => x.Length > 0).Select(x => x.Replace("D", "E")).ToArray();
                        for (int j = 0; j < ncoef; j++)
                        {
                            beta[i, j] = Double.Parse(betas[j], CultureInfo.InvariantCulture);
                        }
                        wght[i] = Double.Parse(betas[ncoef], CultureInfo.InvariantCulture);
                    }

                    // Passes 2 as the t-ratio cutoff for keeping the cubic term and 9 as the width
                    // of the fitting window.
                    return Fpval(beta, cnorm, wght, probs, crits, stat, 2, nreg, 9);
                }
            }
        }

        const string Root = "ZallaRen.Analytics.Econometrics.StatisticalTables.";

        private readonly List<string> m_filenames;
        private readonly int m_itv;
        private readonly int m_nobs;
        private readonly int m_skip;
        private int m_model;

        private double Fpval(Matrix beta, double[] cnorm, double[] wght, double[] probs, double[] crits, double stat, double precrt, int nreg, int np)
        {
            double fpval;
            Vector g;
            const int nn = 20;
            Vector yvect = new Vector(nn);
            Matrix x = new Matrix(nn, 4);
            SymmetricMatrix omega = new SymmetricMatrix(nn);
            // Computes the critical value for each of the 221 probability levels at this sample
            // size.
            for (int ii = 0; ii < 221; ii++)
            {
                Vector betar = beta.GetRow(ii);
                crits[ii] = Eval(betar, m_model, nreg, m_nobs);
            }

            var ix = 0;
            // Start at 1000 so the first row nearer than that becomes the best; if every row is
            // farther, index 0 is kept.
            var crit = 1000d;
            for (int i = 0; i < 221; i++)
            {
                var d = Math.Abs(stat - crits[i]);
                if (d < crit)
                {
                    crit = d;
                    ix = i;
                    // A near-exact match ends the search early, since no later row can be
                    // meaningfully closer.
                    if (crit < 1e-6)
                    {
                        break;
                    }
                }
            }

            // With np = 9, k2 = 4 and k1 = 217, so a centred window of rows ix-4 through ix+4 fits
            // only when ix is 5 to 216; for example ix = 100 uses rows 96 to 104.
            int k2 = np / 2;
            int k1 = 221 - k2;
            double rsq;
            SymmetricMatrix xomx;
            if (ix > k2 && ix < k1)
            {
                for (int i = 0; i < np; i++)
                {
                    int j = ix - k2 + i;
                    yvect[i] = cnorm[j];
                    x[i, 0] = 1d;
                    x[i, 1] = crits[j];
                    x[i, 2] = x[i, 1] * crits[j];
                    x[i, 3] = x[i, 2] * crits[j];
                }

                for (int i = 0; i < np; i++)
                {
                    for (int j = i; j < np; j++)
                    {
                        int ii = ix - k2 + i;
                        int jj = ix - k2 + j;

                        // Each entry pairs two probability levels and their weights; only the
                        // upper triangle j >= i is filled.
                        var prndm1 = probs[ii] * (1d - probs[jj]);
                        var prndm2 = probs[jj] * (1d - probs[ii]);

                        omega[i, j] = wght[ii] * wght[jj] * Math.Sqrt(prndm1 / prndm2);
                    }
                }

                int n1 = 4;
                // The first call, with ivrt 0, replaces omega's leading block with its inverse in
                // place.
                g = Gls(x, yvect, omega, out xomx, out rsq, np, n1, nn, 4, 0);
                // Standard error of the cubic coefficient, from the residual sum of squares over
                // np - 4 degrees of freedom and the matching diagonal of the inverted
                // cross-product.
                var sdev = Math.Sqrt((rsq / (np - 4)) * xomx[3, 3]);
                if (Math.Abs(g[3]) / sdev > precrt)
                {
                    return Distributions.NormDistribution(g[0] + g[1] * stat + g[2] * stat * stat + g[3] * stat * stat * stat);
                }
                n1 = 3;
                // Passes ivrt 1 because omega already holds its inverse from the first fit and
                // must not be inverted back.
                g = Gls(x, yvect, omega, out xomx, out rsq, np, n1, nn, 4, 1);
                return Distributions.NormDistribution(g[0] + g[1] * stat + g[2] * stat * stat);
            }
            else
            {
                int nr;
                // Near either end the window cannot be centred, so it takes rows from that end
                // instead: ix = 0 gives 4, raised to at least 5 rows, and ix = 3 gives 7 rows.
                if (ix < np)
                {
                    nr = ix + k2;
                    if (nr < 5)
                    {
                        nr = 5;
                    }

                    for (int i = 0; i < nr; i++)
                    {
                        yvect[i] = cnorm[i];
                        x[i, 0] = 1d;
                        x[i, 1] = crits[i];
                        x[i, 2] = x[i, 1] * crits[i];
                        x[i, 3] = x[i, 2] * crits[i];
                    }
                }
                else
                {
                    // From the top end, ix = 220 gives 5 rows and ix = 217 gives 8; row i of the
                    // fit maps to table row 220 - i.
                    nr = 221 - ix + k2;
                    if (nr < 5)
                    {
                        nr = 5;
                    }

                    for (int i = 0; i < nr; i++)
                    {
                        int j = 221 - i - 1;
                        yvect[i] = cnorm[j];
                        x[i, 0] = 1d;
                        x[i, 1] = crits[j];
                        x[i, 2] = x[i, 1] * crits[j];
                        x[i, 3] = x[i, 2] * crits[j];
                    }
                }

                for (int i = 0; i < nr; i++)
                {
                    for (int j = i; j < nr; j++)
                    {
                        if (ix < np)
                        {
                            var prndm1 = probs[i] * (1d - probs[j]);
                            var prndm2 = probs[j] * (1d - probs[i]);

                            omega[i, j] = wght[i] * wght[j] * Math.Sqrt(prndm1 / prndm2);
                        }
                        else
                        {
                            // Indices run backwards from the top, so the probability terms swap
                            // roles compared with the bottom-end branch.
                            int ii = 221 - i - 1;
                            int jj = 221 - j - 1;
                            var prndm1 = probs[jj] * (1d - probs[ii]);
                            var prndm2 = probs[ii] * (1d - probs[jj]);

                            omega[i, j] = wght[ii] * wght[jj] * Math.Sqrt(prndm1 / prndm2);
                        }
                    }
                }

                int n1 = 4;
                g = Gls(x, yvect, omega, out xomx, out rsq, nr, n1, nn, 4, 0);
                var sdev = Math.Sqrt((rsq / (nr - n1)) * xomx[3, 3]);
                if (Math.Abs(g[3]) / sdev > precrt)
                {
                    return Distributions.NormDistribution(g[0] + g[1] * stat + g[2] * stat * stat + g[3] * stat * stat * stat);
                }
                n1 = 3;
                g = Gls(x, yvect, omega, out xomx, out rsq, nr, n1, nn, 4, 1);

                fpval = Distributions.NormDistribution(g[0] + g[1] * stat + g[2] * stat * stat);

                // For the quadratic fit at an extreme row, the p-value is held within the
                // outermost tabulated level; the cubic path returns before this.
                if (ix == 0 && fpval > probs[0])
                {
                    fpval = probs[0];
                }
                else if (ix == 220 && fpval < probs[220])
                {
                    fpval = probs[220];
                }
            }

            return fpval;
        }

        /// <summary>
        /// Returns a critical value as a polynomial in 1/nobs for models 2 and 3 or in 1/(nobs -
        /// nreg) for models 4 and 5, using three or four coefficients; for example model 2 with
        /// nobs 100 gives beta0 + beta1 * 0.01 + beta2 * 0.0001. A zero sample size returns the
        /// constant term alone.
        /// </summary>
        private static double Eval(Vector beta, int model, int nreg, int nobs)
        {
            double xnt;

            if (nobs == 0)
            {
                xnt = beta[0];
            }
            else if (model == 2)
            {
                xnt = 1d / nobs;
                xnt = beta[0] + (beta[1] * xnt) + (beta[2] * xnt * xnt);
            }
            else if (model == 3)
            {
                xnt = 1d / nobs;
                xnt = beta[0] + (beta[1] * xnt) + (beta[2] * xnt * xnt) + (beta[3] * xnt * xnt * xnt);
            }
            else if (model == 4)
            {
                xnt = 1d / (nobs - nreg);
                xnt = beta[0] + (beta[1] * xnt) + (beta[2] * xnt * xnt);
            }
            else if (model == 5)
            {
                xnt = 1d / (nobs - nreg);
                xnt = beta[0] + (beta[1] * xnt) + (beta[2] * xnt * xnt) + (beta[3] * xnt * xnt * xnt);
            }
            else
            {
                throw new InvalidOperationException("Model choice " + model + " is not valid.");
            }

            return xnt;
        }

        /// <summary>
        /// Weighted least squares of yvect on the first nvar columns of xmat. With ivrt 0 it first
        /// inverts omega's leading nobs block in place, changing the caller's matrix; xomx comes
        /// back holding the inverse of X'ΩX, and ssrt is the weighted residual sum of squares r'Ωr.
        /// </summary>
        internal static Vector Gls(Matrix xmat, Vector yvect, SymmetricMatrix omega, out SymmetricMatrix xomx,
                         out double ssrt, int nobs, int nvar, int nomax, int nvmax, int ivrt)
        {
            if (ivrt == 0)
                Cholx(omega, nobs);

            xmat = xmat.GetSubMatrix(0, 0, xmat.RowCount, nvar);

            Vector xmy = xmat.Transpose() * omega * yvect;
            xomx = (xmat.Transpose() * omega).MultiplyToSymmetric(xmat);
            Cholx(xomx, nvar);
            var betar = xomx.LeftMultiply(xmy);

            var ypred = xmat.RightMultiply(betar);
            var resid = yvect - ypred;
            ssrt = omega.LeftMultiply(resid).DotProduct(resid);
            return betar;
        }
        /// <summary>
        /// Inverts the leading n-by-n block of amat and writes it back over that block, leaving the
        /// other entries as they were.
        /// </summary>
        private static void Cholx(SymmetricMatrix amat, int n)
        {
            var invAmat = amat.GetSubMatrix(0, n).Inverse();
            amat.SetSubMatrix(0, 0, invAmat);
        }
    }
}
