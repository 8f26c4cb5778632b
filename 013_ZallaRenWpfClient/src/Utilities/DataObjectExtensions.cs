using System.Windows;

namespace ZallaRen.WpfClient.Utilities
{
	/// <summary>
	/// The data of a drag or the clipboard stored under its type (as <c>new DataObject(typeof(T), value)</c> stores it).
	/// </summary>
	public static class DataObjectExtensions
	{
		public static T? GetData<T>(this IDataObject data) where T : class
			=> data.GetDataPresent(typeof(T)) ? data.GetData(typeof(T)) as T : null;
	}
}
