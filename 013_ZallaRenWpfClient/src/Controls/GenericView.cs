using System.Windows.Controls;

namespace ZallaRen.WpfClient.Controls
{
	/// <summary>
	/// A view with no layout of its own: it shows its model as content, which the data template
	/// registered for the model's type lays out, and makes it the data context of that content.
	/// </summary>
	public class GenericView<TModel> : ContentControl, IView<TModel>
	{
		public TModel Model
		{
			get => (TModel)Content;
			set
			{
				DataContext = value;
				Content = value;
			}
		}
	}
}
