/*
 * Exposes a selected value and an event that carries SelectedValueChangedEventArgs.
 */
using System;
using System.Windows;

namespace ZallaRen.WpfClient.Controls;

public interface ISelectableElement
{
	object SelectedValue { get; }
	event EventHandler<SelectedValueChangedEventArgs> SelectedValueChanged;
}
