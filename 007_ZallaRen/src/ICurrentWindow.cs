using System;

namespace ZallaRen;

/// <summary>
/// Defines a representation of a current window in an application.
/// </summary>
public interface ICurrentWindow
{
	/// <summary>
	/// Gets the handle of a window in which the application is currently running.
	/// </summary>
	IntPtr Handle { get; }
}
