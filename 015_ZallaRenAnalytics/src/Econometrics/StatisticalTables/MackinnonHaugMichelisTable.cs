/*
 * Turns cointegration rank test statistics into p-values, and probabilities into critical values,
 * using response-surface tables packed in an embedded zip resource. The constructor validates the
 * intercept and trend restrictions, the test type and the exogenous-variable count, then fixes a
 * block index and twelve table names, one per number of rank restrictions. GetPValues and
 * GetCriticalValues each open the archive, read the shared probability grid from probs.tab, pull
 * the matching 221-row block from each needed table and pass it to Fpval or Fcrit. Those fit a
 * local cubic or quadratic by generalized least squares through Gls, with Cholx inverting the
 * weight matrix, around the tabulated point nearest the input.
 */
using ZallaRen.Numerical;
using ZallaRen.Common.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.IO.Compression;
using ZallaRen.Numerical.Matrices;
using static ZallaRen.Numerical.Distributions;
using System.Globalization;
namespace ZallaRen.Analytics.Econometrics.StatisticalTables
{
    public class MackinnonHaugMichelisTable
    {
        /// <summary>
        /// Table entry names; entry k serves k + 1 rank restrictions, so GetPValues and
        /// GetCriticalValues can ask for at most twelve.
        /// </summary>
        private readonly IList<string> m_filenames;
        private readonly TestStatisticType m_typeOfTest;
        /// <summary>
        /// How many 222-line blocks to skip inside a table file to reach the chosen restriction
        /// case; 2, for example, skips 444 lines.
        /// </summary>
        private readonly int m_caseType;
        const string Root = @"ZallaRen.Analytics.Econometrics.StatisticalTables.";

