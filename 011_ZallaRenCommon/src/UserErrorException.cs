using System;

namespace ZallaRen.Common
{
	/// <summary>
	/// Thrown for a fault the user can mend (a sheet, a document, a setting); its message is
	/// written for the user and shown as it is.
	/// </summary>
	public class UserErrorException : Exception
	{
		public UserErrorException(string message) : base(message)
		{
		}

		public UserErrorException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
