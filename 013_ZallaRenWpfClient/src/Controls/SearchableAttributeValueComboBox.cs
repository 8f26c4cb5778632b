using System.Windows.Controls;

namespace ZallaRen.WpfClient.Controls;

/// <summary>
/// An editable combo box in which the user types to find an attribute value (the in-house dialog's
/// region).
/// </summary>
public class SearchableAttributeValueComboBox : ComboBox
{
	public SearchableAttributeValueComboBox()
	{
		IsEditable = true;
	}
}
