/*
 * Forces Excel to recompute the Garderen formulas in a whole workbook or in one range.
 * RefreshRange finds the matching cells and marks each one dirty with calculation switched to
 * manual and screen updating off, then returns the calculation mode it found. The RefreshExplicit
 * methods restore that mode and screen updating in their finally blocks. Errors are logged, not
 * rethrown.
 */
using System;
using ZallaRen;
using ZallaRen.Common.Logging;
using Microsoft.Office.Interop.Excel;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace Belnetor.Excel.Udf
{
  public interface IUdfRefresher
  {
    void RefreshExplicit(_Workbook workbook);
    void RefreshExplicit(_Workbook workbook, Range range);
  }

  public sealed class UdfRefresher : IUdfRefresher
  {
    private readonly ILogger m_logger;
    /// <summary>
    /// Cells are picked by formula text containing this prefix, so only Garderen formulas are
    /// refreshed and QuanoVelContribute is never re-sent.
    /// </summary>
    private const string QuanovelUdfPrefix = "Garderen";
    private static readonly object Missing = System.Type.Missing;

    public UdfRefresher(ILogger logger)
    {
      m_logger = logger;
    }

    void IUdfRefresher.RefreshExplicit(_Workbook workbook)
    {
      ArgumentNullExceptionEx.ThrowIfNull(workbook, nameof(workbook));

      XlCalculation? originalCalculation = null;
      try
      {
        // Chart sheets fail the _Worksheet test and are skipped. Only the first captured mode is
        // kept because later sheets see manual already set: with automatic at the start, the first
        // sheet returns automatic, the next returns manual, and the finally restores automatic.
        foreach (var item in workbook.Sheets)
        {
          if (item is _Worksheet mySheet)
          {
            var range = mySheet.UsedRange;

            if (range != null)
            {
              var calcMode = RefreshRange(workbook, range);
              if (!originalCalculation.HasValue && calcMode.HasValue)
              {
                originalCalculation = calcMode;
              }
            }
          }
        }
      }
      catch (Exception e)
      {
        m_logger.LogError(e, "Unable to refresh UDF functions.");
      }
      finally
      {
        var application = workbook.Application;
        if (application != null)
        {
          // Nothing is restored when no cell matched, because RefreshRange then left the settings
          // untouched.
          if (originalCalculation.HasValue)
          {
            application.Calculation = originalCalculation.Value;
            application.ScreenUpdating = true;
          }
        }
      }
    }

    void IUdfRefresher.RefreshExplicit(_Workbook workbook, Range range)
    {
      XlCalculation? originalCalculation = null;
      try
      {
        originalCalculation = RefreshRange(workbook, range);
      }
      catch (Exception e)
      {
        m_logger.LogError(e, "Unable to refresh UDF functions.");
      }
      finally
      {
        var application = workbook.Application;
        if (application != null)
        {
          if (originalCalculation.HasValue)
          {
            application.Calculation = originalCalculation.Value;
            application.ScreenUpdating = true;
          }
        }
      }
    }

    private static XlCalculation? RefreshRange(_Workbook workbook, Range range)
    {
      XlCalculation? originalCalculation = null;
      // The arguments search formula text for a case-sensitive partial match, row by row.
      var foundRange = range.Find(QuanovelUdfPrefix, Missing, XlFindLookIn.xlFormulas, XlLookAt.xlPart, XlSearchOrder.xlByRows, XlSearchDirection.xlNext, true, true);
      if (foundRange == null || foundRange.Count == 0)
      {
        return null;
      }

      var firstColumn = foundRange.Column;
      var firstRow = foundRange.Row;

      var application = workbook.Application;
      if (application != null && !originalCalculation.HasValue)
      {
        // With manual calculation the loop only marks cells, and the recalculation happens once
        // afterwards.
        originalCalculation = application.Calculation;
        application.Calculation = XlCalculation.xlCalculationManual;
        application.ScreenUpdating = false;
      }

      try
      {
        while (foundRange != null)
        {
          foundRange.Dirty();

          // FindNext wraps around to the start of the range, so the loop ends when it comes back
          // to the first cell's row and column.
          foundRange = range.FindNext(foundRange);
          if (foundRange != null)
          {
            if (foundRange.Column == firstColumn && foundRange.Row == firstRow)
            {
              break;
            }
          }
        }
      }
      catch
      {
        // The settings are restored before rethrowing, because the caller never receives the
        // captured mode in this case.
        if (originalCalculation.HasValue)
        {
          application.Calculation = originalCalculation.Value;
          application.ScreenUpdating = true;
        }
        throw;
      }

      Worksheet sheet = range.Worksheet;
      // If calculation was already manual, restoring it would not recalculate the dirty cells, so
      // the sheet is calculated here; otherwise the caller's return to automatic does it.
      if (originalCalculation.HasValue && originalCalculation.Value == XlCalculation.xlCalculationManual)
      {
        sheet.Calculate();
      }

      return originalCalculation;
    }

  }
}
