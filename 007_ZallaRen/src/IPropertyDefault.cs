namespace ZallaRen;

/// <summary>
/// Implemented by a class that provides default values for its properties.
/// </summary>
public interface IPropertyDefault
{
    /// <summary>
    /// Return true if default is available for the named property.
    /// </summary>
    /// <param name="propertyName">
    /// The name of the property to query, or String.Empty for objects that do
    /// not have any properties of their own but only act as containers.
    /// </param>
    bool HasDefaultValue
        (
            string propertyName
        );

    /// <summary>
    /// Return default value for the named property.
    /// </summary>
    /// <param name="propertyName">
    /// The name of the property to query, or String.Empty for objects that do
    /// not have any properties of their own but only act as containers.
    /// </param>
    object GetDefaultValue
        (
            string propertyName
        );
}
