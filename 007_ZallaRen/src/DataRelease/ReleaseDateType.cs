/*
 * Release date kinds with explicit values 0 to 3, None being the zero default.
 */
namespace ZallaRen.DataRelease
{
    public enum ReleaseDateType
    {
        None = 0,
        Public = 1,
        Internal = 2,
        PublicWhenUpdated = 3
    }
}
