/*
 * Extension that pastes a copied Excel range into a point-in-time picker. It loads the
 * international row and column letters into the handler and reads the copy ranges. If the paste
 * came from a PointInTimePicker, it writes the first range's query text and marks the event
 * handled.
 */
using System.Linq;
using System.Windows;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.ExcelProvider;

namespace Belnetor.Excel.Modules.Common
{
    public static class PasteCellReferenceHelper
    {
        public static void HandlePaste(this IClipboardConfigurationHandler instance, ISettingsRepository settingsRepository, RoutedEventArgs args)
        {
            // Blocks until the settings are loaded.
            var bundle = settingsRepository.Load<IInternationalExcelLetterSettings>().Result;
            instance.RowLetter = bundle.InternationalRowLetter;
            instance.ColumnLetter = bundle.InternationalColumnLetter;
            var ranges = instance.GetExcelCopyRanges(false);
            if (ranges != null && ranges.Any())
            {
                var range = ranges.First();
                if (args.OriginalSource is PointInTimePicker pointInTimePicker)
                {
                    // Resetting to empty first makes the final assignment a real change even when
                    // the picker already holds the same text.
                    if (pointInTimePicker.PointInTime == range.Query)
                    {
                        pointInTimePicker.PointInTime = string.Empty;
                    }

                    pointInTimePicker.PointInTime = range.Query;
                    // The event is marked handled only when a picker took the value; otherwise
                    // normal paste handling continues.
                    args.Handled = true;
                }
            }
        }
    }
}
