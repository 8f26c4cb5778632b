using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// A view model on CommunityToolkit.Mvvm's <see cref="ObservableObject"/> (for the generated
	/// observable properties and commands) that shows itself in its view: the view's model is this
	/// view model once the constructor has run.
	/// </summary>
	public abstract class ViewModel2<TModel> : ObservableObject
		where TModel : ViewModel2<TModel>
	{
		protected ViewModel2(IView<TModel> view)
		{
			View = view;
			view.Model = (TModel)this;
		}

		public IView<TModel> View { get; }
	}
}
