/*
 * Bundles copied items with a WPF IDataObject.
 */
using System.Collections.Generic;
using System.Windows;

namespace ZallaRen.WpfClient.Controls;

public interface ICopySelectedItemsPayload
{
	IEnumerable<object> Items { get; }
	IDataObject DataObject { get; }
}
