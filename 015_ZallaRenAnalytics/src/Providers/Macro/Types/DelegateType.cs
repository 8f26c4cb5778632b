using ZallaRen.Analytics.Providers.Macro.Instances;
using ZallaRen.Communication.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
namespace ZallaRen.Analytics.Providers.Macro.Types
{
    /// <summary>
    /// Provides a type representing a delegate with a return type and a parameter list.
    /// </summary>
    /// <seealso cref="DotNetModuleType{T}" />
    public class DelegateType : DotNetModuleType<MacroMember>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateType" /> class.
        /// </summary>
        public DelegateType(MacroType returnType, IReadOnlyList<MacroType> parameters) : base("System", "Delegate")
        {
            // The parameter list is kept as given; equality and hashing later walk it in order.
            this.ReturnType = returnType;
            this.Parameters = parameters;
        }

        /// <summary>
        /// Gets the return type of the delegate.
        /// </summary>
        /// <value>
        /// The type of the return.
        /// </value>
        public MacroType ReturnType { get; }

        /// <summary>
        /// Gets the parameters for the delegate.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        public IReadOnlyList<MacroType> Parameters { get; }

        ///<inheritdoc />
        public override bool Equals(object obj)
        {
            var value = obj as DelegateType;
            // Two delegates are equal only when they have the same return type and the same
            // parameter types in the same order. Store and name play no part because every
            // delegate shares them.
            return value != null && Object.Equals(this.ReturnType, value.ReturnType) && this.Parameters.SequenceEqual(value.Parameters);
        }

        ///<inheritdoc />
        public override int GetHashCode()
        {
            // ReSharper disable once NonReadonlyMemberInGetHashCode
            var hashCode = (this.Store, this.Name, this.ReturnType).GetHashCode();
            // Null parameters are skipped in the hash, so a list with a null hashes the same as
            // that list without it. Equal lists still hash equally.
            foreach (var parameter in this.Parameters.Where(t => t != null))
            {
                // Each step multiplies by 397 and XORs, so the hash depends on order. For example,
                // (Integer, String) and (String, Integer) usually differ.
                hashCode = (hashCode * 397) ^ parameter.GetHashCode();
            }

            return hashCode;
        }

        ///<inheritdoc />
        public override string ToString()
        {
            // For example, the output reads as the base name followed by something like "<Boolean
            // (Integer, String)>".
            return $"{base.ToString()}<{this.ReturnType?.ToString()} ({string.Join(", ", this.Parameters)})>";
        }
    }
}
