using System;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    /// <summary>
    /// Names a manuscript record type: its identifier, display name and description, where its
    /// documentation stands and, for a record set, the record type, the collection type and the
    /// property that holds the records.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class AnalysisIdentityAttribute : Attribute
    {
        public AnalysisIdentityAttribute(string name, string displayName, string description)
        {
            Name = name;
            DisplayName = displayName;
            Description = description;
        }

        public string Name { get; }

        public string DisplayName { get; }

        public string Description { get; }

        /// <summary>
        /// Resource name of the documentation page.
        /// </summary>
        public string? NamespaceResourceId { get; set; }

        public string? Version { get; set; }

        public Type? RecordType { get; set; }

        public Type? RecordSetType { get; set; }

        public string? RecordPropertyName { get; set; }
    }
}
