/*
 * Attribute placed at most once on a property, naming a value converter and a field as strings.
 */
namespace ZallaRen.Analytics.Document
{
    using System;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class ManuscriptVariableAttribute : Attribute
    {
        public string ValueConverter { get; set; }

        public string Field { get; set; }
    }
}
