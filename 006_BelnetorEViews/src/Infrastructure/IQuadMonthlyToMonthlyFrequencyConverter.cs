/*
 * Converts a Series from quad-monthly to monthly frequency.
 */
using ZallaRen.Common.Entities;

namespace Belnetor.EViews.Infrastructure
{
    public interface IQuadMonthlyToMonthlyFrequencyConverter
    {
        Series Convert(Series series);
    }
}
