/*
 * Presents one dictionary attribute definition to COM callers as IMetadataInformation: its name,
 * texts and value type, and, where the attribute uses a value list, its listed values. Property
 * getters read straight through to the definition. The methods call the definition's asynchronous
 * lookup, sort and presentation operations and block on each with GetAwaiter().GetResult() and
 * CancellationToken.None. Values taken from the list are handed out as
 * MetadataValueInformationWrapper objects.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities;

namespace Belnetor.ComApi
{
    [Guid("364784A8-822B-4FB0-8DB8-833780FB6FB4")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IMetadataInformation))]
    public sealed class MetadataInformationWrapper : IMetadataInformation
    {
        private readonly DictionaryAttributeDefinition m_attributeDefinition;

        public MetadataInformationWrapper(DictionaryAttributeDefinition attributeDefinition)
        {
            m_attributeDefinition = attributeDefinition;
        }

        /// <summary>
        /// All members are explicit interface implementations, so they are reachable only through
        /// IMetadataInformation, not through the class type.
        /// </summary>
        string IMetadataInformation.Name
        {
            get
            {
                return m_attributeDefinition.Id;
            }
        }

        string IMetadataInformation.Description
        {
            get
            {
                return m_attributeDefinition.Description;
            }
        }

        string IMetadataInformation.Comment
        {
            get
            {
                return m_attributeDefinition.Comment;
            }
        }

        string IMetadataInformation.Restriction
        {
            get
            {
                return m_attributeDefinition.Restriction;
            }
        }

        bool IMetadataInformation.UsesValueList
        {
            get
            {
                return m_attributeDefinition.UsesValueList;
            }
        }

        bool IMetadataInformation.CanHaveMultipleValues
        {
            get
            {
                return m_attributeDefinition.CanHaveMultipleValues;
            }
        }

        bool IMetadataInformation.IsDatabaseEntity
        {
            get
            {
                return m_attributeDefinition.IsEntity;
            }
        }

        /// <summary>
        /// An array is flattened into a single list of values, and each value is rendered by the
        /// definition; anything that is not an array is rendered as one value.
        /// </summary>
        string IMetadataInformation.GetValuePresentationText(object value)
        {
            var array = value as Array;
            if (array != null)
            {
                var values = ArrayExtensions.FlattenArray<object>(array).ToList();
                // An empty array gives an empty string without consulting the definition.
                if (values.Count == 0)
                {
                    return string.Empty;
                }

                // A single value skips sorting and is rendered directly.
                if (values.Count == 1)
                {
                    return m_attributeDefinition.GetValuePresentationText(values[0], CancellationToken.None).GetAwaiter().GetResult();
                }

                // Two or more values are first put in the definition's order and then rendered
                // concurrently. WhenAll returns the texts in that same order, so three sorted
                // values a, b, c come out as "a, b, c".
                var valueArrangement = m_attributeDefinition.SortValues(values, CancellationToken.None).GetAwaiter().GetResult();
                string[] presentationValues = System.Threading.Tasks.Task.WhenAll(valueArrangement.Select(v => m_attributeDefinition.GetValuePresentationText(v, CancellationToken.None).AsTask())).GetAwaiter().GetResult();
                return string.Join(", ", presentationValues);
            }

            return m_attributeDefinition.GetValuePresentationText(value, CancellationToken.None).GetAwaiter().GetResult();
        }

        MetadataValueType IMetadataInformation.ValueType
        {
            get
            {
                // Maps the definition's TypeCode onto four value kinds. Only integer types up to
                // Int32 map to Int. Every other code, including Int64, UInt32, UInt64 and Char,
                // falls to String.
                switch (m_attributeDefinition.TypeCode)
                {
                    case TypeCode.Boolean:
                        return MetadataValueType.Bool;
                    case TypeCode.SByte:
                    case TypeCode.Byte:
                    case TypeCode.Int16:
                    case TypeCode.UInt16:
                    case TypeCode.Int32:
                        return MetadataValueType.Int;
                    case TypeCode.Single:
                    case TypeCode.Double:
                    case TypeCode.Decimal:
                        return MetadataValueType.Double;
                    case TypeCode.DateTime:
                        return MetadataValueType.Date;
                    default:
                        return MetadataValueType.String;
                }
            }
        }

        IMetadataValueInformation IMetadataInformation.GetValueInformation(object value)
        {
            // A lookup by value applies only to value-list attributes. Both failures throw
            // ArgumentOutOfRangeException naming the argument and the attribute id.
            if (!m_attributeDefinition.UsesValueList)
            {
                throw new ArgumentOutOfRangeException(nameof(value), "The attribute '" + m_attributeDefinition.Id + "' does not use a list of values");
            }

            // A null result means the value is not in the list.
            var dictionaryAttributeValue = m_attributeDefinition.TryGetValue(value, CancellationToken.None).GetAwaiter().GetResult();
            if (dictionaryAttributeValue == null)
            {
                throw new ArgumentOutOfRangeException(nameof(value), "The attribute '" + m_attributeDefinition.Id + "' does not have a value called '" + value + "'");
            }

            return new MetadataValueInformationWrapper(dictionaryAttributeValue);
        }

        /// <summary>
        /// Throws InvalidOperationException when the attribute has no value list or when listing is
        /// skipped; CanListValues tests the same two conditions, so callers can check it first.
        /// </summary>
        IMetadataValueInformation[] IMetadataInformation.ListAllValues()
        {
            if (!m_attributeDefinition.UsesValueList)
            {
                throw new InvalidOperationException("The attribute '" + m_attributeDefinition.Id + "' does not use a list of values");
            }

            if (m_attributeDefinition.AreValuesSkipped)
            {
                throw new InvalidOperationException("The attribute '" + m_attributeDefinition.Id + "' does not support listing of values");
            }

            return m_attributeDefinition.GetValueList().Select(x => new MetadataValueInformationWrapper(x)).ToArray<IMetadataValueInformation>();
        }

        bool IMetadataInformation.CanListValues
        {
            get
            {
                return m_attributeDefinition.UsesValueList && !m_attributeDefinition.AreValuesSkipped;
            }
        }

        object[] IMetadataInformation.ArrangeValues(object values)
        {
            // Converts whatever the caller passed into a list with Database.ResolveList, sorts it
            // in the definition's order and returns the result as an object array.
            var valueList = Database.ResolveList(values);
            var arrangedValues = m_attributeDefinition.SortValues(valueList, CancellationToken.None).GetAwaiter().GetResult();
            return arrangedValues.ToArray();
        }
    }
}
