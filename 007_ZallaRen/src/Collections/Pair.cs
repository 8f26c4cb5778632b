namespace ZallaRen.Collections;

/// <summary>
/// Two values kept together; equal when both values are equal, so a pair can be a dictionary key.
/// </summary>
public sealed record Pair<TFirst, TSecond>(TFirst First, TSecond Second);

public static class Pair
{
    public static Pair<TFirst, TSecond> Create<TFirst, TSecond>(TFirst first, TSecond second) => new(first, second);
}
