/*
 * Exposes one entity's metadata attribute collection to COM clients, adjusting values on the way
 * out and checking them on the way in. Reads pass the name through FixCompatibleName and then
 * rework stored values: non-local DateTimes become local time, StringWithTranslation becomes its
 * English text, and DayMask goes through MaybeConvertDayMask. Writes go the other way: AddValue
 * looks the name up in the attribute dictionary, flattens arrays, converts each item with
 * ConvertValue, checks count and value-list rules, and then adds to the collection. The title is
 * computed from the EntityType attribute on first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ZallaRen;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities;

namespace Belnetor.ComApi
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IMetadata))]
    [Guid("164062E7-6B84-45AE-BDE3-91E298726B52")]
    public sealed class MetadataWrapper : IMetadata
    {
        private readonly MetaAttributeCollection m_metaAttributes;
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly IConverter m_converter;
        /// <summary>
        /// A Lazy built from only a factory runs GetTitle at most once, even under concurrent
        /// reads, so the title is fixed from then on and later AddValue calls do not change it.
        /// </summary>
        private readonly Lazy<string> m_title;

        public MetadataWrapper(MetaAttributeCollection metaAttributes, IDictionaryAttributeCollectionSource attributeCollectionSource, ITitleGenerator titleGenerator, IConverter converter)
        {
            m_attributeCollectionSource = attributeCollectionSource;
            m_metaAttributes = metaAttributes;
            m_titleGenerator = titleGenerator;
            m_converter = converter;
            m_title = new Lazy<string>(GetTitle);
        }

        public MetaAttributeCollection MetaAttributeCollection
        {
            get { return m_metaAttributes; }
        }

        public string Title
        {
            get { return m_title.Value; }
        }

        /// <summary>
        /// Returns null when the attribute is absent. A Utc or Unspecified DateTime is returned
        /// converted to local time and skips the later checks; a Local one falls through unchanged.
        /// </summary>
        object IMetadata.GetFirstValue(string name)
        {
            name = FixCompatibleName(name);
            object value;
            if (!m_metaAttributes.TryGetFirstValue(name, out value))
            {
                return null;
            }

            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                if (date.Kind != DateTimeKind.Local)
                {
                    return date.ToLocalTime();
                }
            }

            if (value is StringWithTranslation)
            {
                return ((StringWithTranslation)value).English;
            }

            if (name == "DayMask")
            {
                return MaybeConvertDayMask(value);
            }

            return value;
        }

        object[] IMetadata.GetValues(string name)
        {
            name = FixCompatibleName(name);
            List<object> values;
            if (!m_metaAttributes.TryGetValues(name, out values))
            {
                return Array.Empty<object>();
            }

            if (name == "DayMask")
            {
                return new[] {MaybeConvertDayMask(values[0])};
            }

            // The list from TryGetValues is copied before its first change, so stored values are
            // not rewritten here; if nothing needs converting, no copy is made before the final
            // ToArray.
            bool haveConverted = false;
            for (int i = 0; i < values.Count; i++)
            {
                object value = values[i];
                if (value is DateTime)
                {
                    DateTime date = (DateTime)value;
                    if (date.Kind != DateTimeKind.Local)
                    {
                        if (!haveConverted)
                        {
                            values = values.ToList();
                            haveConverted = true;
                        }

                        values[i] = date.ToLocalTime();
                    }
                }

                if (values[i] is StringWithTranslation)
                {
                    if (!haveConverted)
                    {
                        values = values.ToList();
                        haveConverted = true;
                    }

                    // A null English text becomes an empty string here, whereas GetFirstValue
                    // returns it as null.
                    values[i] = ((StringWithTranslation)values[i]).English ?? string.Empty;
                }
            }

            return values.ToArray();
        }

        /// <summary>
        /// Decides by the PrimName attribute of the same collection: when Identifier.IsInHouse
        /// rejects it, the value is unboxed as int and mapped through WeekDaysConverter; otherwise
        /// it is returned as stored.
        /// </summary>
        private object MaybeConvertDayMask(object value)
        {
            string primName = m_metaAttributes.GetFirstValue<string>("PrimName");
            if (!Identifier.IsInHouse(primName))
            {
                // The daymask is stored in a bit representation on the server, but it
                // is presented on the client and via the API as a WeekDays enum.
                return WeekDaysConverter.FromServerFormat((int) value);
            }

            return value;
        }

        /// <summary>
        /// Builds an N-by-2 array of dictionary Id and Description, with one row per stored
        /// attribute that has a dictionary definition and is not hidden by
        /// Database.IsReallyHiddenFromClient. Keys with no definition are left out, and with no
        /// rows the result is a 0-by-2 array.
        /// </summary>
        string[,] IMetadata.ListNames()
        {
            var pairs = new List<Pair<string, string>>();
            IDictionaryAttributeCollection attributeCollection = m_attributeCollectionSource.AttributeCollection;
            foreach (KeyValuePair<string, List<object>> keyValuePair in m_metaAttributes)
            {
                DictionaryAttributeDefinition attributeDefinition;
                if (attributeCollection.TryGetValue(keyValuePair.Key, out attributeDefinition) && !Database.IsReallyHiddenFromClient(attributeDefinition))
                {
                    pairs.Add(Pair.Create(attributeDefinition.Id, attributeDefinition.Description));
                }
            }

            int count = pairs.Count;
            string[,] result = new string[count, 2];
            for (int i = 0; i < count; i++)
            {
                Pair<string, string> pair = pairs[i];
                result[i, 0] = pair.First;
                result[i, 1] = pair.Second;
            }

            return result;
        }

        bool IMetadata.IsReadonly
        {
            get { return m_metaAttributes.IsReadOnly; }
        }

        /// <summary>
        /// Name, read-only flag and dictionary lookup are checked first, then every item is
        /// converted, and only then are count and value-list rules applied, so a conversion failure
        /// is reported before a count error.
        /// </summary>
        void IMetadata.AddValue(string name, object value)
        {
            ArgumentExceptionEx.ThrowIfNullOrEmpty(name, nameof(name));

            if (m_metaAttributes.IsReadOnly)
            {
                throw new InvalidOperationException("The metadata collection is readonly");
            }

            DictionaryAttributeDefinition attributeDefinition;
            if (!m_attributeCollectionSource.AttributeCollection.TryGetValue(name, out attributeDefinition))
            {
                throw new InvalidOperationException("Unknown metadata name '" + name + "'");
            }

            Array array = value as Array;
            // An array argument is flattened into a list; any non-array value becomes a one-item
            // list.
            var values = array?.FlattenArray<object>().ToList() ?? new List<object> { value };
            var convertedValues = values.Select(x => ConvertValue(x, attributeDefinition.TypeCode, attributeDefinition.Restriction)).ToList();
            // Only an empty array reaches this, since a non-array value always gives one item.
            if (convertedValues.Count == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(value), "There must be one or more values");
            }

            if (convertedValues.Count > 1 && !attributeDefinition.CanHaveMultipleValues)
            {
                throw new ArgumentOutOfRangeException(nameof(value), "There can only be one value of this type.");
            }

            // Each converted item must resolve through the definition's value list; the lookup is
            // waited on synchronously, and a null result means the value is unknown.
            if (attributeDefinition.UsesValueList)
            {
                foreach (object item in convertedValues)
                {
                    if (attributeDefinition.TryGetValue(item).GetAwaiter().GetResult() == null)
                    {
                        throw new ArgumentOutOfRangeException(nameof(value), "Unknown value '" + item + "'");
                    }
                }
            }

            // Line breaks in the first value of these two attributes become spaces, so "a\r\nb\nc"
            // is stored as "a b c"; "\r\n" is replaced first so it gives one space, not two.
            if ((name == "Description" ||
                 name == "FullDescription"))
            {
                string str = (string) convertedValues[0];
                str = str.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
                convertedValues[0] = str;
            }

            // Nothing is added until every check has passed, so a rejected call leaves the
            // collection unchanged.
            m_metaAttributes.Add(name, convertedValues);
        }

        /// <summary>
        /// Only the two read methods use this mapping; AddValue and HideValue take names as given.
        /// </summary>
        private static string FixCompatibleName(string name)
        {
            if ((name == "RevisionTimestamp"))
            {
                return "RevisionTimeStamp";
            }

            return name;
        }

        /// <summary>
        /// A double bound for a DateTime attribute is read as a MATLAB serial date and returned
        /// straight from Database.FromMatlabDate, skipping ChangeType and the UTC step below.
        /// </summary>
        private object ConvertValue(object rawValue, TypeCode typeCode, string restriction)
        {
            if (typeCode == TypeCode.DateTime && rawValue is double)
            {
                double matlabDate = (double) rawValue;
                return Database.FromMatlabDate(matlabDate);
            }

            object result = m_converter.ChangeType(typeCode, rawValue);
            if (result == null)
            {
                throw new InvalidOperationException("Failed to convert: " + rawValue + " to " + typeCode);
            }

            if (result is DateTime)
            {
                DateTime dt = (DateTime)result;

                // Unless the restriction is exactly "date", DateTimes are stored in UTC;
                // ToUniversalTime treats Unspecified as local time, and GetFirstValue converts
                // back to local on read.
                if (restriction != "date")
                {
                    return dt.ToUniversalTime();
                }
            }

            return result;
        }

        void IMetadata.HideValue(string name)
        {
            ArgumentExceptionEx.ThrowIfNullOrEmpty(name, nameof(name));

            if (m_metaAttributes.IsReadOnly)
            {
                throw new InvalidOperationException("The metadata collection is readonly");
            }

            DictionaryAttributeDefinition attributeDefinition;
            if (!m_attributeCollectionSource.AttributeCollection.TryGetValue(name, out attributeDefinition))
            {
                throw new InvalidOperationException("Unknown metadata name '" + name + "'");
            }

            m_metaAttributes.Hide(name);
        }

        /// <summary>
        /// With no EntityType attribute the title is empty; otherwise the generator's task is
        /// waited on synchronously, with null as its third argument and no cancellation.
        /// </summary>
        private string GetTitle()
        {
            string entityType;
            if (!m_metaAttributes.TryGetFirstValue("EntityType", out entityType))
            {
                return string.Empty;
            }

            return m_titleGenerator.GetTitleForEntity(entityType, m_metaAttributes, null, CancellationToken.None).GetAwaiter().GetResult();
        }
    }
}
