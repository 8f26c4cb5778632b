/*
 * Shows a text input dialog; the optional validator takes the entered text and returns a string.
 */
using System;

namespace ZallaRen.WpfClient.Modules.CommonDialogs {
	public interface ICommonDialogController {
		string ShowTextDialog(string title, string description, string helpTopic, string value, Func<string, string> validator = null);
	}
}
