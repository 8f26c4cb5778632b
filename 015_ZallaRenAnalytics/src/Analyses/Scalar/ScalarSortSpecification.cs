/*
 * Orders scalar channel properties and stores that ordering as XML. Channels compare first by
 * Index, then by each configured sort attribute in the order added, then by sort description and
 * finally by channel id, so two distinct channels compare equal only when their ids are equal. A
 * sort attribute can carry a list of value names whose positions act as weights; without one,
 * values compare by their dictionary descriptions. LoadFromXml and SaveToXml read and write SortBy
 * elements in SpecificationNamespace.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.AnalyticsProperties.Analyses.Scalar;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Analyses.Scalar;

public class ScalarSortSpecification : IComparer<ScalarChannelProperties>, IXmlLoadSave
{
    public static readonly XNamespace SpecificationNamespace = "http://schemas.garderen.eu/2011/scalarsortdescription";

    public ScalarSortSpecification(IDictionaryAttributeCollectionSource dictionaryAttributeCollectionSource)
    {
        m_dictionarySource = dictionaryAttributeCollectionSource;
        m_sortAttributes = new List<SortAttribute>();
    }

    public int Compare(ScalarChannelProperties x, ScalarChannelProperties y)
    {
        if (ReferenceEquals(x, y))
        {
            return 0;
        }

        int compareResult;

        compareResult = x.Index.CompareTo(y.Index);
        if (compareResult != 0)
        {
            return compareResult;
        }

        IDictionaryAttributeCollection collection = m_dictionarySource.AttributeCollection;

        foreach (var sort in m_sortAttributes)
        {
            // Attributes unknown to the dictionary collection are skipped and play no part in the
            // order.
            if (!collection.TryGetValue(sort.MetaAttributeName, out DictionaryAttributeDefinition dictionaryAttribute))
            {
                continue;
            }

            // A channel without meta attributes sorts after one that has them.
            if (x.MetaAttributes is null && y.MetaAttributes is not null)
            {
                compareResult = 1;
            }
            else if (x.MetaAttributes is not null && y.MetaAttributes is null)
            {
                compareResult = -1;
            }
            else if (x.MetaAttributes is not null && y.MetaAttributes is not null)
            {
                // If either channel lacks the attribute, the result stays zero and the next
                // attribute decides.
                if (x.MetaAttributes.TryGetFirstValue(sort.MetaAttributeName, out object v1) && y.MetaAttributes.TryGetFirstValue(sort.MetaAttributeName, out object v2))
                {
                    if (sort.HasValueWeights)
                    {
                        int? value1 = sort.GetValueWeight(v1.ToString());
                        int? value2 = sort.GetValueWeight(v2.ToString());

                        // A value missing from the weight list leaves the result at zero. Example:
                        // weights from the values ["High", "Low"] give High 0 and Low 1, so High
                        // sorts first.
                        if (value1 != null && value2 != null)
                        {
                            compareResult = ((int)value1).CompareTo((int)value2);
                        }
                    }
                    else
                    {
                        // Both descriptions are requested together, and the call blocks until both
                        // complete.
                        var texts = Task.WhenAll(dictionaryAttribute.GetValueDescription(v1), dictionaryAttribute.GetValueDescription(v2)).Result;
                        compareResult = Comparer.Default.Compare(texts[0], texts[1]);
                    }
                }
            }

            if (compareResult != 0)
            {
                return compareResult;
            }
        }

        // compareResult is zero here, because any earlier non-zero result has already been
        // returned; descriptions are compared only when both channels have one.
        if (x.SortDescription is not null && y.SortDescription is not null)
        {
            compareResult = string.Compare(x.SortDescription, y.SortDescription, StringComparison.CurrentCulture);
        }

        // Ordinal channel-id comparison is the final tie-break.
        if (compareResult == 0)
        {
            compareResult = string.Compare(x.AnalysisChannelId, y.AnalysisChannelId, StringComparison.Ordinal);
        }

        return compareResult;
    }

    /// <summary>
    /// Each value's weight is its position in the list, and a repeated value makes Dictionary.Add
    /// throw. A null list gives an attribute without weights, which compares by description.
    /// </summary>
    public void AddSortAttribute(string attributeName, IList<string> values)
    {
        var sortAttribute = new SortAttribute(attributeName);
        if (values is not null)
        {
            for (int i = 0; i < values.Count; i++)
            {
                sortAttribute.ValueWeights.Add(values[i], i);
            }
        }

        m_sortAttributes.Add(sortAttribute);
    }

    private static string ReadAttributeString(XElement element, XName attributeName)
    {
        if (element?.Attribute(attributeName) == null)
            return null;

        return element.Attribute(attributeName).Value;
    }

    /// <summary>
    /// Adds to any attributes already present. Names come from namespace-qualified Attribute
    /// attributes; SortBy elements with a missing or empty name are skipped, and their Value
    /// children, in document order, become the weights.
    /// </summary>
    public void LoadFromXml(XElement document)
    {
        var sortByAttributeNames = document.Elements(SpecificationNamespace + "SortBy");
        foreach (
            var sortByAttributeName in sortByAttributeNames)
        {
            var name = ReadAttributeString(sortByAttributeName, SpecificationNamespace + "Attribute");
            if (!string.IsNullOrEmpty(name))
            {
                var orderedValues = sortByAttributeName.Elements(SpecificationNamespace + "Value").Select(x => x.Value).ToList();
                AddSortAttribute(name, orderedValues);
            }
        }
    }

    public void SaveToXml(XElement document)
    {
        foreach (var sortAttribute in m_sortAttributes)
        {
            var sortBy = new XElement(SpecificationNamespace + "SortBy", new XAttribute(SpecificationNamespace + "Attribute", sortAttribute.MetaAttributeName));
            // Only the weighted value names are written, so an attribute without weights is saved
            // as an empty SortBy element.
            foreach (string value in sortAttribute.ValueWeights.Keys)
            {
                sortBy.Add(new XElement(SpecificationNamespace + "Value", value));
            }

            document.Add(sortBy);
        }
    }

    private sealed class SortAttribute
    {
        public SortAttribute(string metaAttributeName)
        {
            ValueWeights = new Dictionary<string, int>();
            MetaAttributeName = metaAttributeName;
        }

        public string MetaAttributeName { get; }
        public Dictionary<string, int> ValueWeights { get; }

        public bool HasValueWeights => ValueWeights.Keys.Count > 0;

        public int? GetValueWeight(string value)
        {
            return ValueWeights.TryGetValue(value, out int i) ? i : null;
        }
    }

    private readonly List<SortAttribute> m_sortAttributes;
    private readonly IDictionaryAttributeCollectionSource m_dictionarySource;
}
