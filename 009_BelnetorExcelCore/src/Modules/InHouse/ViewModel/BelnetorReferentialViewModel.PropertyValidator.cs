/*
 * Records an enabled flag for each property, and a property that was never added counts as
 * enabled.
 */
using System.Collections.Generic;

namespace Belnetor.Excel.Core.Modules.InHouse.ViewModel
{
    public sealed class PropertyValidator
    {
        private readonly Dictionary<string, bool> m_properties = new Dictionary<string, bool>();

        public bool this[string propertyName] => !m_properties.ContainsKey(propertyName) || m_properties[propertyName];
        
        public void Add(string propertyName, bool enabled)
        {
            // Adding the same name twice throws, as Dictionary.Add does.
            m_properties.Add(propertyName, enabled);
        }
    }
}
