/*
 * Window position, plus the bookmark dialog's tree width and its selected folder, which is kept as
 * a settings id and a Guid.
 */
using ZallaRen.Common;
using System;

namespace ZallaRen.WpfClient.Modules.EntityBookmarks {
	public interface IBookmarkDialogState : IWindowPositionConfiguration {
		String TreeWidth { get; set; }

		Guid SelectedFolder { get; set; }

		String SelectedSettingsId { get; set; }
	}
}
