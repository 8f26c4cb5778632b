/*
 * Declares one settings backing store: Load and Save take property metadata, a PropertyData and a
 * context, and asynchronously return a PropertyData.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.Settings2
{
  public interface ISettingsSource
  {
    Task<PropertyData> Load(IReadOnlyCollection<PropertyMetadata> properties, PropertyData propertyData, SettingsSourceContext context);

    Task<PropertyData> Save(IReadOnlyCollection<PropertyMetadata> properties, PropertyData propertyData, SettingsSourceContext context);

    bool IsReadOnly
    {
      get;
    }
  }
}
