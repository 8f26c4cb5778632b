using System;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.AnalyticsProperties.Variables
{
    /// <summary>
    /// Marks a document variable class with the <see cref="VariableType"/> whose variables it holds.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class VariableMappingAttribute : Attribute
    {
        public VariableMappingAttribute(VariableType variableType)
        {
            VariableType = variableType;
        }

        public VariableType VariableType { get; }
    }
}
