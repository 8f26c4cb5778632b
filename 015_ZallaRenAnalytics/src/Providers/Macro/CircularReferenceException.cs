using System;

namespace ZallaRen.Analytics.Providers.Macro;

/// <summary>
/// A macro type that, through the types it imports, is asked to load itself again.
/// </summary>
public sealed class CircularReferenceException : Exception
{
    public CircularReferenceException(string message)
        : base(message)
    {
    }
}
