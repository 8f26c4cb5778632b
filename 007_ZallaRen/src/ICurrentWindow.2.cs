using System;

namespace ZallaRen;

/// <summary>
///     Currently focused window (the topmost window for the current process).
/// </summary>
public interface ICurrentWindow
{
    /// <summary>
    ///     Get the currently focused window handle, or null.
    /// </summary>
    IntPtr Handle { get; }
}
