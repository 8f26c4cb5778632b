using System.Collections.Generic;
using System.Linq;

namespace Belnetor.EViews
{
    /// <summary>
    /// Builds the attribute string that EViews reads from the database manager and the database:
    /// "name=value" pairs separated by commas, in the order they were added.
    /// </summary>
    public sealed class EViewsAttributesBuilder
    {
        private readonly List<KeyValuePair<string, string>> m_attributes = new List<KeyValuePair<string, string>>();

        public EViewsAttributesBuilder Add(string name, string value)
        {
            m_attributes.Add(new KeyValuePair<string, string>(name, value));
            return this;
        }

        /// <summary>
        /// The attributes of the Quanovel database: one database of its own type, which EViews
        /// can search and browse.
        /// </summary>
        public static EViewsAttributesBuilder ForQuanovel()
        {
            return new EViewsAttributesBuilder()
                .Add("name", "Quanovel")
                .Add("description", "Quanovel database")
                .Add("type", "quanovel");
        }

        public override string ToString()
        {
            return string.Join(",", m_attributes.Select(a => a.Key + "=" + a.Value));
        }
    }
}
