/*
 * Works out a single share level for a whole set of entities, given by primary name,
 * asynchronously.
 */
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient.Modules.EntityFavorites;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.EntityFavorites {
	public interface IEntityShareLevelEvaluator {
		Task<ShareLevel> EvaluateShareLevel(IEnumerable<string> primaryNames);
	}
}
