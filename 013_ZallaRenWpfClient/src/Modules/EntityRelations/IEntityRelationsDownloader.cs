/*
 * Fetches the entity relation definitions asynchronously and takes no arguments.
 */
using ZallaRen.Common;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.EntityRelations {
	public interface IEntityRelationsDownloader {
		Task<IEnumerable<EntityRelationDefinition>> DownloadEntityRelations();
	}
}
