namespace System.IO;

/// <summary>
/// Provides methods for working with the <see cref="Path"/>.
/// </summary>
public static class PathPoly
{
    /// <summary>
    /// Determines whether a path is fixed to a specific drive or UNC path.
    /// </summary>
    /// <param name="path"> The path to test. </param>
    /// <returns>
    /// <see langword="true"/> if the path is fully qualified; otherwise <see langword="false"/>.
    /// </returns>
    public static bool IsPathFullyQualified(string path)
    {
        // Null throws. An empty string is partially qualified, so it returns false.
        ArgumentNullExceptionEx.ThrowIfNull(path);

        return !IsPartiallyQualified(path);
    }

    /// <summary>
    /// Examples: "C:\x" and "\\s\h" are fixed. "C:x", "\x" and "x" are partially qualified.
    /// </summary>
    internal static bool IsPartiallyQualified(string path)
    {
        if (path.Length < 2)
        {
            // It isn't fixed, it must be relative.  There is no way to specify a fixed path with
            // one character (or less).
            return true;
        }

        if (IsDirectorySeparator(path[0]))
        {
            // There is no valid way to specify a relative path with two initial slashes or
            // \? as ? isn't valid for drive relative paths and \??\ is equivalent to \\?\
            return path[1] != '?' && !IsDirectorySeparator(path[1]);
        }

        // The only way to specify a fixed path that doesn't begin with two slashes
        // is the drive, colon, slash format- i.e. C:\
        return (path.Length < 3)
            || !(path[1] == Path.VolumeSeparatorChar && IsDirectorySeparator(path[2]) && IsValidDriveChar(path[0]));
    }

    /// <summary>
    /// Either separator counts, so "C:/x" is judged like "C:\x".
    /// </summary>
    internal static bool IsDirectorySeparator(char c) =>
        c == Path.DirectorySeparatorChar || c == Path.AltDirectorySeparatorChar;

    /// <summary>
    /// ORing with 0x20 folds ASCII upper case to lower. Example: 'C' becomes 'c', and 'c' - 'a' is
    /// 2, which is within 25. Characters below 'a' wrap to large unsigned values and fail.
    /// </summary>
    internal static bool IsValidDriveChar(char value) => (uint)((value | 0x20) - 'a') <= (uint)('z' - 'a');
}
