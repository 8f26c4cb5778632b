/*
 * Property change event arguments that also carry the value before and after the change, both
 * fixed at construction.
 */
using System.ComponentModel;
 
namespace ZallaRen.Common.Collections
{
    public class WithValuesPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public WithValuesPropertyChangedEventArgs(string propertyName, object oldValue, object newValue) : base(propertyName)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
 
        public object OldValue { get; }
        public object NewValue { get; }
    }
}
