using System;
using System.Collections.Generic;
using System.IO;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.ClientCommon
{
	/// <summary>
	/// Reads the client's command line: "-Embedding" (added by COM when it starts the client as an
	/// embedded server), "/user:", "/password:", "/proxyuser:" and "/proxypassword:" for automated
	/// credentials, and any other argument as a link to open (a quanovel link, its external
	/// https form, or a file).
	/// </summary>
	public sealed class CommandLineHandler
	{
		public CommandLineHandler(IEnumerable<string> args)
		{
			var links = new List<Mri>();
			foreach (var arg in args)
			{
				if (arg.Equals("-Embedding", StringComparison.OrdinalIgnoreCase) || arg.Equals("/Embedding", StringComparison.OrdinalIgnoreCase))
					InitializeAsEmbedded = true;
				else if (TryGetValue(arg, "/user:", out var userName))
					UserName = userName;
				else if (TryGetValue(arg, "/password:", out var password))
					Password = password;
				else if (TryGetValue(arg, "/proxyuser:", out var proxyUserName))
					ProxyUserName = proxyUserName;
				else if (TryGetValue(arg, "/proxypassword:", out var proxyPassword))
					ProxyPassword = proxyPassword;
				else
					links.Add(ToLink(arg));
			}

			Links = links;
		}

		public bool InitializeAsEmbedded { get; }

		public string UserName { get; }

		public string Password { get; }

		public string ProxyUserName { get; }

		public string ProxyPassword { get; }

		/// <summary>
		/// A user name alone is enough; the password may be empty.
		/// </summary>
		public bool HasCredentials => UserName != null;

		public bool HasProxyCredentials => ProxyUserName != null;

		public IReadOnlyCollection<Mri> Links { get; }

		private static bool TryGetValue(string arg, string option, out string value)
		{
			value = arg.StartsWith(option, StringComparison.OrdinalIgnoreCase) ? arg.Substring(option.Length) : null;
			return value != null;
		}

		private static Mri ToLink(string arg)
		{
			if (arg.StartsWith(Mri.QuanovelExternalBase, StringComparison.OrdinalIgnoreCase))
				return Mri.ExternalUrlToMri(arg);

			if (arg.StartsWith(Mri.MriSchemeQuanovel + Mri.SchemeDelimiter, StringComparison.OrdinalIgnoreCase))
				return new Mri(arg);

			return Mri.FromUriString(new Uri(Path.GetFullPath(arg)).AbsoluteUri, false);
		}
	}
}
