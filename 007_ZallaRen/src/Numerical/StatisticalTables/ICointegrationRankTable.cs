namespace ZallaRen.Numerical.StatisticalTables;

using ZallaRen.Common.Enums;

/// <summary>
/// This is an interface to fill our cointegration tables, which we do have to 
/// have since the critical values are not of simple characteristics
/// </summary>
public interface ICointegrationRankTable
{
    /// <summary>
    /// Gets the expected rank of an eigenvalue given the test type
    /// </summary>
    /// <param name="testRankPerspectiveType">Given test statistic rank perspective</param>
    /// <param name="testStatistic">Tested trace or maximal statistic</param>
    /// <param name="index">Test statistic rank</param>
    int GetRank(CointegrationRankPerspective testRankPerspectiveType, double testStatistic, int index);
}
