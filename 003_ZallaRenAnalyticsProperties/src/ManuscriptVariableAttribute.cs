using System;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// An emperical test and specification of a <see cref="ManuscriptVariableAttribute"/> annotation handler for use with
    /// sample analytics services interfaces used in tandom with
    /// <see cref="AnalysisComponentGroup"/> anlysis services within the analysis manuscript heirarchy. The
    /// purpose of declaring a property with this attribute is: to limit the amount of code required to manage
    /// strongly-typed connections to individual sample and analysis services which can have differing system
    /// dependencies and therefor different requirements for the specification of usernames, passwords, certificates,
    /// and more.
    /// </summary>
    /// <summary>
    /// <para>
    /// <inheritdoc cref="ManuscriptPropertyAttribute" path="/summary"/>
    /// </para>
    /// <para>
    /// The Value of this attribute specifies a default value and/or key-agnostic description of the
    /// property such that it appears generically in UI notation layer.
    /// </para>
    /// <para>
    /// RUNTIME BEHAVIOR:<br/>
    /// When values that are templated in the internal analysis notation,
    /// such as the integer literal value 
    /// when a key/value pair assignment in the notation reads <c>"PropertyName":"{integerValue*3+1}"</c>,
    /// the notation is evaluated any replaced with the actual value at runtime.
    /// </para>
    /// <para>
    /// If the <see cref="ValueConverter"/> key name matches any key in the <see cref="ManuscriptPropertiesBase.ManuscriptPropertyStore"/>,
    /// this an attempt will be made to place an analysis variable under that <c>key</c> 
    /// </para>
    /// <para>
    /// UI GENERATION:<br/>
    /// When an analysis and/or procedure definition is generated into a UI, several factors will help determine how
    /// the declared property appears to a subject matter expert.
    /// </para>
    /// </summary>
    /// <inheritdoc cref="ManuscriptPropertyAttribute"/>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class ManuscriptVariableAttribute : Attribute
    {
        /// <summary>
        /// For some sample analytics services these value must match the <see cref="DocumentVariable.Name"/> value
        /// assocated with a <see cref="DocumentVariable"/> value contained in <see cref="IVariableSampleAnalyticsService.Variables"/>, otherwise an exception may be thrown by the underlying implementation.
        /// </summary>
        public string ValueConverter { get; set; }

        /// <summary>
        /// When specifying a <see cref="ValueConverter"/> this property may be used to define a <see cref="Microsoft.CSharp.RuntimeBinder.DynamicMetaObjectBinder"/> property lookup explicitly by <see cref="Type.FullName"/>
        /// in forms like <c>[NamespaceName.ClassName.ParentClassName..SomedObject].ProperyPath0.PropertyPath1....PropertyPathN</c>.
        /// </summary>
        public string Field { get; set; }
    }
}
