using System;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// Stores the property data of the <see cref="Source"/> declared property to the
    /// declared property value of <see cref="Target"/> allowing a property of the
    /// <see cref="ManuscriptPropertiesBase"/> (containing the declared property) derived
    /// object to mirror the declared property value of another property all of the time.
    /// This will even allow mirroring properties in either direction in a single object.
    /// However, mirroring properties back and forth between two objects will result
    /// in a cyclic reference loop.
    /// </summary>
    /// <remarks>
    /// This attribute is useful for mirroring nested object properties larger scoped object heirarchies,
    /// like a lab data set representing a type of procedure which nests a sample object, but the procedure
    /// object needs to also interact with multiple data sets created by different types of sample objects.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class ManuscriptPropertyMirrorAttribute : Attribute
    {
        /// <summary>
        /// Constructor allows the omission of TransferBack property which is the most common use case.
        /// </summary>
        /// <param name="source">The name of the declared property that will be mirrored within the <see cref="ManuscriptPropertiesBase"/> object containing the declared property.</param>
        /// <param name="target">The name of the declared property that will be the target of the mirroring operation. This is the declared property that the attribute belongs to.</param>
        public ManuscriptPropertyMirrorAttribute(string source, string target)
        {
            // Only the names are kept and nothing checks here that they exist on the declaring
            // type; a name that matches no property shows up only when the mirroring code looks it
            // up.
            Source = source;
            // Source and Target are plain member names, so a rename that is not carried into the
            // attribute arguments breaks the pairing without any compile error.
            Target = target;
        }

        /// <summary>
        /// The name of the declared property that will be mirrored within the <see cref="ManuscriptPropertiesBase"/> object containing the declared property.
        /// </summary>
        public string Source { get; }

        /// <summary>
        /// The name of the declared property that will be the target of the mirroring operation. This is the declared property that the attribute belongs to.
        /// </summary>
        public string Target { get; }

        /// <summary>
        /// When true, the target declared property will be mirrored and assigned in the source as well.
        /// </summary>
        public string TransferBack { get; set; } = null;
    }
}