        public MackinnonHaugMichelisTable(IntegrationOrder usingIntercept, IntegrationOrder trend, int exogenousVariableCount, TestStatisticType typeOfCointegrationTest = TestStatisticType.NotSpecified)
        {
            // Exogenous variables are only tabulated for the maximum-eigenvalue statistic, and for
            // at most eight of them, so an explicit trace request or a count above 8 fails before
            // anything else is set.
            if (exogenousVariableCount > 0)
            {
                if (typeOfCointegrationTest == TestStatisticType.TraceTest)
                    throw new ArgumentException("Cointegration tables for models with exogenous variables are currently not supported", nameof(typeOfCointegrationTest));
                if (exogenousVariableCount > 8)
                    throw new ArgumentException("No more than 8 exogenous variables are allowed in cointegration tests", nameof(exogenousVariableCount));
            }

            // NotSpecified falls back on the maximum-eigenvalue statistic when exogenous variables
            // are present and on the trace statistic otherwise, including for a negative count,
            // which then fails the trace check below.
            m_typeOfTest = typeOfCointegrationTest == TestStatisticType.NotSpecified ? (exogenousVariableCount > 0 ? TestStatisticType.MaximumEigenvalueTest : TestStatisticType.TraceTest) : typeOfCointegrationTest;

            // Maps the intercept and trend orders to a block index. Intercept First allows only
            // trend First (case 0); intercept Zero allows only trend First (case 3); intercept
            // Second allows every trend, with an index that depends on the test type.
            switch (usingIntercept)
            {
                case IntegrationOrder.First:
                    switch (trend)
                    {
                        case IntegrationOrder.First:
                            m_caseType = 0;
                            break;
                        case IntegrationOrder.Zero:
                            throw new InvalidOperationException("To determine the cointegration rank, model restrictions must be one of the cases 0, 1, 1*, 2 or 2* as described in Mackinnon, Haug & Michelis (1999, p) originating from Johansen (1995, p 212). Trend may not be restricted without an intercept present.");
                        case IntegrationOrder.Second:
                            throw new InvalidOperationException("To determine the cointegration rank, model restrictions must be one of the cases 0, 1, 1*, 2 or 2* as described in Mackinnon, Haug & Michelis (1999, p) originating from Johansen (1995, p 212). Trend may not be unrestricted without an intercept present.");
                    }
                    break;
                case IntegrationOrder.Zero:
                    switch (trend)
                    {
                        case IntegrationOrder.First:
                            switch (m_typeOfTest)
                            {
                                case TestStatisticType.TraceTest:
                                    m_caseType = 3;
                                    break;
                                case TestStatisticType.MaximumEigenvalueTest:
                                    m_caseType = 3;
                                    break;
                            }
                            break;
                        case IntegrationOrder.Zero:
                            throw new InvalidOperationException("To determine the cointegration rank, model restrictions must be one of the cases 0, 1, 1*, 2 or 2* as described in Mackinnon, Haug & Michelis (1999, p) originating from Johansen (1995, p 212). Trend and intercept may not both be restricted.");
                        case IntegrationOrder.Second:
                            throw new InvalidOperationException("To determine the cointegration rank, model restrictions must be one of the cases 0, 1, 1*, 2 or 2* as described in Mackinnon, Haug & Michelis (1999, p) originating from Johansen (1995, p 212). Trend may not be unrestricted when intercept is restricted.");
                    }
                    break;
                case IntegrationOrder.Second:
                    switch (trend)
                    {
                        case IntegrationOrder.First:
                            // The same restriction pair sits in different blocks of the trace and
                            // maximum-eigenvalue files: trend First is block 1 for trace and 2 for
                            // maximum eigenvalue, trend Second is 2 and 4.
                            switch (m_typeOfTest)
                            {
                                case TestStatisticType.TraceTest:
                                    m_caseType = 1;
                                    break;
                                case TestStatisticType.MaximumEigenvalueTest:
                                    m_caseType = 2;
                                    break;
                            }
                            break;
                        case IntegrationOrder.Zero:
                            switch (m_typeOfTest)
                            {
                                case TestStatisticType.TraceTest:
                                    m_caseType = 4;
                                    break;
                                case TestStatisticType.MaximumEigenvalueTest:
                                    throw new ArgumentException("To determine the cointegration rank, model restrictions must be one of the cases I, II, III, IV or V as described in Pesaran, Shin and Smith (2000). ", nameof(trend));
                            }
                            break;
                        case IntegrationOrder.Second:
                            switch (m_typeOfTest)
                            {
                                case TestStatisticType.TraceTest:
                                    m_caseType = 2;
                                    break;
                                case TestStatisticType.MaximumEigenvalueTest:
                                    m_caseType = 4;
                                    break;
                            }
                            break;
                    }
                    break;
            }
            switch (m_typeOfTest)
            {
                case TestStatisticType.TraceTest:
                    if (exogenousVariableCount != 0)
                        throw new ArgumentException("Number of exogenous variables must be zero for Johansen test", nameof(exogenousVariableCount));
                    // Trace tables are named joh-1.tab through joh-12.tab.
                    m_filenames = Enumerable.Range(1, 12).Select(x => "joh-" + x + ".tab").ToList();
                    break;
                case TestStatisticType.MaximumEigenvalueTest:
                    if (exogenousVariableCount < 0 || exogenousVariableCount > 8)
                        throw new ArgumentException("The number of exogenous variables must be between 0 and 8", nameof(exogenousVariableCount));
                    // Maximum-eigenvalue names zero-pad the restriction number and append the
                    // exogenous count; with two exogenous variables the first is lrc-01-2.tab.
                    m_filenames = Enumerable.Range(1, 12).Select(x => "lrc-" + x.ToString("00", CultureInfo.InvariantCulture) + "-" + exogenousVariableCount + ".tab").ToList();
                    break;
            }

        }


