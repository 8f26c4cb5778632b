/*
 * Receives one entity relation, along with its metadata, a parent-relation flag and the relation
 * type name.
 */
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.ViewModels;
using System;

namespace ZallaRen.WpfClient.Modules.EntityRelations {
	public interface IEntityRelationUser {
		void Initialize(EntityRelationDefinition relation, MetaAttributeCollection meta, Boolean isParentRelation, String relationTypeName);
	}
}
