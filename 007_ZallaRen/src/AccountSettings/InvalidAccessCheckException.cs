/*
 * Exception for failed access checks, with the usual three constructors so it can carry a message
 * and an inner exception.
 */
using System;

namespace ZallaRen.AccountSettings;

public class InvalidAccessCheckException : Exception
{
	public InvalidAccessCheckException() { }
	public InvalidAccessCheckException(string message) : base(message) { }
	public InvalidAccessCheckException(string message, Exception innerException) : base(message, innerException) { }
}
