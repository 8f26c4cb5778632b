using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Represents a tree of analysis properties.
    /// </summary>
    public sealed class AnalysisPropertiesTree : ICloneable
    {
        /// <summary>
        /// The XML namespace used when when serializing the analysis tree.
        /// </summary>
        public static readonly XNamespace DocumentXmlNamespace = "http://schemas.garderen.eu/2009/analysisproperties";

        /// <summary>
        /// A class that represent a snapshot of a analysis properties tree.
        /// </summary>
        public sealed class AnalysisPropertiesTreeSnapshot
        {
            /// <summary>
            /// Both fields reference immutable structures, so taking a snapshot copies nothing.
            /// Later edits to the live tree replace its own references and leave the snapshot
            /// unchanged.
            /// </summary>
            private readonly ImmutableSearchTree<Guid, ImmutableSearchTree<string, object>> m_analysisPropertyStore;
            private readonly IMultiTree<Guid> m_analysisTree;

            /// <summary>
            /// Initializes a new instance of the <see cref="AnalysisPropertiesTreeSnapshot"/> class.
            /// </summary>
            /// <param name="analysisPropertyStore">The analysis property store.</param>
            /// <param name="analysisTree">The tree of analyses.</param>
            public AnalysisPropertiesTreeSnapshot(
                ImmutableSearchTree<Guid, ImmutableSearchTree<string, object>> analysisPropertyStore,
                IMultiTree<Guid> analysisTree)
            {
                m_analysisPropertyStore = analysisPropertyStore;
                m_analysisTree = analysisTree;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="AnalysisPropertiesTreeSnapshot"/> class.
            /// </summary>
            /// <param name="document">The XML document from which the information will come from.</param>
            public AnalysisPropertiesTreeSnapshot(XContainer document)
            {
                // Loading requires an AnalysisSettings element and an AnalysisTree element;
                // ElementOrThrow and AttributeOrThrow throw when either, or any analysis Id, is
                // missing.
                m_analysisPropertyStore = ImmutableSearchTree<Guid, ImmutableSearchTree<string, object>>.Empty;
                foreach (var analysisSettingsElement in document.ElementOrThrow(DocumentXmlNamespace + "AnalysisSettings").Elements(DocumentXmlNamespace + "Analysis"))
                {
                    var analysisId = (Guid)analysisSettingsElement.AttributeOrThrow(DocumentXmlNamespace + "Id");
                    m_analysisPropertyStore = m_analysisPropertyStore.Add(analysisId, AnalysisProperties.DeserializeAnalysisProperties(analysisSettingsElement.ElementOrThrow(DocumentXmlNamespace + "Properties")));
                }
                var analysisTreeElement = document.ElementOrThrow(DocumentXmlNamespace + "AnalysisTree");
                // The tree has a single top Node element, which is the hidden root written by
                // SaveToXml.
                m_analysisTree = DeserializeAnalysisTree(analysisTreeElement.ElementOrThrow(DocumentXmlNamespace + "Node"));
            }
            
            /// <summary>
            /// Gets the analysis properties of an analysis of the tree.
            /// </summary>
            /// <param name="id">The id of the analysis.</param>
            /// <returns>The analysis properties.</returns>
            public AnalysisProperties GetAnalysisProperties(Guid id)
            {
                // Any id yields properties, even one not in the tree; use TryGetAnalysisProperties
                // to check membership.
                if (m_analysisPropertyStore.TryGetValue(id, out var properties))
                {
                    return new AnalysisProperties(id, properties);
                }
                return new AnalysisProperties(id, ImmutableSearchTree<string, object>.Empty);
            }

            /// <summary>
            /// Gets the analysis properties of an analysis of the tree.
            /// </summary>
            /// <param name="id">The id of the analysis.</param>
            /// <param name="analysisProperties">
            /// When the method returns, contains the analysis properties of the specified id, if 
            /// the id is found; otherwise, null. This parameter is passed uninitialized.
            /// </param>
            /// <returns>true if the id exists in the collection; otherwise, false.</returns>
            public bool TryGetAnalysisProperties(Guid id, [NotNullWhen(true)] out AnalysisProperties? analysisProperties)
            {
                // Membership is decided by the tree, not the store. An analysis in the tree
                // without stored settings returns true with an empty property set.
                if (!m_analysisTree.Contains(id))
                {
                    analysisProperties = null;
                    return false;
                }

                if (m_analysisPropertyStore.TryGetValue(id, out var properties))
                {
                    analysisProperties = new AnalysisProperties(id, properties);
                }
                else
                {
                    analysisProperties = new AnalysisProperties(id, ImmutableSearchTree<string, object>.Empty);
                }
                return true;
            }

            /// <summary>
            /// Gets the roots of the tree.
            /// </summary>
            public IReadOnlyCollection<IMultiTree<Guid>> Roots => m_analysisTree.Children;

            /// <summary>
            /// Finds the analysis branch at the target analysis.
            /// </summary>
            /// <param name="targetId">The id of the target analysis.</param>
            /// <returns>The analysis tree at the target analysis when the target analysis is found, otherwise null.</returns>
            public IMultiTree<Guid>? FindAnalysisBranch(Guid targetId)
            {
                return m_analysisTree.Find(targetId);
            }

            /// <summary>
            /// Finds the analysis branch at the parent analysis of the target analysis.
            /// </summary>
            /// <param name="targetId">The id of the target analysis.</param>
            /// <returns>The analysis branch at the parent analysis when the target analysis is found, otherwise null.</returns>
            public IMultiTree<Guid>? FindParentAnalysisBranch(Guid targetId)
            {
                return m_analysisTree.FindParent(targetId);
            }

            /// <summary>
            /// Saves the state of the snapshot to XML.
            /// </summary>
            /// <param name="document">The XML document to save the state to.</param>
            /// <param name="converter">
            /// A converter that can be used to convert values of arbitrary types into a text string and back again
            /// without loss of precision.
            /// </param>
            public void SaveToXml(XContainer document, IConverter converter)
            {
                var analysisSettingsElement = new XElement(DocumentXmlNamespace + "AnalysisSettings");
                // Prefixes are declared once on the container so nested elements from
                // SerializeAnalysisProperties can use them instead of repeating namespace
                // declarations.
                analysisSettingsElement.Add(new XAttribute(XNamespace.Xmlns + "i", XElementExtensions.SchemaInstanceXmlNamespace));
                analysisSettingsElement.Add(new XAttribute(XNamespace.Xmlns + "a", XElementExtensions.SchemaXmlNamespace));
                analysisSettingsElement.Add(new XAttribute(XNamespace.Xmlns + "w", XElementExtensions.WsdlTypeXmlNamespace));
                analysisSettingsElement.Add(new XAttribute(XNamespace.Xmlns + "m", DocumentXmlNamespace));
                // Only analyses with stored settings get an Analysis element; the rest appear only
                // as Node elements under AnalysisTree.
                foreach (var (id, properties) in m_analysisPropertyStore.Pairs)
                {
                    var analysisElement = new XElement(DocumentXmlNamespace + "Analysis");
                    analysisElement.Add(new XAttribute(DocumentXmlNamespace + "Id", id));
                    analysisElement.Add(AnalysisProperties.SerializeAnalysisProperties(properties, converter));
                    analysisSettingsElement.Add(analysisElement);
                }
                document.Add(analysisSettingsElement);

                var analysisTreeElement = new XElement(DocumentXmlNamespace + "AnalysisTree");
                analysisTreeElement.Add(new XAttribute(XNamespace.Xmlns + "m", DocumentXmlNamespace));
                // The hidden root is written as the outer Node, matching what the XML constructor
                // expects.
                analysisTreeElement.Add(SerializeAnalysisTree(m_analysisTree));
                document.Add(analysisTreeElement);
            }

            /// <summary>
            /// Compares two <see cref="AnalysisPropertiesTreeSnapshot"/> instances for equality.
            /// </summary>
            /// <inheritdoc />
            public override bool Equals(object? obj)
            {
                // The two structures are compared by reference only, never by content.
                return obj is AnalysisPropertiesTreeSnapshot analysisTreeState
                && ReferenceEquals(m_analysisPropertyStore, analysisTreeState.m_analysisPropertyStore)
                && ReferenceEquals(m_analysisTree, analysisTreeState.m_analysisTree);
            }

            /// <inheritdoc/>
            public static bool operator ==(AnalysisPropertiesTreeSnapshot? snapshot1, AnalysisPropertiesTreeSnapshot? snapshot2)
            {
                // Two nulls or the same instance are equal, and a null left side against a
                // non-null right is unequal; Equals handles a null right side.
                if (ReferenceEquals(snapshot1, snapshot2))
                    return true;
                if (snapshot1 is null)
                    return false;
                return snapshot1.Equals(snapshot2);
            }

            /// <inheritdoc/>
            public static bool operator !=(AnalysisPropertiesTreeSnapshot? snapshot1, AnalysisPropertiesTreeSnapshot? snapshot2)
            {
                return !(snapshot1 == snapshot2);
            }

            /// <summary>
            /// Returns a hash code for this instance.
            /// </summary>
            public override int GetHashCode()
            {
                // Hashes of the same two references are combined, which stays consistent with the
                // reference equality above.
                return unchecked(m_analysisPropertyStore.GetHashCode() ^ m_analysisTree.GetHashCode());
            }

            private static IMultiTree<Guid> DeserializeAnalysisTree(XElement rootNode)
            {
                // The Id is parsed from the attribute text, so a malformed value makes the Guid
                // constructor throw FormatException.
                var rootId = new Guid((string)rootNode.AttributeOrThrow(DocumentXmlNamespace + "Id"));
                var children = new List<IMultiTree<Guid>>();
                // Recursion depth equals the nesting depth of Node elements.
                foreach (var childrenNode in rootNode.Elements(DocumentXmlNamespace + "Node"))
                {
                    children.Add(DeserializeAnalysisTree(childrenNode));
                }
                return new ImmutableMultiTree<Guid>(rootId, children.ToArray(), EqualityComparer<Guid>.Default);
            }

            private static XElement SerializeAnalysisTree(IMultiTree<Guid> tree)
            {
                var analysisNode = new XElement(DocumentXmlNamespace + "Node", new XAttribute(DocumentXmlNamespace + "Id", tree.Value));
                foreach (var childNode in tree.Children)
                {
                    analysisNode.Add(SerializeAnalysisTree(childNode));
                }
                return analysisNode;
            }

            internal bool RestoreTo(AnalysisPropertiesTree tree)
            {
                // The settings store is always replaced. The return value only reports whether the
                // tree structure differed, so a restore that changes only settings returns false.
                tree.m_analysisSettingsStore = m_analysisPropertyStore;
                if (ReferenceEquals(tree.m_analysisTree, m_analysisTree))
                    return false;
                tree.m_analysisTree = m_analysisTree;
                return true;
            }
        }

        /// <summary>
        /// Maps each analysis id to its string-keyed property map. An analysis in the tree may have
        /// no entry, and the snapshot readers fall back to an empty map.
        /// </summary>
        private ImmutableSearchTree<Guid, ImmutableSearchTree<string, object>> m_analysisSettingsStore =
            ImmutableSearchTree<Guid, ImmutableSearchTree<string, object>>.Empty;

        /// <summary>
        /// The root holds Guid.Empty and is not an analysis; top-level analyses are its children,
        /// which Roots returns.
        /// </summary>
        private IMultiTree<Guid> m_analysisTree = new ImmutableMultiTree<Guid>(Guid.Empty, EqualityComparer<Guid>.Default);

        /// <summary>
        /// Gets a snapshot containing information about the state of the analysis property tree.
        /// </summary>
        /// <returns>A a snapshot of the current analysis properties tree.</returns>
        public AnalysisPropertiesTreeSnapshot GetAnalysisPropertiesTreeSnapshot()
        {
            return new AnalysisPropertiesTreeSnapshot(m_analysisSettingsStore, m_analysisTree);
        }

        /// <summary>
        /// Restores the snapshot containing information about the state of the model.
        /// </summary>
        /// <returns>true if the tree was restored, otherwise false.</returns>
        public bool RestoreAnalysisPropertiesTreeSnapshot(AnalysisPropertiesTreeSnapshot snapshot)
        {
            return snapshot.RestoreTo(this);
        }

        /// <summary>
        /// Adds or updates an analysis to the analysis tree.
        /// </summary>
        /// <param name="analysisProperties">The analysis properties.</param>
        public void StoreAnalysisProperties(AnalysisProperties analysisProperties)
        {
            // Settings can only be stored for an analysis already in the tree, so insert it first.
            // The whole property map replaces any earlier one.
            if (!m_analysisTree.Contains(analysisProperties.Id))
                throw new ArgumentException("The analysis is not in the tree", nameof(analysisProperties));
            m_analysisSettingsStore = m_analysisSettingsStore.AddOrReplace(analysisProperties.Id, analysisProperties.ManuscriptPropertyStore);
        }

        /// <summary>
        /// Removes an analysis from the analysis tree.
        /// </summary>
        /// <param name="analysisId">The id of the analysis to be removed.</param>
        public void RemoveAnalysisProperties(Guid analysisId)
        {
            m_analysisSettingsStore = m_analysisSettingsStore.RemoveIfExists(analysisId);
        }

        /// <summary>
        /// Creates an analysis properties instance.
        /// </summary>
        /// <returns>
        /// The created analysis properties.
        /// </returns>
        public static AnalysisProperties CreateAnalysisProperties()
        {
            return new AnalysisProperties(Guid.NewGuid(), ImmutableSearchTree<string, object>.Empty);
        }

        /// <summary>
        /// Inserts an analysis before the target analysis within the analysis tree. The new analysis
        /// will be a sibling to the target analysis.
        /// </summary>
        /// <param name="targetId">The id of the analysis which the new analysis will be inserted before.</param>
        /// <param name="newAnalysis">The new analysis to be inserted.</param>
        public void InsertAnalysisBefore(Guid targetId, AnalysisProperties newAnalysis)
        {
            ArgumentNullExceptionEx.ThrowIfNull(newAnalysis, nameof(newAnalysis));

            // Insertion only adds the id to the structure; its properties must be stored
            // separately with StoreAnalysisProperties.
            if (m_analysisTree.Contains(newAnalysis.Id))
                throw new ArgumentException("The analysis is already added", nameof(newAnalysis));

            var tree = m_analysisTree.InsertBefore(targetId, newAnalysis.Id);
            // The tree operations return the same instance when the target is absent, and this
            // reference check is the only not-found signal here.
            if (ReferenceEquals(m_analysisTree, tree))
                throw new KeyNotFoundException("The target analysis could not be found");

            m_analysisTree = tree;
        }

        /// <summary>
        /// Inserts an analysis after the target analysis within the analysis tree. The new analysis
        /// will be a sibling to the target analysis.
        /// </summary>
        /// <param name="targetId">The id of the analysis which the new analysis will be inserted after.</param>
        /// <param name="newAnalysis">The new analysis to be inserted.</param>
        public void InsertAnalysisAfter(Guid targetId, AnalysisProperties newAnalysis)
        {
            ArgumentNullExceptionEx.ThrowIfNull(newAnalysis, nameof(newAnalysis));

            if (m_analysisTree.Contains(newAnalysis.Id))
                throw new ArgumentException("The analysis is already added", nameof(newAnalysis));

            var tree = m_analysisTree.InsertAfter(targetId, newAnalysis.Id);
            if (ReferenceEquals(m_analysisTree, tree))
                throw new KeyNotFoundException("The target analysis could not be found");

            m_analysisTree = tree;
        }

        /// <summary>
        /// Adds a list of analyses after the target analysis within the analysis tree. The new analysis
        /// will be a child of the target analysis.
        /// </summary>
        /// <param name="targetId">The id of the analysis which the new analyses will be added after.</param>
        /// <param name="newAnalyses">The analyses to be added.</param>
        public void AddAnalysisAfter(Guid targetId, IEnumerable<AnalysisProperties> newAnalyses)
        {
            ArgumentNullExceptionEx.ThrowIfNull(newAnalyses, nameof(newAnalyses));

            // The sequence is enumerated twice, once for the check and once by AddAfter, so it
            // must yield the same analyses each time.
            var newAnalysesId = newAnalyses.Select(v => v.Id);
            foreach (var analysisId in newAnalysesId)
            {
                if (m_analysisTree.Contains(analysisId))
                    throw new ArgumentException("One of the analyses is already added", nameof(newAnalyses));
            }

            var tree = m_analysisTree.AddAfter(targetId, newAnalysesId);
            if (ReferenceEquals(m_analysisTree, tree))
                throw new KeyNotFoundException("The target analysis could not be found");

            m_analysisTree = tree;
        }

        /// <summary>
        /// Adds an analysis that is not bound to any parent analysis.
        /// </summary>
        /// <param name="analysis">The analysis to be added.</param>
        public void AddRootAnalysis(AnalysisProperties analysis)
        {
            ArgumentNullExceptionEx.ThrowIfNull(analysis, nameof(analysis));

            if (m_analysisTree.Contains(analysis.Id))
                throw new ArgumentException("One of the analyses is already added", nameof(analysis));

            // The hidden root always exists, so no not-found check is needed here.
            m_analysisTree = m_analysisTree.AddAfter(m_analysisTree.Value, analysis.Id.Yield());
        }

        /// <summary>
        /// Removes an analysis from the tree. If a branch is attached to the analysis it will be
        /// joined to the analysis' parent.
        /// </summary>
        /// <param name="targetId">The id of the analysis to be removed.</param>
        public void RemoveAnalysis(Guid targetId)
        {
            // Only the target's settings are removed. Its children stay in the tree under its
            // parent and keep their settings.
            var tree = m_analysisTree.Remove(targetId);
            if (ReferenceEquals(m_analysisTree, tree))
                throw new KeyNotFoundException("The target analysis could not be found");

            RemoveAnalysisProperties(targetId);
            m_analysisTree = tree;
        }

        /// <summary>
        /// Duplicates an analysis in the tree.
        /// </summary>
        /// <param name="targetId">The id of the analysis to be duplicated.</param>
        /// <returns>The id of the duplicated analysis.</returns>
        public Guid DuplicateAnalyses(Guid targetId)
        {
            var parentTree = m_analysisTree.FindParent(targetId);
            // An unknown id or the hidden root has no parent and throws. Both fields are assigned
            // only after the whole copy succeeds, so a failure leaves the document unchanged.
            if (parentTree is null)
                throw new KeyNotFoundException("The parent analysis could not be found");
            (m_analysisTree, m_analysisSettingsStore, var newId) = DuplicateAnalyses(m_analysisTree, parentTree.Value, targetId, m_analysisSettingsStore);
            return newId;
        }

        /// <summary>
        /// Prunes an analysis branch away from the tree.
        /// </summary>
        /// <param name="targetId">The id of the analysis branch to be pruned.</param>
        public void PruneAnalysisBranch(Guid targetId)
        {
            // The branch is taken before pruning so that its ids are still available for removing
            // their settings.
            var targetTree = m_analysisTree.Find(targetId);
            if (targetTree is null)
                throw new KeyNotFoundException("The target analysis could not be found");

            var tree = m_analysisTree.Prune(targetId);
            if (ReferenceEquals(m_analysisTree, tree))
                throw new KeyNotFoundException("The target analysis could not be found");

            RemoveAnalysisProperties(targetId);

            var analysisSettingsStore = m_analysisSettingsStore;
            // Settings of every analysis in the pruned branch are dropped, not just the target's.
            foreach (var id in targetTree.Values)
            {
                analysisSettingsStore = analysisSettingsStore.RemoveIfExists(id);
            }

            m_analysisTree = tree;
            m_analysisSettingsStore = analysisSettingsStore;
        }

        /// <summary>
        /// Moves the specified analysis one step up in the tree.
        /// </summary>
        /// <param name="targetId">The id of the analysis to be moved up.</param>
        public void MoveAnalysisUp(Guid targetId)
        {
            var parentTree = m_analysisTree.FindParent(targetId);
            if (parentTree != null && parentTree.Value != m_analysisTree.Value)
            {
                // The mapping exchanges the ids of target and parent, so the target takes the
                // parent's place and vice versa. Settings are keyed by id and follow their
                // analysis. A missing target is ignored silently.
                var replacement = new Dictionary<Guid, Guid> { { targetId, parentTree.Value }, { parentTree.Value, targetId } };
                m_analysisTree = m_analysisTree.Replace(replacement);
            }
        }

        /// <summary>
        /// Moves an analysis before or after another analysis.
        /// </summary>
        /// <param name="target">The targeted analysis.</param>
        /// <param name="source">The analysis to be moved.</param>
        /// <param name="before">The way the source is to be placed in relation to the targeted element.</param>
        public void Move(Guid target, Guid source, bool before)
        {
            // An unknown target leaves the tree unchanged without an error.
            var parentTree = m_analysisTree.FindParent(target);
            if (parentTree != null)
            {
                m_analysisTree = m_analysisTree.Move(parentTree.Value, target, source, before);
            }
        }

        /// <summary>
        /// Finds the parent of the target analysis.
        /// </summary>
        /// <param name="targetId">The id of the target analysis.</param>
        /// <param name="parentId">When the method returns, contains the id of the parent of the target, if it was found; otherwise, default value.</param>
        /// <returns>
        /// true if the tree contains the specified item; otherwise, false.
        /// </returns>
        public bool TryFindParentAnalysis(Guid targetId, out Guid parentId)
        {
            // Top-level analyses report true with Guid.Empty, the hidden root's id. The return
            // value is therefore the only way to tell them apart from a missing target.
            var parentTree = m_analysisTree.FindParent(targetId);
            if (parentTree is null)
            {
                parentId = Guid.Empty;
                return false;
            }
            parentId = parentTree.Value;
            return true;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Clones the analysis properties tree.
        /// </summary>
        /// <returns>A clone of the analysis properties tree.</returns>
        public AnalysisPropertiesTree Clone()
        {
            // The clone shares the immutable structures. Every edit assigns new ones to its own
            // fields, so the clone and the original stay independent.
            return new AnalysisPropertiesTree
            {
                m_analysisTree = m_analysisTree,
                m_analysisSettingsStore = m_analysisSettingsStore
            };
        }

        private static (IMultiTree<Guid> tree, ImmutableSearchTree<Guid, ImmutableSearchTree<string, object>> propertyStore, Guid newId) 
            DuplicateAnalyses(IMultiTree<Guid> tree, Guid parentId, Guid targetId, ImmutableSearchTree<Guid, ImmutableSearchTree<string, object>> propertyStore)
        {
            var targetTree = tree.Find(targetId);
            if (targetTree is null)
                throw new KeyNotFoundException("The target analysis could not be found");

            // Every copy gets a fresh id, and the recursion copies each child under the new node,
            // so the whole branch is duplicated with new ids.
            var newId = Guid.NewGuid();
            var newTree = tree.AddAfter(parentId, newId.Yield());
            // An analysis without stored settings is copied without a store entry.
            if (propertyStore.TryGetValue(targetId, out var analysisProperties))
            {
                propertyStore = propertyStore.Add(newId, analysisProperties);
            }

            foreach (var childTree in targetTree.Children)
            {
                (newTree, propertyStore, _) = DuplicateAnalyses(newTree, newId, childTree.Value, propertyStore);
            }
            return (newTree, propertyStore, newId);
        }
    }
}
