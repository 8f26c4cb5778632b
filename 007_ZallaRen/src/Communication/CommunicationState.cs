using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Settings2;

namespace ZallaRen.Communication
{
	/// <summary>
	/// What the client keeps between runs about its conversation with the data server: the server
	/// chosen and the list it was chosen from (fixed when the machine's settings give it), and what
	/// the server told of the user.
	/// </summary>
	public sealed class CommunicationState : SettingsBase, ICommunicationState
	{
		[Setting("")]
		public string PreferredServer
		{
			get => GetValue<string>();
			set => SetValue(value);
		}

		[Setting]
		public DateTime TimeForLastServerSelection
		{
			get => GetValue<DateTime?>() ?? default;
			set => SetValue(value);
		}

		[Setting("")]
		public string Department
		{
			get => GetValue<string>();
			set => SetValue(value);
		}

		[Setting(new string[0])]
		public IEnumerable<string> ServerList
		{
			get => GetValue<IEnumerable<string>>();
			set => SetValue(value?.ToArray());
		}

		public bool IsFixedServerList => ReadOnlyValues.ContainsKey(nameof(ServerList));

		[Setting(new string[0])]
		public IEnumerable<string> UserRoles
		{
			get => GetValue<IEnumerable<string>>();
			set => SetValue(value?.ToArray());
		}

		[Setting(new string[0])]
		public IEnumerable<string> UserGroups
		{
			get => GetValue<IEnumerable<string>>();
			set => SetValue(value?.ToArray());
		}

		[Setting("")]
		public string UserFullName
		{
			get => GetValue<string>();
			set => SetValue(value);
		}

		[Setting(0)]
		public int GkUserId
		{
			get => GetValue<int>();
			set => SetValue(value);
		}

		[Setting("")]
		public string UserTracker
		{
			get => GetValue<string>();
			set => SetValue(value);
		}

		[Setting("")]
		public string EscapedServiceName
		{
			get => GetValue<string>();
			set => SetValue(value);
		}

		[Setting]
		public DateTime TimeForLastServerOrderTest
		{
			get => GetValue<DateTime?>() ?? default;
			set => SetValue(value);
		}

		[Setting("")]
		public string LastCertificateThumbnail
		{
			get => GetValue<string>();
			set => SetValue(value);
		}

		/// <summary>
		/// Counted while this run tests the order of the servers; not stored.
		/// </summary>
		public IDictionary<string, int> OrderTestServerFailCount { get; } = new Dictionary<string, int>();
	}
}
