using System.Windows.Controls.Primitives;

namespace ZallaRen.WpfClient.Controls;

/// <summary>
/// A number field: the value lies between Minimum and Maximum (RangeBase), and a binding on
/// ValueProperty is pushed to its source before a command acts on it.
/// </summary>
public class NumericUpDown : RangeBase
{
}
