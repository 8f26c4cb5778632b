/*
 * Loads the available macros for a batch of entity view models that have an instance.
 */
using ZallaRen.WpfClient.ViewModels;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.EntityBrowser {
	public interface IAvailableMacrosProvider {
		void LoadAvailableMacros(IEnumerable<EntityInstanceThatHasAnInstanceViewModel> entities);
	}
}
