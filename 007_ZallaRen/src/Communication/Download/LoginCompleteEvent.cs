using ZallaRen.Services.Events;

namespace ZallaRen.Communication.Download
{
	/// <summary>
	/// Published when the user has signed in to the data server.
	/// </summary>
	public sealed class LoginCompleteEvent : EventBase<LoginCompleteEventPayload>
	{
	}

	public sealed class LoginCompleteEventPayload
	{
	}
}
