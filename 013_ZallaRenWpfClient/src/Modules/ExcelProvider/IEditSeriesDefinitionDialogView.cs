/*
 * View for editing a series definition, which is closed with a nullable result.
 */
using System;

namespace ZallaRen.WpfClient.Modules.ExcelProvider {
	public interface IEditSeriesDefinitionDialogView : IView<EditSeriesDefinitionDialogViewModel> {
		void CloseDialog(Boolean? returnValue);
	}
}
