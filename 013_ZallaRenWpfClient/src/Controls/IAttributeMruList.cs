/*
 * Minimal list contract: Add records a key string.
 */
using System.Windows;
using System.Windows.Controls;



namespace ZallaRen.WpfClient.Controls;

public interface IAttributeMruList
{
	void Add(string key);
}
