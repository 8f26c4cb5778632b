#pragma warning disable IDE0130 // Namespace does not match folder structure

using System;


namespace ZallaRen.AnalyticsProperties {
    /// <summary>
    /// Attribute used to mark channel properties property.
    /// 
    /// If the property exist with this attribute in the properties class, the
    /// class save and load properties may create a channel items for the analysis implementing
    /// this properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class ManuscriptChannelsPropertyAttribute: Attribute {

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public ManuscriptChannelsPropertyAttribute() {
        }
    }

    /// <summary>
    /// Attribute used to mark channel Id properties. 
    /// 
    /// The @field type must be a string. A type used as base for some ChannelItemBase any class member marked with this attribute is automatically set to the Id of the item. 
    /// The channel Id identifies each channel item uniquely for the legacy ChannelItem based analyses.
    /// Print Analyses may use non static Ids where every channel item reflects an named argument of the analysis method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class ManuscriptChannelIdPropertyAttribute : Attribute {
        /// <summary>
        /// Creates an instance.
        /// </summary>
        public ManuscriptChannelIdPropertyAttribute() {
        }
    }
}
