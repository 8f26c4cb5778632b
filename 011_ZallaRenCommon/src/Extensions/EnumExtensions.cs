using System.Globalization;

namespace ZallaRen.Common.Extensions;

/// <summary>
/// Extensions for the <see cref="Enum"/> type.
/// </summary>
public static class EnumExtensions
{
	/// <summary>
	/// Gets the name of an enum from its value.
	/// </summary>
	/// <typeparam name="T">The type of the enum.</typeparam>
	/// <param name="this">The enum value.</param>
	/// <returns>The name of the enum.</returns>
	/// <exception cref="ArgumentException">The value was not an existing enum.</exception>
	public static string GetName<T>(this T @this)
		where T : struct, Enum
	{
		return Enum.GetName(typeof(T), @this) ?? throw new ArgumentException("Must be a member of the enum type.", nameof(@this));
	}

	/// <summary>
	/// Expands a flags property into the individual flags.
	/// </summary>
	/// <typeparam name="T">The type of the enum.</typeparam>
	/// <param name="this">The flags value to expand.</param>
	/// <returns>The flags.</returns>
	public static IEnumerable<T> GetFlags<T>(this T @this)
		where T : struct, Enum
	{
		// Widening to long lets one bit test serve enums of different underlying integer types.
		long flagValue = Convert.ToInt64(@this, CultureInfo.InvariantCulture);
		foreach (T other in EnumPoly.GetValues<T>())
		{
			long otherValue = Convert.ToInt64(other, CultureInfo.InvariantCulture);
			// Only single-bit members are yielded: x & (x - 1) is zero exactly when one bit is
			// set, so zero and combined members are skipped (e.g. 6 & 5 = 4, so a member of 6 is
			// never returned).
			if (otherValue != 0 &&
				(otherValue & (otherValue - 1)) == 0 &&
				(flagValue & otherValue) != 0)
			{
				yield return other;
			}
		}
	}
}
