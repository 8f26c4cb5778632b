/*
 * Each property maps to one stored setting whose default comes from its Setting attribute and is
 * read and written through the SettingsBase GetValue and SetValue calls. Dirty checks compare the
 * current value of a setting with its original value, so a value that is changed and then changed
 * back counts as clean again. Properties with neither a setter nor a Reset method are only read by
 * this class.
 */
using System.Linq;
using ZallaRen.Settings2;

namespace ZallaRen.Communication
{
	/// <summary>
	/// The stored connector settings: the account, the proxy, the timeouts and retries, and the
	/// data server (DefaultServer, several separated by ';'). Read through
	/// <see cref="IConnectorConfiguration"/>, edited through <see cref="IEditableConnectorConfiguration"/>;
	/// a Reset method removes the stored value, so that the default applies again.
	/// </summary>
	public sealed class ConnectorConfiguration : SettingsBase, IConnectorConfiguration, IEditableConnectorConfiguration
	{
		[Setting("")]
		public string UserName
		{
			get => GetValue<string>();
			set => SetValue(value);
		}

		[Setting("")]
		public string Password
		{
			get => GetValue<string>();
			set => SetValue(value);
		}

		[Setting(ProxyUsage.Default)]
		public ProxyUsage ProxyUsage
		{
			get => GetValue<ProxyUsage>();
			set => SetValue(value);
		}

		[Setting("")]
		public string ProxyServerAddress
		{
			get => GetValue<string>();
			set => SetValue(value);
		}

		[Setting("")]
		public string ProxyUserName
		{
			get => GetValue<string>();
			set => SetValue(value);
		}

		[Setting("")]
		public string ProxyPassword
		{
			get => GetValue<string>();
			set => SetValue(value);
		}

		[Setting(false)]
		public bool UseWindowsCredentials
		{
			get => GetValue<bool>();
			set => SetValue(value);
		}

		[Setting(60)]
		public int RequestTimeout
		{
			get => GetValue<int>();
			set => SetValue(value);
		}

		public void ResetRequestTimeout() => Reset(nameof(RequestTimeout));

		/// <summary>
		/// This class never writes this value; the same holds for SecondRetryDelay,
		/// MaxTooManyRetries, MaxUrlLength and TestForServerOrder.
		/// </summary>
		[Setting(300)]
		public int LoginRequestTimeout => GetValue<int>();

		[Setting(300)]
		public int ResponseTimeout
		{
			get => GetValue<int>();
			set => SetValue(value);
		}

		[Setting(5)]
		public int RetryDelay
		{
			get => GetValue<int>();
			set => SetValue(value);
		}

		public void ResetRetryDelay() => Reset(nameof(RetryDelay));

		[Setting(300)]
		public int SecondRetryDelay => GetValue<int>();

		[Setting(5)]
		public int MaxRetries
		{
			get => GetValue<int>();
			set => SetValue(value);
		}

		public void ResetMaxRetries() => Reset(nameof(MaxRetries));

		[Setting(10)]
		public int MaxTooManyRetries => GetValue<int>();

		[Setting(6)]
		public int MaxConnections
		{
			get => GetValue<int>();
			set => SetValue(value);
		}

		public void ResetMaxConnections() => Reset(nameof(MaxConnections));

		[Setting(4)]
		public int MaxConcurrentPerType
		{
			get => GetValue<int>();
			set => SetValue(value);
		}

		public void ResetMaxConcurrentPerType() => Reset(nameof(MaxConcurrentPerType));

		[Setting(2000)]
		public int MaxUrlLength => GetValue<int>();

		[Setting(false)]
		public bool DisablePersistentCommunicationSession
		{
			get => GetValue<bool>();
			set => SetValue(value);
		}

		public void ResetDisablePersistentCommunicationSession() => Reset(nameof(DisablePersistentCommunicationSession));

		[Setting(false)]
		public bool DisableCompression
		{
			get => GetValue<bool>();
			set => SetValue(value);
		}

		public void ResetDisableCompression() => Reset(nameof(DisableCompression));

