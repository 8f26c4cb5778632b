using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZallaRen.Communication.EntityRestrictions
{
    /// <summary>
    /// What the terms of use allow for one entity: whether the user may see it (Accessible), pass
    /// its data on to other systems (Feedable) and derive data from it (Derivable); null when the
    /// server states nothing.
    /// </summary>
    public sealed record EntityRestrictions(string RequestedName, string ActualPrimaryName, bool Accessible, bool? Feedable, bool? Derivable, string TermsConditions);

    /// <summary>
    /// The restrictions of the entities asked for, by the name asked for, as the server's
    /// GetEntityRestrictions answers: a summary (what all of them allow, and the terms that apply)
    /// and an entity element per name.
    /// </summary>
    public sealed class EntityRestrictionsCollection : IReadOnlyCollection<EntityRestrictions>, IXmlLoadSave
    {
        private readonly Dictionary<string, EntityRestrictions> m_restrictions = new Dictionary<string, EntityRestrictions>(StringComparer.OrdinalIgnoreCase);

        public bool Feedable { get; private set; }

        public bool Derivable { get; private set; }

        public IList<string> TermsSummary { get; } = new List<string>();

        public int Count => m_restrictions.Count;

        public bool TryGetValue(string name, out EntityRestrictions restrictions) => m_restrictions.TryGetValue(name, out restrictions);

        public IEnumerator<EntityRestrictions> GetEnumerator() => m_restrictions.Values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void LoadFromXml(XElement document)
        {
            var summary = document.Element("summary");
            Feedable = (bool?)summary?.Attribute("feedable") ?? false;
            Derivable = (bool?)summary?.Attribute("derivable") ?? false;
            foreach (var terms in summary?.Element("terms_conditions_list")?.Elements("terms_conditions") ?? Enumerable.Empty<XElement>())
            {
                TermsSummary.Add(terms.Value);
            }
            foreach (var entity in document.Element("entities")?.Elements("entity") ?? Enumerable.Empty<XElement>())
            {
                var restrictions = new EntityRestrictions((string)entity.Attribute("requested_name"), (string)entity.Attribute("actual_primname"),
                    (bool?)entity.Attribute("accessible") ?? false, (bool?)entity.Attribute("feedable"), (bool?)entity.Attribute("derivable"),
                    (string)entity.Attribute("terms_conditions"));
                m_restrictions[restrictions.RequestedName] = restrictions;
            }
        }

        public void SaveToXml(XElement document)
        {
            // Only ever read from the server's answer.
            throw new NotSupportedException();
        }
    }
}
