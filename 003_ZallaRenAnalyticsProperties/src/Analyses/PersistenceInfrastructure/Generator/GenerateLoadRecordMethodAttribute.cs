using System;

namespace ZallaRen.AnalyticsProperties.Analyses.PersistenceInfrastructure.Generator
{
    /// <summary>
    /// Marks a class whose LoadRecordFromStoreGenerated override loads its manuscript properties
    /// (including [ObservableProperty] fields marked with <see cref="ManuscriptPropertyAttribute"/>)
    /// from the store. The members stand beside each marked class in its .Generated.cs file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class GenerateLoadRecordMethodAttribute : Attribute
    {
    }
}
