using System;
using System.Threading.Tasks;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Utilities
{
	/// <summary>
	/// Helpers for view model properties.
	/// </summary>
	public static class PropertiesBaseUtilities
	{
		/// <summary>
		/// Loads a property's value in the background and hands it to setStorage on the caller's
		/// context (the setter raises the change); a failed load is reported to errorSink, or
		/// dropped when it is null.
		/// </summary>
		public static async Task LoadPropertyAsync<T>(Action<T> setStorage, Func<Task<T>> loadValue, IErrorSink? errorSink)
		{
			try
			{
				setStorage(await loadValue().ConfigureAwait(true));
			}
			catch (Exception error)
			{
				errorSink?.ReportError(error, "Error loading property");
			}
		}
	}
}
