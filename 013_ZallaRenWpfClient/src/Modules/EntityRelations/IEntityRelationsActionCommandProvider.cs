/*
 * Builds commands for entity relations asynchronously; each command type must be both an action
 * command and a relation user, so every result exposes Initialize.
 */
using System.Collections.Generic;
using ZallaRen.Browse.Actions;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.EntityRelations {
	public interface IEntityRelationsActionCommandProvider {
		Task<IReadOnlyCollection<TCommand>> GetCommands<TCommand>(IResolver resolver, MetaAttributeCollection meta) where TCommand : IActionCommand, IEntityRelationUser;
	}
}
