namespace System;

/// <summary>
/// Provides the generic <see cref="Enum"/> members under one name for every target framework.
/// </summary>
public static class EnumPoly
{
    /// <summary>
    /// Converts the name or numeric value of one or more enumerated constants to an equivalent
    /// enumerated object; case matters.
    /// </summary>
    public static TEnum Parse<TEnum>(string value) where TEnum : struct, Enum => Enum.Parse<TEnum>(value);

    /// <summary>
    /// Converts the name or numeric value of one or more enumerated constants to an equivalent
    /// enumerated object; <paramref name="ignoreCase"/> tells whether case matters.
    /// </summary>
    public static TEnum Parse<TEnum>(string value, bool ignoreCase) where TEnum : struct, Enum => Enum.Parse<TEnum>(value, ignoreCase);

    /// <summary>
    /// Retrieves an array of the values of the constants in a specified enumeration.
    /// </summary>
    public static TEnum[] GetValues<TEnum>() where TEnum : struct, Enum => Enum.GetValues<TEnum>();
}
