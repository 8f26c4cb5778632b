/*
 * Series-provider editor contract that adds editing a series, given its provider and an entity.
 */
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;

namespace ZallaRen.WpfClient.Modules.CentralDatabaseProvider {
	public interface IEditCentralDatabaseSeriesController : ISeriesProviderEditorController {
		void EditSeries(ISeriesProvider provider, IEntity entity);
	}
}
