using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Linq;
using ZallaRen.Browse.Actions;

namespace ZallaRen.Templates
{
    /// <summary>
    /// A template of the inventory: where its document is (Source) and what it is for.
    /// </summary>
    public sealed class TemplateReference
    {
        public TemplateReference(TemplateDefinition definition, string source)
        {
            Definition = definition;
            Source = source;
        }

        public TemplateDefinition Definition { get; }

        /// <summary>
        /// The file of the template's document.
        /// </summary>
        public string Source { get; }
    }

    /// <summary>
    /// What a template is for: its name and description, the action group it is offered under and
    /// its importance there, its usages and output, its parameter, and the entities it applies to.
    /// </summary>
    public sealed class TemplateDefinition
    {
        public static readonly XNamespace XmlNamespace = "http://schemas.garderen.eu/2009/templatedefinition";

        public TemplateDefinition(string name, string description, string group, int importance, IntendedUsages intendedUsages, OutputType output,
            TemplateParameter parameter, MetaMatcher matcher)
        {
            Name = name;
            Description = description;
            Group = group;
            Importance = importance;
            IntendedUsages = intendedUsages;
            Output = output;
            Parameter = parameter;
            Matcher = matcher;
        }

        public string Name { get; }

        public string Description { get; }

        public string Group { get; }

        public int Importance { get; }

        public IntendedUsages IntendedUsages { get; }

        public OutputType Output { get; }

        public TemplateParameter Parameter { get; }

        public MetaMatcher Matcher { get; }

        /// <summary>
        /// Reads a TemplateDefinition element; Name and Parameter are required, a definition
        /// without a MetaMatcher applies to every entity.
        /// </summary>
        public static TemplateDefinition FromXml(XElement element)
        {
            var parameter = element.Element(XmlNamespace + "Parameter") ?? throw new InvalidDataException("The template definition has no parameter.");
            var matcher = element.Element(XName.Get("MetaMatcher", MetaMatcher.Namespace));
            return new TemplateDefinition(
                (string?)element.Element(XmlNamespace + "Name") ?? throw new InvalidDataException("The template definition has no name."),
                (string?)element.Element(XmlNamespace + "Description") ?? string.Empty,
                (string?)element.Element(XmlNamespace + "Group") ?? string.Empty,
                (int?)element.Element(XmlNamespace + "Importance") ?? 0,
                Enum.Parse<IntendedUsages>((string?)element.Element(XmlNamespace + "IntendedUsages") ?? nameof(IntendedUsages.Analysis)),
                Enum.Parse<OutputType>((string?)element.Element(XmlNamespace + "Output") ?? nameof(OutputType.Chart)),
                new TemplateParameter(
                    (string?)parameter.Element(XmlNamespace + "Name") ?? string.Empty,
                    (string?)parameter.Element(XmlNamespace + "Description") ?? string.Empty,
                    (bool?)parameter.Element(XmlNamespace + "Multiple") ?? false),
                matcher == null ? new MetaMatcher() : (MetaMatcher)new DataContractSerializer(typeof(MetaMatcher)).ReadObject(matcher.CreateReader())!);
        }
    }

    /// <summary>
    /// The entities that a template takes: one, or several when Multiple.
    /// </summary>
    public sealed record TemplateParameter(string Name, string Description, bool Multiple);

    /// <summary>
    /// A template looked up by name, with the entities of the given names that it applies to;
    /// Reference is null for an unknown name.
    /// </summary>
    public sealed record TemplateResult(TemplateReference? Reference, System.Collections.Generic.IReadOnlyList<Common.Entities.IEntity> Entities);
}
