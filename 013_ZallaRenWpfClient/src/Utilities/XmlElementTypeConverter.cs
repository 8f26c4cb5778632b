using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;

namespace ZallaRen.WpfClient.Utilities
{
    /// <summary>
    /// A converter that writes its type as an XML element and reads it back, as the settings store it:
    /// an empty text reads as null.
    /// </summary>
    public abstract class XmlElementTypeConverter<T> : TypeConverter where T : class
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) => destinationType == typeof(string);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            => value is string text && text.Length != 0 ? Read(XElement.Parse(text)) : null;

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            => destinationType == typeof(string) && value is T item ? Write(item).ToString() : null;

        protected abstract T Read(XElement element);

        protected abstract XElement Write(T item);
    }
}
