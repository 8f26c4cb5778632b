/*
 * Creates an array of count elements, each filled with value through ArrayPoly.Fill.
 */
namespace ZallaRen.Common.Utilities
{
    public static class ArrayEx
    {
        public static T[] Repeat<T>(T value, int count)
        {
            var vector = new T[count];
            ArrayPoly.Fill(vector, value);
            return vector;
        }
    }
}
