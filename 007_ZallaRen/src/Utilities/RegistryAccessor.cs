using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace ZallaRen.Utilities
{
	/// <summary>
	/// IRegistryAccessor on one key of a registry hive: subkey names are relative to that key, and
	/// the empty name is the key itself.
	/// </summary>
	public sealed class RegistryAccessor : IRegistryAccessor
	{
		private readonly RegistryHive m_hive;

		public RegistryAccessor(RegistryHive hive, string rootKey)
		{
			m_hive = hive;
			Name = rootKey ?? throw new ArgumentNullException(nameof(rootKey));
		}

		public string Name { get; }

		public IRegistryKey OpenSubkey(string name) => OpenSubkey(name, false);

		/// <summary>
		/// Returns null when the key does not exist.
		/// </summary>
		public IRegistryKey OpenSubkey(string name, bool writable)
		{
			using var baseKey = OpenBaseKey();
			var key = baseKey.OpenSubKey(PathOf(name), writable);
			return key == null ? null! : new RegistryKeyAdapter(key);
		}

		public IRegistryKey CreateSubkey(string name)
		{
			using var baseKey = OpenBaseKey();
			return new RegistryKeyAdapter(baseKey.CreateSubKey(PathOf(name), true));
		}

		/// <summary>
		/// Deletes the key with all below it; a missing key is no error.
		/// </summary>
		public void DeleteSubkeyTree(string name)
		{
			using var baseKey = OpenBaseKey();
			baseKey.DeleteSubKeyTree(PathOf(name), false);
		}

		/// <summary>
		/// Leaves the key in place, without values or subkeys.
		/// </summary>
		public void ClearSubkey(string name)
		{
			using var baseKey = OpenBaseKey();
			using var key = baseKey.OpenSubKey(PathOf(name), true);
			if (key == null)
				return;
			foreach (var subkey in key.GetSubKeyNames())
				key.DeleteSubKeyTree(subkey, false);
			foreach (var value in key.GetValueNames())
				key.DeleteValue(value, false);
		}

		private RegistryKey OpenBaseKey() => RegistryKey.OpenBaseKey(m_hive, RegistryView.Default);

		private string PathOf(string name) => string.IsNullOrEmpty(name) ? Name : Name + "\\" + name;

		private sealed class RegistryKeyAdapter : IRegistryKey
		{
			private readonly RegistryKey m_key;

			public RegistryKeyAdapter(RegistryKey key) => m_key = key;

			public object GetValue(string name) => m_key.GetValue(name)!;

			public void SetValue(string name, object value) => m_key.SetValue(name, value);

			public void DeleteValue(string name) => m_key.DeleteValue(name, false);

			public IEnumerable<string> ValueNames => m_key.GetValueNames();

			public void ClearValues()
			{
				foreach (var value in m_key.GetValueNames())
					m_key.DeleteValue(value, false);
			}

			public void Dispose() => m_key.Dispose();
		}
	}
}
