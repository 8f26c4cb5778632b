namespace ZallaRen.Common.Extensions;

/// <summary>
/// Extensions for the <see cref="Lazy{T}"/> type.
/// </summary>
public static class LazyExtensions
{
	/// <summary>
	/// Forces evaluation of <paramref name="lazy"/>.
	/// </summary>
	/// <typeparam name="T">The type of the lazy value.</typeparam>
	/// <param name="lazy">The object to evaluate.</param>
	/// <returns><paramref name="lazy"/>.</returns>
	public static Lazy<T> Force<T>(this Lazy<T> lazy)
	{
		// Reading Value runs the factory now, so later reads get the stored value without running
		// it again.
		_ = lazy.Value;
		return lazy;
	}

	/// <summary>
	/// Creates a new <see cref="Lazy{T}"/> that has already been evaluated.
	/// </summary>
	/// <typeparam name="T">The type of the lazy value.</typeparam>
	/// <param name="value">The value to present.</param>
	/// <returns>The lazy value.</returns>
	public static Lazy<T> Create<T>(T value)
	{
		Func<T> valueFactory = () => value;

		// No locking mode is needed because Force evaluates the value before the instance is
		// handed out.
		return new Lazy<T>(valueFactory, isThreadSafe: false)
			.Force();
	}
}
