/*
 * Exception for a bad request, with helpers that run an async action and rewrap one chosen
 * exception type as a BadRequestException that keeps the original as its inner exception.
 */
using System;
using System.Threading.Tasks;

namespace ZallaRen.Common.Exceptions
{
	public class BadRequestException : Exception
	{
		public BadRequestException()
		{
		}

		public BadRequestException(string message) : base(message)
		{
		}

		public BadRequestException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public BadRequestException(Exception innerException) : base("A bad request was made, see inner exception.", innerException)
		{
		}
		/// <summary>
		/// Only TException and its subtypes are rewrapped, and other exceptions propagate
		/// unchanged; ConfigureAwait(false) avoids resuming on the captured context.
		/// </summary>
		public static async Task<T> ThrowOnExceptionAsync<T, TException>(Func<Task<T>> action) where TException : Exception
		{
			try
			{
				return await action().ConfigureAwait(false);
			}
			catch (TException ex)
			{
				throw new BadRequestException(ex);
			}
		}

		public static async Task ThrowOnExceptionAsync<TException>(Func<Task> action) where TException : Exception
		{
			try
			{
				await action().ConfigureAwait(false);
			}
			catch (TException ex)
			{
				throw new BadRequestException(ex);
			}
		}
	}
}
