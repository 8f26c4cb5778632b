/*
 * Captures the two structures of an AnalysisPropertiesTree at one moment and provides read access,
 * XML persistence and restore. A snapshot is built either from the live tree's current instances
 * or by parsing an AnalysisSettings element and an AnalysisTree element; SaveToXml writes those
 * same two elements, so a saved snapshot can be read back. Equality is reference identity of both
 * held instances, which makes it a cheap test of whether the tree was edited between two
 * snapshots. RestoreTo, reached through RestoreAnalysisPropertiesTreeSnapshot, writes the
 * instances back into a tree.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Document;

public sealed partial class AnalysisPropertiesTree
{
    public sealed class AnalysisPropertiesTreeSnapshot
    {
        private readonly ImmutableSearchTree<Guid, ImmutableSearchTree<string, object>> m_analysisPropertyStore;
        private readonly IMultiTree<Guid> m_analysisTree;

        public AnalysisPropertiesTreeSnapshot(ImmutableSearchTree<Guid, ImmutableSearchTree<string, object>> analysisPropertyStore, IMultiTree<Guid> analysisTree)
        {
            m_analysisPropertyStore = analysisPropertyStore;
            m_analysisTree = analysisTree;
        }

        public AnalysisPropertiesTreeSnapshot(XContainer document)
        {
            m_analysisPropertyStore = ImmutableSearchTree<Guid, ImmutableSearchTree<string, object>>.Empty;

            // Each Analysis child carries an Id attribute and a Properties element; the
            // deserialized store is cast to the concrete search tree type held here.
            foreach (var analysisSetting in document.ElementOrThrow(DocumentXmlNamespace + "AnalysisSettings").Elements(DocumentXmlNamespace + "Analysis"))
            {
                var analysisId = (Guid)analysisSetting.AttributeOrThrow(DocumentXmlNamespace + "Id");
                m_analysisPropertyStore = m_analysisPropertyStore.Add(analysisId,
                    (ImmutableSearchTree<string, object>)AnalysisProperties.DeserializeAnalysisProperties(analysisSetting.ElementOrThrow(DocumentXmlNamespace + "Properties")));
            }

            var analysisTreeRoot = document.ElementOrThrow(DocumentXmlNamespace + "AnalysisTree");
            // The tree is rebuilt from the single top-level Node, which stands for the root itself
            // and carries its id.
            m_analysisTree = DeserializeAnalysisTree(analysisTreeRoot.ElementOrThrow(DocumentXmlNamespace + "Node"));
        }

        /// <summary>
        /// Returns a properties object for any id, even one that is not in the tree, using an empty
        /// store when no entry exists.
        /// </summary>
        public AnalysisProperties GetAnalysisProperties(Guid id)
        {
            if (m_analysisPropertyStore.TryGetValue(id, out var store))
            {
                return new AnalysisProperties(id, store);
            }

            return new AnalysisProperties(id, ImmutableSearchTree<string, object>.Empty);
        }

        public bool TryGetAnalysisProperties(Guid id, [NotNullWhen(true)] out AnalysisProperties? analysisProperties)
        {
            // Unlike GetAnalysisProperties, membership in the tree decides success; an id in the
            // tree with no stored properties still succeeds with an empty store.
            if (!m_analysisTree.Contains(id))
            {
                analysisProperties = null;
                return false;
            }

            if (m_analysisPropertyStore.TryGetValue(id, out var store))
            {
                analysisProperties = new AnalysisProperties(id, store);
            }
            else
            {
                analysisProperties = new AnalysisProperties(id, ImmutableSearchTree<string, object>.Empty);
            }

            return true;
        }

        /// <summary>
        /// Children of the root node, that is, the top-level analyses; the root value itself is not
        /// among them.
        /// </summary>
        public IReadOnlyCollection<IMultiTree<Guid>> Roots => m_analysisTree.Children;

        public IMultiTree<Guid>? FindAnalysisBranch(Guid targetId)
        {
            return m_analysisTree.Find(targetId);
        }

        public IMultiTree<Guid>? FindParentAnalysisBranch(Guid targetId)
        {
            return m_analysisTree.FindParent(targetId);
        }

        public void SaveToXml(XContainer document, IConverter converter)
        {
            var analysisSettings = new XElement(DocumentXmlNamespace + "AnalysisSettings");

            // Declares namespace prefixes on the settings element so the serialized properties can
            // use short prefixes.
            analysisSettings.Add(new XAttribute(XNamespace.Xmlns + "i", XElementExtensions.SchemaInstanceXmlNamespace));
            analysisSettings.Add(new XAttribute(XNamespace.Xmlns + "a", XElementExtensions.SchemaXmlNamespace));
            analysisSettings.Add(new XAttribute(XNamespace.Xmlns + "w", XElementExtensions.WsdlTypeXmlNamespace));
            analysisSettings.Add(new XAttribute(XNamespace.Xmlns + "m", DocumentXmlNamespace));

            // Only ids with a stored entry are written; ids present solely in the tree come back
            // with empty properties when read.
            foreach (var (id, store) in m_analysisPropertyStore.Pairs)
            {
                var analysis = new XElement(DocumentXmlNamespace + "Analysis");
                analysis.Add(new XAttribute(DocumentXmlNamespace + "Id", id));
                analysis.Add(AnalysisProperties.SerializeAnalysisProperties(store, converter));
                analysisSettings.Add(analysis);
            }

            document.Add(analysisSettings);

            var analysisTreeNode = new XElement(DocumentXmlNamespace + "AnalysisTree");

            analysisTreeNode.Add(new XAttribute(XNamespace.Xmlns + "m", DocumentXmlNamespace));

            // Written recursively from the root node, matching the single top-level Node the XML
            // constructor reads.
            analysisTreeNode.Add(SerializeAnalysisTree(m_analysisTree));

            document.Add(analysisTreeNode);
        }

        public override bool Equals(object? obj)
        {
            if (obj is not AnalysisPropertiesTreeSnapshot snapshot)
            {
                return false;
            }

            // Both fields are compared by reference, not content: two snapshots match only when
            // they hold the very same instances, so an edit that replaced either instance makes a
            // later snapshot unequal.
            return ReferenceEquals(m_analysisPropertyStore, snapshot.m_analysisPropertyStore) && ReferenceEquals(m_analysisTree, snapshot.m_analysisTree);
        }

        public static bool operator ==(AnalysisPropertiesTreeSnapshot snapshot1, AnalysisPropertiesTreeSnapshot snapshot2)
        {
            if (ReferenceEquals(snapshot1, snapshot2))
            {
                return true;
            }

            // A null left operand against a non-null right gives false here, while a null right
            // operand is rejected by the type test in Equals.
            if (snapshot1 is null)
            {
                return false;
            }

            return snapshot1.Equals(snapshot2);
        }

        public static bool operator !=(AnalysisPropertiesTreeSnapshot snapshot1, AnalysisPropertiesTreeSnapshot snapshot2)
        {
            return !(snapshot1 == snapshot2);
        }

        public override int GetHashCode()
        {
            // Equal snapshots hold the same two instances and therefore produce the same hash.
            return m_analysisPropertyStore.GetHashCode() ^ m_analysisTree.GetHashCode();
        }

        #region Implementation

        private static IMultiTree<Guid> DeserializeAnalysisTree(XElement rootNode)
        {
            // The Guid string constructor throws FormatException on a malformed id.
            var id = new Guid((string)rootNode.AttributeOrThrow(DocumentXmlNamespace + "Id"));
            var children = new List<IMultiTree<Guid>>();
            foreach (var child in rootNode.Elements(DocumentXmlNamespace + "Node"))
            {
                children.Add(DeserializeAnalysisTree(child));
            }
            // Children keep their document order.
            return new ImmutableMultiTree<Guid>(id, children.ToArray());
        }

        private static XElement SerializeAnalysisTree(IMultiTree<Guid> tree)
        {
            var element = new XElement(DocumentXmlNamespace + "Node", new XAttribute(DocumentXmlNamespace + "Id", tree.Value));
            foreach (var child in tree.Children)
            {
                element.Add(SerializeAnalysisTree(child));
            }
            return element;
        }

        internal bool RestoreTo(AnalysisPropertiesTree tree)
        {
            // The settings store is always restored, and the return value reports only whether the
            // tree instance changed. Example: restoring after an edit that only stored properties
            // puts the old store back but returns false.
            tree.m_analysisSettingsStore = m_analysisPropertyStore;

            if (tree.m_analysisTree == m_analysisTree)
            {
                return false;
            }

            tree.m_analysisTree = m_analysisTree;

            return true;
        }

        #endregion
    }
}
