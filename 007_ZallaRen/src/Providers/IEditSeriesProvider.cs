/*
 * Declares saving and removing series and an edit-capability check; SaveSeries takes an optional
 * last-modified time and returns a DateTime.
 */
using System;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;

namespace ZallaRen.Providers
{
  public interface IEditSeriesProvider
  {
    Task<DateTime> SaveSeries(Common.Entities.Series series, DateTime? lastModified, bool forceReplace = false);

    Task RemoveSeries(string name);

    Task<bool> SupportsEditing();
  }
}
