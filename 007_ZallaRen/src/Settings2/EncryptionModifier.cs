using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Text;
using ZallaRen.Common;
using ZallaRen.Common.Logging;

namespace ZallaRen.Settings2
{
	/// <summary>
	/// Stores a secret (a password) encrypted: the text is protected by the data protector and kept
	/// as base-64. It is local only, as the protection is bound to the user on this machine.
	/// </summary>
	public sealed class EncryptionModifier : IValueModifier
	{
		private readonly ILogger m_logger;
		private readonly IDataProtector m_dataProtector;
		private readonly IConverter m_converter;

		public EncryptionModifier(ILogger logger, IDataProtector dataProtector, IConverter converter)
		{
			m_logger = logger;
			m_dataProtector = dataProtector;
			m_converter = converter;
		}

		public bool IsLocalOnly => true;

		public Type TargetType => typeof(string);

		/// <summary>
		/// Null and the empty text stay as they are.
		/// </summary>
		public object Convert(object value)
		{
			var text = value == null ? null : (string)m_converter.ChangeType(typeof(string), value);
			if (string.IsNullOrEmpty(text))
				return text!;
			return System.Convert.ToBase64String(m_dataProtector.Protect(Encoding.UTF8.GetBytes(text)));
		}

		public bool TryConvertBack(Type sourceType, object value, [NotNullWhen(true)] out object convertedValue)
		{
			convertedValue = null!;
			if (value is not string text)
				return false;
			if (text.Length == 0)
			{
				convertedValue = text;
				return true;
			}

			try
			{
				var plain = Encoding.UTF8.GetString(m_dataProtector.Unprotect(System.Convert.FromBase64String(text)));
				return m_converter.TryChangeType(sourceType, plain, out convertedValue!);
			}
			catch (Exception ex) when (ex is FormatException || ex is CryptographicException || ex is PlatformNotSupportedException)
			{
				m_logger.LogWarning(ex, "A stored encrypted value could not be decrypted.");
				return false;
			}
		}
	}

	/// <summary>
	/// The Windows data protection of the current user.
	/// </summary>
	public sealed class ProtectedDataProtector : IDataProtector
	{
		public byte[] Protect(byte[] value) => ProtectedData.Protect(value, null, DataProtectionScope.CurrentUser);

		public byte[] Unprotect(byte[] value) => ProtectedData.Unprotect(value, null, DataProtectionScope.CurrentUser);
	}
}
