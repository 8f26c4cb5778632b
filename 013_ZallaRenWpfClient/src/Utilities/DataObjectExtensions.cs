using System.Windows;

namespace ZallaRen.WpfClient.Utilities
{
	/// <summary>
	/// Typed access to dragged or copied data stored under its type's name.
	/// </summary>
	public static class DataObjectExtensions
	{
		/// <summary>
		/// The data stored in the format of type T; default when there is none of that type.
		/// </summary>
		public static T GetData<T>(this IDataObject data)
		{
			return data.GetDataPresent(typeof(T)) && data.GetData(typeof(T)) is T value ? value : default!;
		}
	}
}
