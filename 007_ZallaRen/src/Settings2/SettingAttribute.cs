using System;

namespace ZallaRen.Settings2
{
    /// <summary>
    /// Marks a property of a settings class as a stored setting. DefaultValue is its value while
    /// nothing is stored; UseDefault makes the default win over a stored value that cannot be read.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class SettingAttribute : Attribute
    {
        public SettingAttribute()
        {
        }

        public SettingAttribute(object defaultValue)
        {
            DefaultValue = defaultValue;
            HasDefaultValue = true;
        }

        public object DefaultValue { get; }

        public bool HasDefaultValue { get; }

        public bool UseDefault { get; set; }
    }
}
