using System.Windows.Controls;

namespace ZallaRen.WpfClient.Controls;

/// <summary>
/// A combo box whose drop-down shows a tree or list in its popup (the document's analysis tree in
/// the Excel add-in's channel dialog).
/// </summary>
public class PopupComboBox : ComboBox
{
}
