/*
 * Wraps an exception as event arguments, exposing it read-only through Error.
 */
using System;
using ZallaRen.Common;
namespace ZallaRen.Analytics.Document {
	public class ExceptionEventArgs : EventArgs {
		public ExceptionEventArgs(Exception error) {
			this.Error=error;
		}
		public Exception Error { get; }
	}
}
