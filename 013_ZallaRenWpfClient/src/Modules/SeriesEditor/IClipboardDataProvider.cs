using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.SeriesEditor
{
	/// <summary>
	/// A type that can read data from the clipboard in a pristine format, i.e. significant spaces are kept and no column merging is done, etc.
	/// </summary>
	public interface IClipboardDataProvider
	{
		/// <summary>
		/// Returns the clipboard data in a pristine format, i.e. significant spaces are kept and no column merging is done.
		/// </summary>
		/// <returns>The clipboard data.</returns>
		/// <remarks>Rather than working with chars or something a bit more efficient, we utilize the IList API because it is more familiar and thereafter easier to debug.</remarks>
		IList<IList<string>> GetClipboardData();
	}
}
