/*
 * Carries a property name plus its previous and new values, so PropertyChanged handlers can see
 * both sides of the change.
 */
using System.ComponentModel;

namespace ZallaRen.ComponentModel {
	public class WithValuesPropertyChangedEventArgs : PropertyChangedEventArgs {
		public WithValuesPropertyChangedEventArgs(string propertyName, object oldValue, object newValue)
			: base(propertyName) {
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}
		public object OldValue { get; }
		public object NewValue { get; }
	}
}
