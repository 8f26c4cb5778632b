/*
 * Turns objects into BinaryFormatter byte arrays and back, and lets deserialization build only the
 * requested type and the types reachable from it. Serialize uses no binder. Both Deserialize
 * overloads end in the stream overload, which creates a new ExpectedTypesBinder. That binder
 * builds its type set once in its constructor and checks each type name the formatter reads
 * against it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZallaRen.Analytics.Analyses.AnalysisCache
{
    public static class BinarySerializer
    {
        public static byte[] Serialize(object value)
        {
            using (var stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, value);
                // ToArray returns only the written bytes, not the stream's spare buffer capacity.
                return stream.ToArray();
            }
        }

        public static T Deserialize<T>(byte[] data)
        {
            using (var stream = new MemoryStream(data))
            {
                return Deserialize<T>(stream);
            }
        }

        public static T Deserialize<T>(Stream stream)
        {
            // Only T and the types that its serialized fields are declared with are built from the data.
            return (T)new BinaryFormatter { Binder = new ExpectedTypesBinder(typeof(T)) }.Deserialize(stream);
        }

        /// <summary>
        /// Binds the expected type, its element and generic argument types and, recursively, the declared types
        /// of the fields that the formatter writes; any other type named in the data is refused.
        /// </summary>
        private sealed class ExpectedTypesBinder : SerializationBinder
        {
            private readonly HashSet<Type> m_types = new HashSet<Type>();

            public ExpectedTypesBinder(Type type)
            {
                Add(type);
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // A name that fails to resolve yields null instead of throwing, so it meets the
                // same refusal as an unlisted type.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !m_types.Contains(type))
                {
                    throw new SerializationException("The cached data holds an unexpected type: " + typeName);
                }
                return type;
            }

            private void Add(Type type)
            {
                // Add returning false stops the recursion for types already seen, so a class with
                // a field of its own type, such as a linked node, is walked once.
                if (!m_types.Add(type))
                {
                    return;
                }
                if (type.HasElementType)
                {
                    Add(type.GetElementType());
                }
                foreach (Type argument in type.GetGenericArguments())
                {
                    Add(argument);
                }
                // Walking BaseType with DeclaredOnly visits each class's own fields once,
                // including private fields of base classes.
                for (Type declaring = type; declaring != null; declaring = declaring.BaseType)
                {
                    foreach (FieldInfo field in declaring.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsNotSerialized)
                        {
                            // Only the declared type is added, so a derived instance stored in a
                            // base-typed or interface-typed field is refused.
                            Add(field.FieldType);
                        }
                    }
                }
            }
        }
    }
}
