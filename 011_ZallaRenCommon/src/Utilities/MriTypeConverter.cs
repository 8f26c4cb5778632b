/*
 * A TypeConverter for Mri, used by component-model tooling. It converts from strings and Mri
 * values, and to strings, to Mri, and to an InstanceDescriptor that rebuilds the value. Anything
 * else is passed to the base class, which throws for conversions it does not support.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace ZallaRen.Common.Utilities
{
    public sealed class MriTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            ArgumentNullExceptionEx.ThrowIfNull(sourceType, nameof(sourceType));

            // Mri and any type assignable to it are accepted as well as strings.
            if (sourceType == typeof(string) || typeof(Mri).IsAssignableFrom(sourceType))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // InstanceDescriptor lets a designer persist the value as a constructor call.
            if (destinationType == typeof(InstanceDescriptor)
                || destinationType == typeof(string)
                || destinationType == typeof(Mri))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string s)
            {
                // An empty string converts to null rather than to an Mri.
                if (s.Length == 0)
                {
                    return null;
                }

                return new Mri(s, false);
            }

            if (value is Mri mri)
            {
                return mri;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is Mri mri)
            {
                if (destinationType == typeof(InstanceDescriptor))
                {
                    // Looks up the public instance constructor that takes one string.
                    var ci = typeof(Mri).GetConstructor(
                        BindingFlags.Public | BindingFlags.Instance,
                        null,
                        new Type[] { typeof(string) },
                        null);

                    // The descriptor replays the ToString text through that constructor, so a
                    // round trip depends on Mri(string) accepting its own ToString output.
                    return new InstanceDescriptor(ci, new object[] { mri.ToString() });
                }

                if (destinationType == typeof(string))
                {
                    return mri.ToString();
                }

                if (destinationType == typeof(Mri))
                {
                    return mri;
                }
            }

            // Reached for non-Mri values and for destination types not handled above.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