        /// <summary>
        /// Returns one p-value per statistic, stats[k] being the statistic for k + 1 rank
        /// restrictions; statisticType chooses between the two sets of blocks in each table file.
        /// </summary>
        public Vector GetPValues(Vector stats, CointegrationRankPerspective statisticType)
        {
            int p = stats.Count;
            if (p < 1 || p > 12)
                throw new ArgumentException("The number of rank restrictions, p - r, must be between 1 and 12", nameof(stats));

            Vector prob = new Vector(p);
            // The archive is reopened and the tables reparsed on every call; nothing is cached
            // between calls.
            using (ZipArchive archive = new ZipArchive(Assembly.GetExecutingAssembly().GetManifestResourceStream($"{Root}Mackinnon.zip")))
            {
                ZipArchiveEntry statFile = archive.GetEntry("MackinnonHaugMichelis/probs.tab");
                double[] productCDF = new double[221];
                double[] normProductCDF = new double[221];

                using (StreamReader reader = new StreamReader(statFile.Open()))
                {
                    // probs.tab supplies 221 rows; Fpval and Fcrit use the first column as the
                    // probability level and the second as its standard-normal quantile.
                    for (int i = 0; i < 221; i++)
                    {
                        // Splitting with an empty separator array breaks on whitespace, and the
                        // filter drops the empty pieces left by runs of spaces.
                        string[] dataLine = reader.ReadLine().Split(new char[] { }).Where(x => x.Length != 0).ToArray();

                        normProductCDF[i] = Convert.ToDouble(dataLine[0], CultureInfo.InvariantCulture);
                        productCDF[i] = Convert.ToDouble(dataLine[1], CultureInfo.InvariantCulture);
                    }
                }

                for (int k = 0; k < p; k++)
                {
                    string fileName = m_filenames[k];

                    using (StreamReader reader = new StreamReader(archive.GetEntry("MackinnonHaugMichelis/" + fileName).Open()))
                    {
                        reader.ReadLine();
                        if (statisticType == CointegrationRankPerspective.Trace)
                        {
                            // With Trace, skips 1110 = 5 × 222 lines, one full set of five
                            // cases, to reach the second set. The first maximum-eigenvalue file is
                            // always read from its first set.
                            if (m_typeOfTest != TestStatisticType.MaximumEigenvalueTest || k != 0)

                                for (int i = 0; i < 1110; i++)
                                {
                                    reader.ReadLine();
                                }
                        }
                        // Skips whole case blocks of 222 lines each, a header plus 221 data rows,
                        // to reach the block chosen by the constructor.
                        for (int i = 0; i < m_caseType * 222; i++)
                        {
                            reader.ReadLine();
                        }

                        // Skips the selected block's own header line, leaving the reader on its
                        // first data row.
                        reader.ReadLine();

                        double[] prodreg = new double[221];
                        double[] prodlim = new double[221];

                        // Fills the arrays from index 220 down to 0, so the block's first data row
                        // is stored last; index i of prodreg and prodlim is then paired with index
                        // i of the probs.tab arrays.
                        for (int i = 220; i >= 0; i--)
                        {
                            // Replaces the Fortran-style D exponent marker with E so double.Parse
                            // accepts values such as 1.5D-02.
                            string[] dataLine = reader.ReadLine().Split(new char[] { }).Where(x => x.Length != 0).Select(x => x.Replace("D", "E")).ToArray();
                            prodreg[i] = double.Parse(dataLine[0], CultureInfo.InvariantCulture);
                            prodlim[i] = double.Parse(dataLine[1], CultureInfo.InvariantCulture);
                        }

                        // prodreg holds the tabulated statistic values and prodlim the regression
                        // weights; 2.00 is the t-ratio needed to keep the cubic term and 11 the
                        // width of the local fitting window.
                        double res = Fpval(normProductCDF, productCDF, prodreg, prodlim, 2.00, 11, stats[k]);
                        prob[k] = res;
                    }
                }
            }
            return prob;
        }

