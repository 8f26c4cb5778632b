using ZallaRen.Services.Events;

namespace ZallaRen.Logging
{
	/// <summary>
	/// Published by the error service whenever its list of errors changes; the payload is unused.
	/// </summary>
	public sealed class ErrorEvent : EventBase<object?>
	{
	}
}
