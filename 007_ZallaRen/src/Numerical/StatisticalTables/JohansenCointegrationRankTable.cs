/*
 * Holds fixed tables of critical values for a Johansen cointegration rank test, one per supported
 * combination of intercept and trend settings, and converts a test statistic into a tail
 * probability. The constructor picks the table from the intercept/trend pair and sets IsValid.
 * GetProbability selects the column for a variables-minus-rank count, finds the tabulated values
 * that bracket the statistic and linearly interpolates between their percentages.
 */
using System;
using System.Linq;
using ZallaRen.Utilities;

namespace ZallaRen.Numerical.StatisticalTables;

public class JohansenCointegrationRankTable
{
    /// <summary>
    /// Cumulative percentages matched by position to the eight entries in each table row;
    /// GetProbability interpolates between neighbours and returns one minus the result over 100.
    /// </summary>
    private readonly Vector m_probabilities = new(new[] { 50.0, 75, 80, 85, 90, 95, 97.5, 99 });
    /// <summary>
    /// Lookup list for GetProbability: its argument is searched for here and the position found is
    /// used as the column index, so only the values 1 to 12 are found.
    /// </summary>
    private readonly int[] m_variablesMinusRank = [1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12];
    /// <summary>
    /// Stays null when the constructor has no table for the intercept/trend pair; IsValid is then
    /// false, so check IsValid before calling GetProbability.
    /// </summary>
    private readonly Matrix m_likelihoodRatioTestTable;

