using System.Windows.Controls;

namespace ZallaRen.WpfClient.Controls;

/// <summary>
/// A combo box whose items are shown in groups (the in-house dialog's currencies).
/// </summary>
public class GroupedComboBox : ComboBox
{
}
