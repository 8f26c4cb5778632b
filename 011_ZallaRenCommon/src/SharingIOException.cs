using System;
using System.IO;

namespace ZallaRen.Common
{
	/// <summary>
	/// Thrown when a file cannot be opened because another user or program holds it open (a
	/// sharing violation); callers report it to the user rather than as an internal error.
	/// </summary>
	public class SharingIOException : IOException
	{
		public SharingIOException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