        /// <summary>
        /// Mirrors GetPValues step for step but inverts the table: for each k from 0 to
        /// maxRestrictions - 1 it returns the statistic value whose tabulated probability level
        /// matches probability.
        /// </summary>
        public Vector GetCriticalValues(double probability, CointegrationRankPerspective statisticType, int maxRestrictions)
        {
            if (maxRestrictions < 1 || maxRestrictions > 12)
                throw new ArgumentException("The number of rank restrictions, p - r, must be between 1 and 12", nameof(maxRestrictions));

            Vector crit = new Vector(maxRestrictions);

            using (ZipArchive archive = new ZipArchive(Assembly.GetExecutingAssembly().GetManifestResourceStream($"{Root}Mackinnon.zip")))
            {
                ZipArchiveEntry statFile = archive.GetEntry("MackinnonHaugMichelis/probs.tab");
                double[] productCDF = new double[221];
                double[] normProductCDF = new double[221];

                using (StreamReader reader = new StreamReader(statFile.Open()))
                {
                    for (int i = 0; i < 221; i++)
                    {
                        string[] dataLine = reader.ReadLine().Split(new char[] { }).Where(x => x.Length != 0).ToArray();

                        normProductCDF[i] = Convert.ToDouble(dataLine[0], CultureInfo.InvariantCulture);
                        productCDF[i] = Convert.ToDouble(dataLine[1], CultureInfo.InvariantCulture);
                    }
                }

                for (int k = 0; k < maxRestrictions; k++)
                {
                    string fileName = m_filenames[k];

                    using (StreamReader reader = new StreamReader(archive.GetEntry("MackinnonHaugMichelis/" + fileName).Open()))
                    {
                        reader.ReadLine();
                        if (statisticType == CointegrationRankPerspective.Trace)
                        {
                            if (m_typeOfTest != TestStatisticType.MaximumEigenvalueTest || k != 0)
                                for (int i = 0; i < 1110; i++)
                                {
                                    reader.ReadLine();
                                }
                        }
                        for (int i = 0; i < m_caseType * 222; i++)
                        {
                            reader.ReadLine();
                        }

                        reader.ReadLine();

                        double[] prodreg = new double[221];
                        double[] prodlim = new double[221];

                        for (int i = 220; i >= 0; i--)
                        {
                            string[] dataLine = reader.ReadLine().Split(new char[] { }).Where(x => x.Length != 0).Select(x => x.Replace("D", "E")).ToArray();
                            prodreg[i] = double.Parse(dataLine[0], CultureInfo.InvariantCulture);
                            prodlim[i] = double.Parse(dataLine[1], CultureInfo.InvariantCulture);
                        }

                        // Passes probability as the size at which Fcrit evaluates the fitted
                        // curve.
                        double res = Fcrit(normProductCDF, productCDF, prodreg, prodlim, probability, 2.00, 11);
                        crit[k] = res;
                    }
                }
            }
            return crit;
        }

