using System;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    ///     Represents a story property bound to a source property and update it using <see cref="ActualPropertySynchronizer"/>, if applicable.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property,
        AllowMultiple = false,
        Inherited = true)]
    public sealed class ActualPropertyAttribute : Attribute
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ActualPropertyAttribute" /> class.
        /// </summary>
        /// <param name="templateName">
        ///     The name of the property on the object accessed via <see cref="IPresentationProperties.Template" />
        ///     where the default value is stored for this property.
        /// </param>
        public ActualPropertyAttribute(string templateName)
        {
            // TemplateName stays null when the parameterless constructor is used.
            TemplateName = templateName;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ActualPropertyAttribute" /> class.
        /// </summary>
        public ActualPropertyAttribute()
        {
        }

        /// <summary>
        ///     Gets the name of the property on the object accessed via <see cref="IPresentationProperties.Template" />
        ///     where the default value is stored for this property.
        /// </summary>
        /// <value>
        ///     The name of the template property.
        /// </value>
        public string TemplateName { get; }

        /// <summary>
        ///     The name of the property on the object accessed via <see cref="IPresentationProperties.Template" />
        ///     where the default value is stored for this property.
        /// </summary>
        /// <value>
        ///     The name of the template property.
        /// </value>
        public string? PropertyName
        {
            get;
            set;
        }

        /// <summary>
        /// The name of the property on the <see cref="ChannelProperty.Settings"/> that should be
        /// used to override the setting of <see cref="TemplateName"/>.
        /// </summary>
        /// <seealso cref="PropertyNames.UseCustomSettings"/>.
        /// <seealso cref="PropertyNames.UseCustomStyle"/>
        /// <seealso cref="PropertyNames.UseCustomTimePeriod"/>
        /// <seealso cref="PropertyNames.UseCustomValueScale"/>
        public string? UseCustomName
        {
            get;
            set;
        }

        /// <summary>
        /// By default, both the setter and the getter uses the tratiment defined by <see cref="UseCustomName"/>
        /// to determine whether a custom setting should override the tempalte defaults. If <see cref="NoUseCustomSetter"/>
        /// equals true, then the setter does not use this information, but always stores the change on the <see cref="ChannelProperty.Settings"/>
        /// This is used to allow the <see cref="PropertyNames.UseCustomSettings"/> to be reset. In this case, <see cref="UseCustomName"/>
        /// must be set to <see cref="PropertyNames.UseCustomSettings"/> (which is the default value).
        /// </summary>
        public bool NoUseCustomSetter
        {
            get;
            set;
        }

        /// <summary>
        /// This property allows the <see cref="IPropertySettingsCreator.CreateSettings(ChannelProperty)"/> to create a <see cref="PresentationProperties"/> subclass which
        /// implements a subset of the presentation properties. This can reduce class size and thereby memory footprint.
        /// The methods looks for a static field named GroupId in the declared class of the property.
        /// </summary>
        public string? Group
        {
            get;
            set;
        }
    }
}
