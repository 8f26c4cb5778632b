using System.Collections.Generic;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Modules.FileStore
{
	/// <summary>
	/// Files of the file store to copy, or to move when cut, as the clipboard carries them
	/// (<see cref="FileStoreClipboardManager"/>).
	/// </summary>
	public sealed class MoveOperation
	{
		public List<Mri> SourceUriList { get; } = new();

		public bool IsCut { get; set; }
	}
}