        /// <summary>
        /// Estimates the critical value at probability size. It finds the grid point nearest size,
        /// takes np neighbouring rows, regresses the tabulated values on a cubic in the normal
        /// quantiles by GLS, and evaluates the fit at the normal quantile of size; if the cubic
        /// term's t-ratio is at most precrt, a quadratic is used instead. Near either end of the
        /// grid a one-sided window is used.
        /// </summary>
        private static double Fcrit(double[] probs, double[] cnorm, double[] crits, double[] wght, double size, double precrt, int np)
        {
            if (size < 0 || size > 1)
                throw new ArgumentException("Significance probability level must be strictly between 0 and 1", nameof(size));

            Vector y = new Vector(20);
            Matrix x = new Matrix(20, 4);
            SymmetricMatrix omxinv, omega = new SymmetricMatrix(20);

            double dif = 1000.0, difk = 0.0;
            int i, indm = 0, nrp;

            // Searches only the first 220 of the 221 rows for the probability nearest size,
            // stopping early once within 1e-5; indm keeps the first closest row on ties.
            for (i = 0; i < 220; i++)
            {
                difk = Math.Abs(size - probs[i]);
                if ((difk < dif))
                {
                    dif = difk;
                    indm = i;
                    if ((dif < 1e-5)) break;
                }
            }

            // With np = 11, nrp = 5 and k = 215, so the centred branch runs for indm from 6 to
            // 214.
            nrp = np / 2;
            var k = 220 - nrp;
            double vd;
            Vector v;

            if ((indm > nrp) && (indm < k))
            {
                // For indm = 100 the window is rows 95 to 105; x holds 1, q, q² and q³ for each
                // row's normal quantile q.
                for (int j = 0; j < np; j++)
                {
                    int ii = indm - nrp + j;
                    y[j] = crits[ii];
                    x[j, 0] = 1.00;
                    x[j, 1] = cnorm[ii];
                    x[j, 2] = x[j, 1] * cnorm[ii];
                    x[j, 3] = x[j, 2] * cnorm[ii];
                }

                // Fills only the upper triangle of the symmetric weight matrix: entry (j, l) is
                // w_j·w_l·sqrt(p_j(1 − p_l) / (p_l(1 − p_j))), where w is the tabulated weight and
                // p the probability.
                for (int j = 0; j < np; j++)
                {
                    for (int l = j; l < np; l++)
                    {
                        int ij = indm - nrp + j;
                        int il = indm - nrp + l;
                        double xn = probs[ij] * (1.00 - probs[il]);
                        double xd = probs[il] * (1.00 - probs[ij]);
                        omega[j, l] = wght[ij] * wght[il] * Math.Sqrt(xn / xd);
                    }
                }

                v = Gls(x, y, omega, out omxinv, out vd, np, 4, false);
                // Standard error of the cubic coefficient: the residual variance over np − 4
                // degrees of freedom times the last diagonal entry of the inverted cross-product
                // matrix.
                double se = Math.Sqrt(vd / (np - 4) * omxinv[3, 3]);

                double er = Math.Abs(v[3]) / se;
                // The fit is in normal-quantile space, so the curve is evaluated at the quantile
                // of size; size 0.05 gives about −1.645.
                double tc = NormDistributionInverse(size);
                if (er > precrt)
                {
                    return (v[0] + v[1] * tc + v[2] * tc * tc + v[3] * tc * tc * tc);
                }
                // A cubic term with t-ratio at or below precrt is dropped and the window refitted
                // with three regressors.
                v = Gls(x, y, omega, out omxinv, out vd, np, 3, false);
                return (v[0] + v[1] * tc + v[2] * tc * tc);
            }

            int kp;
            // Near the low end the window starts at row 0 and spans indm + 6 rows, at least 6:
            // indm = 0 gives rows 0 to 5, indm = 3 gives rows 0 to 8.
            if (indm < np)
            {
                kp = indm + nrp + 1;
                if (kp < 6)
                    kp = 6;
                for (int j = 0; j < kp; j++)
                {
                    y[j] = crits[j];
                    x[j, 0] = 1.00;
                    x[j, 1] = cnorm[j];
                    x[j, 2] = x[j, 1] * cnorm[j];
                    x[j, 3] = x[j, 2] * cnorm[j];
                }
            }
            else
            {
                // Near the high end rows are taken from 220 downward; indm = 215 gives 12 rows and
                // indm = 219 gives 8.
                kp = 222 - indm + nrp;
                if (kp < 6)
                    kp = 6;
                for (int j = 0; j < kp; j++)
                {
                    int ij = 220 - j;
                    y[j] = crits[ij];
                    x[j, 0] = 1.00;
                    x[j, 1] = cnorm[ij];
                    x[j, 2] = x[j, 1] * cnorm[ij];
                    x[j, 3] = x[j, 2] * cnorm[ij];
                }
            }

            // The low-end window keeps the probability-based weights; the high-end window uses an
            // identity matrix, so that fit is ordinary least squares.
            for (int j = 0; j < kp; j++)
            {
                for (int l = j; l < kp; l++)
                {
                    if (indm < np)
                    {
                        double xn = probs[j] * (1.00 - probs[l]);
                        double xd = probs[l] * (1.00 - probs[j]);
                        omega[j, l] = wght[j] * wght[l] * Math.Sqrt(xn / xd);
                    }
                    else
                    {
                        omega[j, l] = 0.00;
                        if (j == l) omega[j, j] = 1.00;
                    }
                }
            }

            v = Gls(x, y, omega, out omxinv, out difk, kp, 4, false);
            var sens = Math.Sqrt(difk / (kp - 4) * omxinv[3, 3]);
            var ert = Math.Abs(v[3] / sens);

            if ((ert > precrt))
            {
                var ol = NormDistributionInverse(size);
                return (v[0] + v[1] * ol + v[2] * ol * ol + v[3] * ol * ol * ol);
            }
            v = Gls(x, y, omega, out omxinv, out difk, kp, 3, false);
            double tc2 = NormDistributionInverse(size);
            return (v[0] + v[1] * tc2 + v[2] * tc2 * tc2);
        }

