using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// Base of the view models that hold no view: property change notification through
	/// <see cref="PropertyChangedBase"/>.
	/// </summary>
	public abstract class ViewModelBase : PropertyChangedBase
	{
	}
}
