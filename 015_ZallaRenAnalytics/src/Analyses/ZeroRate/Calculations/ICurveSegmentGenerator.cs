/*
 * Builds one curve segment at a time from an index, a series calendar and the previous segment.
 */
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.ZeroRate.Calculations
{
    public interface ICurveSegmentGenerator
    {
        CurveSegment CreateCurveSegment(int index, SeriesCalendar calendar, CurveSegment previousSegment);
    }
}
