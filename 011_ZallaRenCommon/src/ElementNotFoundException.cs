using System;

namespace ZallaRen.Common
{
	/// <summary>
	/// Thrown when an XML element or attribute that must be present is missing.
	/// </summary>
	public class ElementNotFoundException : Exception
	{
		public ElementNotFoundException(string message) : base(message)
		{
		}
	}
}