        /// <summary>
        /// Converts a statistic into a probability by the same local-fit scheme as Fcrit with the
        /// roles swapped: the normal quantiles are regressed on a polynomial in the tabulated
        /// statistic values, and the fitted value at stat is passed through the standard normal
        /// distribution function.
        /// </summary>
        private static double Fpval(double[] probs, double[] cnorm, double[] crits, double[] wght, double precrt, int np, double stat)
        {
            Vector y = new Vector(20);
            Matrix x = new Matrix(20, 4);
            SymmetricMatrix omxinv, omega = new SymmetricMatrix(20);

            double dif = 1000.0, difk = 0.0;
            int i, indm = 0, nrp;

            // Finds the tabulated statistic nearest stat, with a 1e-6 early exit, again over the
            // first 220 rows only.
            for (i = 0; i < 220; i++)
            {
                difk = Math.Abs(stat - crits[i]);

                if (difk < dif)
                {
                    dif = difk;
                    indm = i;

                    if (dif < 1e-6)
                        break;
                }
            }

            nrp = np / 2;
            Vector v;
            var k = 220 - nrp;
            double vd;

            if (indm > nrp && indm < k)
            {
                for (int j = 0; j < np; j++)
                {
                    var ii = indm - nrp + j;
                    // Here y is the normal quantile and x holds powers of the tabulated statistic,
                    // the reverse of Fcrit.
                    y[j] = cnorm[ii];
                    x[j, 0] = 1.00;
                    x[j, 1] = crits[ii];
                    x[j, 2] = x[j, 1] * crits[ii];
                    x[j, 3] = x[j, 2] * crits[ii];
                }

                for (int j = 0; j < np; j++)
                {
                    for (int l = j; l < np; l++)
                    {
                        int ij = indm - nrp + j;
                        int il = indm - nrp + l;
                        double xn = probs[ij] * (1.00 - probs[il]);
                        double xd = probs[il] * (1.00 - probs[ij]);
                        omega[j, l] = wght[ij] * wght[il] * Math.Sqrt(xn / xd);
                    }
                }

                v = Gls(x, y, omega, out omxinv, out vd, np, 4, false);
                var sens = Math.Sqrt(vd / (np - 4) * omxinv[3, 3]);

                if (Math.Abs(v[3]) / sens > precrt)
                {
                    return (NormDistribution(v[0] + v[1] * stat + v[2] * stat * stat + v[3] * stat * stat * stat));
                }
                else
                {
                    v = Gls(x, y, omega, out omxinv, out vd, np, 3, false);
                    return (NormDistribution(v[0] + v[1] * stat + v[2] * stat * stat));
                }
            }

            int kp;
            if (indm < np)
            {
                // The low-end window here spans indm + 5 rows, at least 5, one fewer than in
                // Fcrit; indm = 0 gives rows 0 to 4.
                kp = indm + nrp;
                if (kp < 5)
                    kp = 5;
                for (int j = 0; j < kp; j++)
                {
                    y[j] = cnorm[j];
                    x[j, 0] = 1.00;
                    x[j, 1] = crits[j];
                    x[j, 2] = x[j, 1] * crits[j];
                    x[j, 3] = x[j, 2] * crits[j];
                }
            }
            else
            {
                // High-end window from row 220 downward, sized as in Fcrit: indm = 219 gives 8
                // rows.
                kp = 222 - indm + nrp;
                if (kp < 5)
                {
                    kp = 5;
                }

                for (int j = 0; j < kp; j++)
                {
                    int ij = 220 - j;
                    y[j] = cnorm[ij];
                    x[j, 0] = 1.00;
                    x[j, 1] = crits[ij];
                    x[j, 2] = x[j, 1] * crits[ij];
                    x[j, 3] = x[j, 2] * crits[ij];
                }
            }

            for (int j = 0; j < kp; j++)
            {
                for (int l = j; l < kp; l++)
                {
                    if (indm < np)
                    {
                        double xn = probs[j] * (1.00 - probs[l]);
                        double xd = probs[l] * (1.00 - probs[j]);
                        omega[j, l] = wght[j] * wght[l] * Math.Sqrt(xn / xd);
                    }
                    else
                    {
                        omega[j, l] = 0.00;
                        if (j == l)
                            omega[j, j] = 1.00;
                    }
                }
            }

            v = Gls(x, y, omega, out omxinv, out dif, kp, 4, false);
            var sens2 = Math.Sqrt(dif / (kp - 4) * omxinv[3, 3]);
            var ert2 = Math.Abs(v[3] / sens2);

            if (ert2 > precrt)
            {
                return (NormDistribution(v[0] + v[1] * stat + v[2] * stat * stat + v[3] * stat * stat * stat));
            }

            v = Gls(x, y, omega, out omxinv, out dif, kp, 3, false);
            var wor = NormDistribution(v[0] + v[1] * stat + v[2] * stat * stat);
            // After a quadratic fit at the first row, the result is capped at that row's tabulated
            // probability, probs[0].
            if (indm == 0)
            {
                if (wor > probs[0])
                    wor = probs[0];
            }
            if (indm == 220)
            {
                if (wor < probs[221])
                    wor = probs[220];
            }
            return wor;
        }

