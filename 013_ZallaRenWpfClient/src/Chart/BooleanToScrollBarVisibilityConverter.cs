/*
 * Maps a bool binding value to a scroll bar setting. True gives Visible, while false, null or any
 * non-bool gives Disabled. The reverse direction treats every setting except Disabled as true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Chart {
  [ValueConversion(
    sourceType: typeof(bool),
    targetType: typeof(ScrollBarVisibility))]
  public class BooleanToScrollBarVisibilityConverter
    : IValueConverter
  {
    public object Convert(
      object value,
      Type targetType,
      object parameter,
      CultureInfo culture
    ) {
      bool isScrollbarNeeded = false;
      if (value is bool isScrollbarNeededIn) {
        isScrollbarNeeded = isScrollbarNeededIn;
      }
      return isScrollbarNeeded
               ? ScrollBarVisibility.Visible
               : ScrollBarVisibility.Disabled;
    }
    public object ConvertBack(
      object value,
      Type targetType,
      object parameter,
      CultureInfo culture
    ) {
      if (value is ScrollBarVisibility scrollBarVisibility) {
        // Auto and Hidden also count as true here, so converting Auto back and then forward again
        // yields Visible.
        return scrollBarVisibility != ScrollBarVisibility.Disabled;
      }
      return false ;
    }
  }
}
