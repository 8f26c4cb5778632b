using System;

namespace ZallaRen.AnalyticsProperties.Analyses.PersistenceInfrastructure.Generator
{
    /// <summary>
    /// Marks a class that registers its ApplyVariablesGenerated method with
    /// <see cref="ManuscriptUtilities.RegisterApplyVariables{T}"/> in its static constructor. The
    /// members stand beside each marked class in its .Generated.cs file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class GenerateApplyVariablesMethodAttribute : Attribute
    {
        /// <summary>
        /// Whether the generated method leaves out the properties that hold their default value.
        /// </summary>
        public bool GenerateOnlyNonDefaultProperties { get; set; } = true;
    }
}
