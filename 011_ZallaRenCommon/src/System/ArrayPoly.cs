namespace System;

/// <summary>
/// Provides methods for manipulating arrays.
/// </summary>
public static class ArrayPoly
{
    /// <summary>
    /// Fills the array with the specified value.
    /// </summary>
    /// <typeparam name="T"> The array element type. </typeparam>
    /// <param name="array"> The array to fill. </param>
    /// <param name="value"> The value to fill the array with. </param>
    public static void Fill<T>(T[] array, T value)
    {
        // An empty array is left untouched.
        ArgumentNullExceptionEx.ThrowIfNull(array);

        // Every slot gets the same value. For a reference type that means the same object, not
        // copies.
        for (int i = 0; i < array.Length; ++i)
        {
            array[i] = value;
        }
    }
}
