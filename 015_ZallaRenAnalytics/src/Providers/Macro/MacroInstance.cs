using System.Diagnostics.CodeAnalysis;
using ZallaRen.Analytics.Providers.Macro.Instances;

namespace ZallaRen.Analytics.Providers.Macro {
	/// <summary>
	/// Represents an instance of a Macro value or result.
	/// Fundamentally it has a type and a value.
	/// The type is represented in <see cref="MacroType" /> class.  The implementor of this class can be any class.
	/// </summary>
	public abstract class MacroInstance {
		/// <summary>
		/// A macro value with a type; subclasses that hold a value override HasValue and
		/// ValueObject.
		/// </summary>
		public abstract MacroInstance ToList();

		protected MacroInstance(MacroType instanceType) => InstanceType = instanceType;

		public MacroType InstanceType { get; }

		public virtual bool HasValue => false;

		public virtual object ValueObject => throw new System.InvalidOperationException();

		public virtual int CompareTo(MacroInstance other) => throw new System.NotSupportedException();

		/// <summary>
		/// Throws InvalidCastException when HasValue is true but the instance does not implement
		/// IInstance of T.
		/// </summary>
		public bool TryUnwrap<T>([NotNullWhen(true)] out T value) {
			if (HasValue) {
				value = ((IInstance<T>)this).Value;
				return true;
			}
			// Returns false without throwing when there is no value; Unwrap throws
			// InvalidOperationException instead.
			value = default!;
			return false;
		}

		public T Unwrap<T>() {
			if (HasValue) {
				return ((IInstance<T>)this).Value;
			}
			throw new System.InvalidOperationException("No value.");
		}

		public override string ToString() => InstanceType.ToString();
	}
}
