using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

namespace ZallaRen.WpfClient.Utilities
{
	/// <summary>
	/// The system clipboard. Another program may hold it open for a moment, so each access is
	/// tried a few times before it fails.
	/// </summary>
	public sealed class ClipboardAccessor : IClipboardAccessor
	{
		private const int Attempts = 5;
		private const int RetryDelayMilliseconds = 50;

		/// <summary>
		/// With ignoreErrors, an unreadable clipboard gives null instead of the exception.
		/// </summary>
		public IDataObject GetClipboardDataObject(bool ignoreErrors = false)
		{
			for (int attempt = 1; ; attempt++)
			{
				try
				{
					return Clipboard.GetDataObject();
				}
				catch (COMException) when (attempt < Attempts)
				{
					Thread.Sleep(RetryDelayMilliseconds);
				}
				catch (COMException) when (ignoreErrors)
				{
					return null;
				}
			}
		}

		/// <summary>
		/// The data stays on the clipboard after the program ends.
		/// </summary>
		public void SetClipboardDataObject(object data)
		{
			for (int attempt = 1; ; attempt++)
			{
				try
				{
					Clipboard.SetDataObject(data, true);
					return;
				}
				catch (COMException) when (attempt < Attempts)
				{
					Thread.Sleep(RetryDelayMilliseconds);
				}
			}
		}
	}
}
