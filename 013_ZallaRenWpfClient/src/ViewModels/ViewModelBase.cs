using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// Base of the view models that hold no view: property change notification through part 003's
	/// PropertyChangedBase, an ObservableObject, as the view models' [ObservableProperty] members need.
	/// </summary>
	public abstract class ViewModelBase : ZallaRen.AnalyticsProperties.PropertyChangedBase
	{
	}
}