		[Setting(false)]
		public bool DisablePostCompression
		{
			get => GetValue<bool>();
			set => SetValue(value);
		}

		public void ResetDisablePostCompression() => Reset(nameof(DisablePostCompression));

		[Setting(false)]
		public bool Expect100Continue
		{
			get => GetValue<bool>();
			set => SetValue(value);
		}

		public void ResetExpect100Continue() => Reset(nameof(Expect100Continue));

		[Setting("Belnetor")]
		public string UserAgent
		{
			get => GetValue<string>();
			set => SetValue(value);
		}

		public void ResetUserAgent() => Reset(nameof(UserAgent));

		/// <summary>
		/// The data server's stand-in on this machine (stubs/DataServer, started as the README says);
		/// a stored value or the machine's fixed value names another.
		/// </summary>
		[Setting("http://127.0.0.1:5080/")]
		public string DefaultServer
		{
			get => GetValue<string>();
			set => SetValue(value);
		}

		public void ResetDefaultServer() => Reset(nameof(DefaultServer));

		/// <summary>
		/// True when either a stored value or a read-only value exists for DefaultServer, so
		/// callers can tell an explicit server from the attribute default even when both hold the
		/// same text.
		/// </summary>
		public bool IsDefaultServerAssigned() => Values.ContainsKey(nameof(DefaultServer)) || ReadOnlyValues.ContainsKey(nameof(DefaultServer));

		[Setting(IPTypeUsage.Default)]
		public IPTypeUsage IPTypeUsage
		{
			get => GetValue<IPTypeUsage>();
			set => SetValue(value);
		}

		public void ResetIPTypeUsage() => Reset(nameof(IPTypeUsage));

		[Setting(false)]
		public bool TestForServerOrder => GetValue<bool>();

		[Setting(true)]
		public bool VerifyServerCertificate
		{
			get => GetValue<bool>();
			set => SetValue(value);
		}

		public void ResetVerifyServerCertificate() => Reset(nameof(VerifyServerCertificate));

		[Setting(0)]
		public int SecurityProtocols
		{
			get => GetValue<int>();
			set => SetValue(value);
		}

		public void ResetSecurityProtocols() => Reset(nameof(SecurityProtocols));

		/// <summary>
		/// Runs IsDirty over every property in Metadata, including those that have no setter here.
		/// </summary>
		public bool IsAnyPropertyDirty => Metadata.Properties.Any(p => IsDirty(p.Name));

		/// <summary>
		/// Covers only the account; changing ProxyUserName or ProxyPassword does not set it.
		/// </summary>
		public bool AreCredentialsDirty => IsDirty(nameof(UserName)) || IsDirty(nameof(Password));

		/// <summary>
		/// The clone gets this instance's metadata, values, read-only values, read-only flag,
		/// context and registration name through Initialize, so it reads the same settings this one
		/// holds at the moment of cloning.
		/// </summary>
		public IEditableConnectorConfiguration Clone()
		{
			var clone = new ConnectorConfiguration();
			clone.Initialize(Metadata, Values, ReadOnlyValues, IsReadOnly, Context, HasAllReadOnlyValues, RegistrationName);
			return clone;
		}

		/// <summary>
		/// Resets every property in Metadata, including those this class has no public Reset method
		/// for.
		/// </summary>
		public void ResetAllToDefault()
		{
			foreach (var property in Metadata.Properties)
				Reset(property.Name);
		}

		/// <summary>
		/// Storing null is how a setting is reset; the null-forgiving operator only silences the
		/// nullable warning for passing it.
		/// </summary>
		private void Reset(string name) => SetValue<object>(null!, name);

		/// <summary>
		/// A name missing from Values or OriginalValues reads as null, so a setting absent from
		/// both is clean, and one present on one side only is dirty. The static Equals compares
		/// boxed values, so UserName set from "a" to "b" is dirty, and setting it back to "a" makes
		/// it clean.
		/// </summary>
		private bool IsDirty(string name)
		{
			Values.TryGetValue(name, out var value);
			OriginalValues.TryGetValue(name, out var original);
			return !Equals(value, original);
		}
	}
}
