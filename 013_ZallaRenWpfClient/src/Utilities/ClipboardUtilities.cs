using System;
using System.Runtime.InteropServices;
using System.Windows;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Utilities
{
	/// <summary>
	/// Clipboard access for commands: a clipboard that stays locked by another program is
	/// reported to the error sink instead of being thrown.
	/// </summary>
	public static class ClipboardUtilities
	{
		private static readonly IClipboardAccessor s_clipboard = new ClipboardAccessor();

		/// <summary>
		/// Returns null when the clipboard could not be read.
		/// </summary>
		public static IDataObject? GetClipboardDataObject(IErrorSink errorSink)
		{
			try
			{
				return s_clipboard.GetClipboardDataObject();
			}
			catch (COMException ex)
			{
				errorSink.ReportUserError(ex, "The clipboard could not be read.");
				return null;
			}
		}

		public static void SetClipboardDataObject(this object data, IErrorSink errorSink)
		{
			try
			{
				s_clipboard.SetClipboardDataObject(data);
			}
			catch (COMException ex)
			{
				errorSink.ReportUserError(ex, "The clipboard could not be written.");
			}
		}

		public static void SetClipboardText(string text, IErrorSink errorSink)
		{
			SetClipboardDataObject(new DataObject(DataFormats.UnicodeText, text), errorSink);
		}
	}
}
