using System;

namespace Belnetor.Excel.Core.Modules.InHouse
{
    /// <summary>
    /// Describes one cell of an in-house template: its name, an optional attribute mapping, a
    /// default, the expected type and whether a value may be left out.
    /// </summary>
    public sealed class InHouseTemplateCell
    {
        public InHouseTemplateCell(string name, string attributeName, string defaultValue, TypeCode dataType, bool optional)
        {
            Name = name;
            AttributeName = attributeName;
            DataType = dataType;
            Optional = optional;
            DefaultValue = defaultValue;
        }

        /// <summary>
        /// Cell name e.g "Country"
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// This cell is an attribute cell if the property is of a supported type other than text 
        /// For example "Country" => "Country.Key" or "Currency" => "Metadata.Currency"
        /// </summary>
        public string AttributeName { get; }

        /// <summary>
        /// Indicates if this cell is a "Attribute" cell (Country or Currency) or just a normal cell
        /// </summary>
        public bool IsAttributeCell => !string.IsNullOrEmpty(AttributeName);

        /// <summary>
        /// Default value for this cell. Can be null if there's no value.
        /// </summary>
        public string DefaultValue { get; }

        /// <summary>
        /// Type the cell's value is expected to have; attribute-ness is decided by AttributeName
        /// alone, not by this.
        /// </summary>
        public TypeCode DataType { get; }

        /// <summary>
        /// Is a value required in this cell?
        /// </summary>
        public bool Optional { get; }
    }
}