        /// <summary>
        /// Generalized least squares on the first nvar columns of xmat. With ivrt false, omega is
        /// first replaced by the inverse of its leading nobs × nobs block; the coefficients are
        /// (X'ΩX)⁻¹X'Ωy with that replaced omega, xomx returns the inverted cross-product matrix
        /// and ssrt the weighted residual sum of squares.
        /// </summary>
        private static Vector Gls(Matrix xmat, Vector yvect, SymmetricMatrix omega, out SymmetricMatrix xomx, out double ssrt, int nobs, int nvar, bool ivrt)
        {
            if (!ivrt)
                omega = Cholx(omega, nobs);

            // Only the leading nobs rows carry weight: Cholx places the inverse in the top-left
            // block of a fresh matrix, and its other entries are never set.
            xmat = xmat.GetSubMatrix(0, 0, xmat.RowCount, nvar);

            Vector xomy = (xmat.Transpose() * omega).RightMultiply (yvect);
            xomx = (xmat.Transpose() * omega).MultiplyToSymmetric(xmat);
            xomx = xomx.Inverse();
            Vector gams = xomx.LeftMultiply(xomy);

            Vector fit = xmat.RightMultiply(gams);
            Vector resid = yvect - fit;
            // ssrt is r'Ωr for residual r, the weighted sum of squares that Fcrit and Fpval divide
            // by the residual degrees of freedom.
            ssrt = omega.LeftMultiply(resid).DotProduct(resid);

            return gams;
        }

        /// <summary>
        /// Inverts the leading n × n block of amat and returns it in the top-left corner of a new
        /// matrix of amat's full size, so the 20-row caller matrices hold an inverse over just the
        /// rows in use.
        /// </summary>
        private static SymmetricMatrix Cholx(SymmetricMatrix amat, int n)
        {
            SymmetricMatrix omega = amat.GetSubMatrix(0, n).Inverse();
            SymmetricMatrix omegb = new SymmetricMatrix(amat.RowCount);
            omegb.SetSubMatrix(0, 0, omega);
            return omegb;
        }
    }
}
