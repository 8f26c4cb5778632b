/*
 * Covariant read-only wrapper around one Value that raises PropertyChanged.
 */
using System.ComponentModel;


namespace ZallaRen.WpfClient.Chart;

public interface IPropertyProxy<out T> : INotifyPropertyChanged
{
	T Value { get; }
}
