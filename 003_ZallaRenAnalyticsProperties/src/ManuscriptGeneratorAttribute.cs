#pragma warning disable IDE0130 // Namespace does not match folder structure

using System;

namespace ZallaRen.AnalyticsProperties {

    /// <summary>
    /// Attribute used to mark classes handled by the manuscript generator.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ManuscriptGeneratorAttribute : Attribute {
        /// <summary>
        /// Creates an instance.
        /// </summary>
        public ManuscriptGeneratorAttribute() {
        }
    }
}
