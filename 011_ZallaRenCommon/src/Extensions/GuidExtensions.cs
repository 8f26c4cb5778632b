namespace ZallaRen.Common.Extensions;

/// <summary>Extensions for <see cref="Guid"/>.</summary>
public static class GuidExtensions
{
	/// <summary>Determines whether the current <see cref="Guid" /> instance equals the empty value.</summary>
	/// <param name="this">The <see cref="Guid" /> instance.</param>
	/// <returns>true if the other parameter is equal to the current value; otherwise, false.</returns>
	public static bool IsEmpty(this Guid @this)
		=> @this == Guid.Empty;
}
