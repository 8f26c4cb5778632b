using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.FileStore
{
	/// <summary>
	/// Puts a copy or move of files on the clipboard: the files' addresses and whether they are cut,
	/// under <see cref="DataFormat"/> for a paste into the file store, and their paths as the user
	/// sees them ("My files/...") as text.
	/// </summary>
	public static class FileStoreClipboardManager
	{
		public const string DataFormat = "ZallaRen.FileStore.MoveOperation";

		public static void SetOperation(IClipboardAccessor clipboard, IStorageRepository storage, MoveOperation operation)
		{
			var data = new DataObject();
			data.SetData(DataFormat, (operation.IsCut ? "cut\n" : "copy\n") + string.Join("\n", operation.SourceUriList));
			// Formatted away from the UI thread, which the storage may come back to.
			var paths = Task.Run(() => storage.FormatPaths(operation.SourceUriList)).GetAwaiter().GetResult();
			data.SetText(string.Join("\r\n", paths));
			clipboard.SetClipboardDataObject(data);
		}
	}
}
