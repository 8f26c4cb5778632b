/*
 * Hands out one shared boxed object for each bool value, so boxing through Box allocates nothing
 * new.
 */
namespace ZallaRen.Common.Utilities
{
    public static class BooleanBoxes
    {
        public static readonly object TrueBox = true;

        public static readonly object FalseBox = false;

        public static object Box(bool value)
        {
            return value ? TrueBox : FalseBox;
        }
    }
}