    /// <summary>
    /// Each case assigns one fixed table and returns; one pair is rejected explicitly, and any pair
    /// without a case falls out of the switch with IsValid left false.
    /// </summary>
    public JohansenCointegrationRankTable(IntegrationOrder intercept, IntegrationOrder trend)
    {
        switch (intercept)
        {
            // Intercept None with a ShortRun trend is marked invalid explicitly and gets no table.
            case IntegrationOrder.None when trend is IntegrationOrder.ShortRun:
                IsValid = false;
                return;
            // No intercept and no trend.
            case IntegrationOrder.None when trend is IntegrationOrder.None:
                m_likelihoodRatioTestTable = new Matrix(new[]
                {
                    new[] { 0.6, 1.56, 1.89, 2.32, 2.98, 4.14, 5.30, 7.02 },
                    new[] { 5.47, 7.77, 8.41, 9.22, 10.35, 12.21, 13.94, 16.16 },
                    new[] { 14.31, 17.85, 18.83, 20.00, 21.58, 24.08, 26.42, 29.19 },
                    new[] { 27.14, 31.86, 33.10, 34.62, 36.58, 39.71, 42.59, 46.00 },
                    new[] { 43.75, 49.71, 51.25, 53.11, 55.54, 59.24, 62.68, 66.71 },
                    new[] { 64.37, 71.44, 73.27, 75.48, 78.30, 82.61, 86.36, 91.12 },
                    new[] { 88.73, 97.02, 99.12, 101.67, 104.93, 109.93, 114.24, 119.58 },
                    new[] { 116.81, 126.2, 128.61, 131.49, 135.16, 140.74, 145.80, 151.70 },
                    new[] { 148.76, 159.27, 161.98, 165.22, 169.30, 175.47, 181.20, 187.82 },
                    new[] { 184.44, 196.13, 199.11, 202.65, 207.21, 214.07, 220.00, 226.95 },
                    new[] { 223.98, 236.82, 240.09, 243.88, 248.77, 256.23, 262.69, 270.47 },
                    new[] { 266.92, 280.71, 284.36, 288.47, 293.83, 301.95, 309.08, 318.14 }
                });
                IsValid = true;
                return;
            // Short-run intercept with no trend.
            case IntegrationOrder.ShortRun when trend is IntegrationOrder.None:
                m_likelihoodRatioTestTable = new Matrix(new[]
                {
                    new[] { 0.46, 1.32, 1.64, 2.07, 2.71, 3.84, 5.02, 6.64 },
                    new[] { 7.59, 10.29, 11.06, 12.03, 13.31, 15.34, 17.24, 19.69 },
                    new[] { 18.65, 22.63, 23.72, 25.03, 26.70, 29.38, 31.76, 34.87 },
                    new[] { 33.52, 38.68, 40.08, 41.73, 43.84, 47.21, 50.19, 53.91 },
                    new[] { 52.21, 58.55, 60.23, 62.25, 64.74, 68.68, 72.21, 76.37 },
                    new[] { 74.62, 82.14, 84.10, 86.41, 89.37, 93.92, 97.97, 102.95 },
                    new[] { 100.93, 109.61, 111.79, 114.40, 117.73, 123.04, 127.59, 133.04 },
                    new[] { 130.89, 140.66, 143.19, 146.17, 149.99, 155.75, 160.87, 166.95 },
                    new[] { 164.61, 175.58, 178.33, 181.66, 185.83, 192.30, 198.19, 204.64 },
                    new[] { 214.07, 217.18, 220.86, 225.49, 228.55, 232.60, 238.69, 246.17 },
                    new[] { 256.44, 259.80, 263.79, 268.72, 272.03, 276.37, 283.24, 291.58 },
                    new[] { 302.23, 305.85, 310.17, 315.53, 319.21, 323.93, 331.22, 339.64 }
                });
                IsValid = true;
                return;
            // Long-run intercept with no trend.
            case IntegrationOrder.LongRun when trend is IntegrationOrder.None:
                m_likelihoodRatioTestTable = new Matrix(new[]
                {
                    new[] { 3.43, 5.28, 5.85, 6.54, 7.50, 9.13, 10.73, 12.73 },
                    new[] { 11.34, 14.45, 15.31, 16.39, 17.79, 19.99, 22.07, 24.74 },
                    new[] { 23.15, 27.50, 28.65, 30.05, 31.88, 34.80, 37.56, 40.84 },
                    new[] { 38.90, 44.39, 45.86, 47.60, 49.92, 53.42, 56.57, 60.42 },
                    new[] { 58.47, 65.19, 66.92, 69.01, 71.66, 75.74, 79.60, 83.93 },
                    new[] { 81.85, 89.71, 91.75, 94.13, 97.17, 101.84, 106.07, 111.38 },
                    new[] { 109.11, 118.12, 120.52, 123.26, 126.71, 132.00, 136.69, 142.34 },
                    new[] { 140.01, 150.10, 152.75, 155.86, 159.74, 165.73, 171.18, 177.42 },
                    new[] { 174.65, 185.99, 188.92, 192.27, 196.66, 203.34, 209.28, 216.08 },
                    new[] { 213.14, 225.67, 228.81, 232.63, 237.35, 244.56, 250.86, 258.31 },
                    new[] { 255.33, 269.01, 272.44, 276.46, 281.63, 289.71, 296.70, 304.89 },
                    new[] { 315.69, 319.50, 323.90, 329.51, 333.26, 338.10, 345.77, 354.32 }
                });
                IsValid = true;
                return;
            // Long-run intercept with short-run trend.
            case IntegrationOrder.LongRun when trend is IntegrationOrder.ShortRun:
                m_likelihoodRatioTestTable = new Matrix(new[]
                {
                    new[] { 0.46, 1.32, 1.64, 2.07, 2.71, 3.84, 5.02, 6.64 },
                    new[] { 9.65, 12.69, 13.53, 14.56, 15.94, 18.15, 20.26, 22.78 },
                    new[] { 22.75, 27.10, 28.28, 29.69, 31.57, 34.56, 37.21, 40.61 },
                    new[] { 39.57, 45.14, 46.61, 48.36, 50.67, 54.11, 57.41, 61.28 },
                    new[] { 60.19, 66.96, 68.76, 70.90, 73.62, 77.79, 81.57, 86.11 },
                    new[] { 84.56, 92.41, 94.43, 96.83, 99.97, 104.76, 109.04, 114.23 },
                    new[] { 112.66, 121.65, 123.95, 126.81, 130.39, 135.66, 140.49, 146.05 },
                    new[] { 144.47, 154.66, 157.25, 160.32, 164.24, 170.15, 175.38, 181.62 },
                    new[] { 179.93, 191.21, 194.07, 197.53, 201.83, 208.53, 214.51, 221.47 },
                    new[] { 219.25, 231.72, 234.82, 238.55, 243.29, 250.53, 256.96, 264.52 },
                    new[] { 275.58, 279.01, 282.96, 288.17, 291.51, 296.02, 302.86, 311.41 },
                    new[] { 323.14, 326.82, 331.22, 336.81, 340.54, 345.27, 352.98, 361.69 }
                });
                IsValid = true;
                return;
            // Long-run intercept and trend; ends with break rather than return, with the same
            // effect since nothing follows the switch.
            case IntegrationOrder.LongRun when trend is IntegrationOrder.LongRun:
                m_likelihoodRatioTestTable = new Matrix(new[]
                {
                    new[] { 5.62, 7.92, 8.59, 9.43, 10.56, 12.39, 14.13, 16.39 },
                    new[] { 15.68, 19.24, 20.22, 21.40, 22.95, 25.47, 27.87, 30.65 },
                    new[] { 29.56, 34.30, 35.58, 37.11, 39.08, 42.20, 45.04, 48.59 },
                    new[] { 47.19, 53.16, 54.73, 56.56, 58.96, 62.61, 66.04, 70.22 },
                    new[] { 68.70, 75.87, 77.65, 79.85, 82.68, 86.96, 90.87, 95.38 },
                    new[] { 93.88, 102.16, 104.29, 106.79, 110.00, 114.96, 119.43, 124.61 },
                    new[] { 122.99, 132.35, 134.77, 137.55, 141.31, 146.75, 151.70, 157.53 },
                    new[] { 155.60, 166.08, 168.85, 172.10, 176.13, 182.45, 187.80, 194.12 },
                    new[] { 192.11, 203.70, 206.64, 210.21, 214.72, 221.56, 227.61, 234.65 },
                    new[] { 232.31, 245.06, 248.24, 252.18, 257.08, 264.23, 270.90, 278.80 },
                    new[] { 290.06, 293.60, 297.73, 302.88, 306.47, 311.13, 318.03, 326.73 },
                    new[] { 338.46, 342.33, 346.88, 352.61, 356.39, 361.07, 368.75, 377.54 }
                });
                IsValid = true;
                break;
        }
    }

