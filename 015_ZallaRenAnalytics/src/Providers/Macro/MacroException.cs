using System;

namespace ZallaRen.Analytics.Providers.Macro;

/// <summary>
/// An error while running a macro: the message of the macro's own error statement, or a value that
/// is missing where the macro needs one.
/// </summary>
public sealed class MacroException : Exception
{
    public MacroException(string message)
        : base(message)
    {
    }
}
