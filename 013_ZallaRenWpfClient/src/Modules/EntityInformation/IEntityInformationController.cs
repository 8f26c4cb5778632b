/*
 * Shows entity information built from metadata and lets the caller set view model properties
 * through a callback; Close ends the display.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.Modules.EntityInformation.ViewModel;
using System;

namespace ZallaRen.WpfClient.Modules.EntityInformation {
	public interface IEntityInformationController {
		void ShowInformation(MetaAttributeCollection meta, Action<EntityInformationViewModel> propertyAssigner);

		void Close();
	}
}
