using ZallaRen.WpfClient.ViewModels;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.EntityHighlighting
{
	/// <summary>
	/// Provides highlighting information for entities.
	/// </summary>
	public interface IEntityHighlightProvider
	{
		/// <summary>
		/// Provides highlighting information for the provided entities.
		/// </summary>
		/// <param name="entities">Entities we want highlighting info about.</param>
		/// <param name="cancellationToken">Token for cancelling the operation.</param>
		/// <returns>Highlighting info.</returns>
		Task<IDictionary<string, EntityHighlightResult>> GetHighlightsForEntities(
			IReadOnlyCollection<EntityInstanceThatHasAnInstanceViewModel> entities, 
			CancellationToken cancellationToken);
	}
}
