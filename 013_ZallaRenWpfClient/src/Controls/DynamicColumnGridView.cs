using System.Windows;

namespace ZallaRen.WpfClient.Controls
{
	/// <summary>
	/// A grid whose columns are built in code (an <see cref="IColumnFactory"/> per item). Each such
	/// column carries a description, the key under which its saved width is found.
	/// </summary>
	public class DynamicColumnGridView : BelnetorRadGridView
	{
		public static readonly DependencyProperty ColumnDescriptionProperty = DependencyProperty.RegisterAttached(
			"ColumnDescription", typeof(string), typeof(DynamicColumnGridView), new PropertyMetadata(null));

		public static string GetColumnDescription(DependencyObject element) => (string)element.GetValue(ColumnDescriptionProperty);

		public static void SetColumnDescription(DependencyObject element, string value) => element.SetValue(ColumnDescriptionProperty, value);
	}
}
