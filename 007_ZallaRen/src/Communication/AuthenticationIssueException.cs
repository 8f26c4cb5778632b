using System;

namespace ZallaRen.Communication
{
	/// <summary>
	/// Signing in needs the user: the hint tells where the issue is (the account, the proxy, the network).
	/// </summary>
	public sealed class AuthenticationIssueException : Exception
	{
		public AuthenticationIssueException(AuthenticationIssueHint hint, string message, Exception innerException)
			: base(message, innerException)
		{
			Hint = hint;
		}

		public AuthenticationIssueHint Hint { get; }
	}
}
