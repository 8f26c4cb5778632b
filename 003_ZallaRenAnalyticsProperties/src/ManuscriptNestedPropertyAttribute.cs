#pragma warning disable IDE0130 // Namespace does not match folder structure

using System;

namespace ZallaRen.AnalyticsProperties {

    /// <summary>
    /// ManuscriptNestedPropertyAttribute is used to mark children of particular types as part of the serialized data managed by ManuscriptPropertiesBase.
    /// ManuscriptNestedPropertyAttribute is placed on subclasses of analysis properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class ManuscriptNestedPropertyAttribute: Attribute {
        /// <summary>
        /// Creates an instance.
        /// </summary>
        public ManuscriptNestedPropertyAttribute() {

        }

        /// <summary>
        /// Indicate if a nested property that is not inherited from ManuscriptNestedPropertiesBase
        /// should not be handled as part of the analysis properties and should be cloned and 
        /// stored as a native object.
        /// </summary>
        public bool TreatAsValueType { get; set; }

        /// <summary>
        /// Gets or sets default value. May be empty i.e. can not the null (since ManuscriptNestedPropertyAttribute data must be creatable at compile time.
        /// </summary>
        public string Default { get; set; }

        /// <summary>
        /// Gets or sets the property is a style.
        /// </summary>
        public bool IsStyle { get; set; }
    }
}
