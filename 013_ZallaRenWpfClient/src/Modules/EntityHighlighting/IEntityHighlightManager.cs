/*
 * Assigns highlights to a batch of entity view models asynchronously; the cancellation token lets
 * the caller abandon the work.
 */
using ZallaRen.WpfClient.ViewModels;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.EntityHighlighting {
	public interface IEntityHighlightManager {
		Task AssignHighlights(IReadOnlyCollection<EntityInstanceThatHasAnInstanceViewModel> entities, CancellationToken cancellationToken);
	}
}
