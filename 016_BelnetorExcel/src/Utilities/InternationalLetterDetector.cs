using System;
using Belnetor.Excel.Core.Utilities;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using Microsoft.Office.Interop.Excel;

namespace Belnetor.Excel.Utilities
{
  /// <summary>
  /// Reads the host's localised row and column letters and saves them to settings.
  /// </summary>
  public sealed class InternationalLetterDetector
  {
    private readonly ILogger m_logger;
    private readonly ICultureChanger m_cultureChanger;
    private readonly ISettingsRepository m_settingsRepository;

    /// <summary>
    /// Item numbers passed to the application to ask for the uppercase row and column letters.
    /// </summary>
    private const int ExcelUpperCaseRowLetter = 6;
    private const int ExcelUpperCaseColumnLetter = 7;

    public InternationalLetterDetector(ILogger logger, ICultureChanger cultureChanger, ISettingsRepository settingsRepository)
    {
      m_logger = logger;
      m_cultureChanger = cultureChanger;
      m_settingsRepository = settingsRepository;
    }

    public void StoreLettersIfPossible(_Application application)
    {
      try
      {
        string rowLetter;
        string columnLetter;
        using (m_cultureChanger.ChangeCulture())
        {
          // Have to temporarily change the culture so that the Formula string is in English.
          rowLetter = application[ExcelUpperCaseRowLetter] as string;
          columnLetter = application[ExcelUpperCaseColumnLetter] as string;
        }

        // Nothing is saved unless both letters were read.
        if (string.IsNullOrEmpty(rowLetter) || string.IsNullOrEmpty(columnLetter))
        {
          // Cannot determine the letter right now, perhaps we will succeed later.
          m_logger.LogWarning($"Unable to detect international row/column letters Row='{rowLetter}', Column='{columnLetter}'");
          return;
        }

        // The guard avoids building the message when debug logging is off.
        if (m_logger.IsDebugEnabled)
          m_logger.LogDebug($"International row letter='{rowLetter}'");

        if (m_logger.IsDebugEnabled)
          m_logger.LogDebug($"International column letter='{columnLetter}'");

        // Blocks on the async load and save. Both letters are written together in one save.
        var excelSettings = m_settingsRepository.Load<IInternationalExcelLetterSettings>().Result;
        excelSettings.InternationalRowLetter = rowLetter;
        excelSettings.InternationalColumnLetter = columnLetter;
        m_settingsRepository.Save(excelSettings).Wait();
      }
      catch (Exception e)
      {
        // We do not expect this, but we cannot recover from this, so log it and continue as usual.
        m_logger.LogError(e, "Failed to store letters.");
      }
    }
  }
}
