using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Report
{
    /// <summary>
    /// The name and type of an entity that a report cell refers to.
    /// </summary>
    internal sealed record EntityIdentifier(string PrimaryName, string EntityType) : IEntityIdentifier;
}