    /// <summary>
    /// False for any intercept/trend pair the constructor has no table for.
    /// </summary>
    public bool IsValid { get; }

    /// <summary>
    /// Returns a tail probability as a fraction between 0 and 1, not a percentage.
    /// </summary>
    public double GetProbability(int variablesMinusRank, double criticalValue)
    {
        int columnIndex = m_variablesMinusRank.IndexOf(variablesMinusRank);
        Vector likelihoodRatio = m_likelihoodRatioTestTable.GetColumn(columnIndex);
        // Position of the last tabulated value not above criticalValue; with ascending entries
        // this is the lower bracket for interpolation, or -1 when criticalValue is below every
        // entry.
        int criticalLow = likelihoodRatio.LastIndexOf(x => x <= criticalValue);
        if (criticalLow == -1)
        {
            throw new ArgumentException($"Critical value must be equal to or greater than {likelihoodRatio[0]}", nameof(criticalValue));
        }

        double probability;
        // At or beyond the last tabulated value there is nothing to interpolate toward, so the top
        // percentage, 99, is used and the result is about 0.01.
        if (criticalLow == m_probabilities.Count - 1)
        {
            probability = m_probabilities.Last();
        }
        else
        {
            // Linear interpolation. For example, if neighbouring entries are 2.98 and 4.14 at 90
            // and 95 percent, criticalValue 3.56 gives lrDiff 1.16, pDiff 5 / 1.16 ≈ 4.31 and
            // probability 90 + 0.58 × 4.31 ≈ 92.5, so the method returns 0.075.
            double lrDiff = likelihoodRatio[criticalLow + 1] - likelihoodRatio[criticalLow];
            double pDiff = (m_probabilities[criticalLow + 1] - m_probabilities[criticalLow]) / lrDiff;
            probability = m_probabilities[criticalLow] + (criticalValue - likelihoodRatio[criticalLow]) * pDiff;
        }
        // Turns the percentage into its complement as a fraction, e.g. 95 becomes 0.05.
        return 1 - probability / 100;
    }
}
