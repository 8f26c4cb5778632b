/*
 * Builds a tree of dictionary attribute definitions, where a node's children come from the child
 * values of that definition's values. Each node makes its children only when Children is first
 * read, querying the attribute database through the shared source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Communication.Entity;

namespace Belnetor.MainApp.DebugToys
{
    /// <summary>
    /// An attribute of the dictionary in the hierarchy of the attribute debug dialog: its children
    /// are the attributes that the child values of its values belong to.
    /// </summary>
    public sealed class AttributeDefinitionRelationshipViewModel
    {
        private readonly IDictionaryAttributeCollectionSource m_source;
        /// <summary>
        /// Lazy, so the children are computed once and only on demand. Building the tree eagerly
        /// would recurse without end if two definitions were each other's children.
        /// </summary>
        private readonly Lazy<IReadOnlyList<AttributeDefinitionRelationshipViewModel>> m_children;

        public AttributeDefinitionRelationshipViewModel(IDictionaryAttributeCollectionSource source, DictionaryAttributeDefinition definition)
        {
            m_source = source;
            Definition = definition;
            m_children = new Lazy<IReadOnlyList<AttributeDefinitionRelationshipViewModel>>(LoadChildren);
        }

        public DictionaryAttributeDefinition Definition { get; }

        public IReadOnlyList<AttributeDefinitionRelationshipViewModel> Children => m_children.Value;

        private IReadOnlyList<AttributeDefinitionRelationshipViewModel> LoadChildren()
        {
            // The source's attribute collection must be an IDictionaryAttributeDatabase, or the
            // cast throws.
            var database = (IDictionaryAttributeDatabase)m_source.AttributeCollection;
            // Child values without a definition, or with this node's own definition, are dropped.
            // Distinct keeps one node per definition when several values lead to it.
            return database.FindDictionaryAttributeValues(Definition)
                .SelectMany(value => database.FindDictionaryAttributeChildValues(value.ServerId).Values)
                .Select(child => child.AttributeDefinition)
                .Where(child => child != null && child != Definition)
                .Distinct()
                .Select(child => new AttributeDefinitionRelationshipViewModel(m_source, child))
                .ToList();
        }
    }
}
