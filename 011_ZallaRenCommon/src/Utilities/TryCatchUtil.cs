/*
 * Declares an empty class with no members.
 */
namespace ZallaRen.Common.Utilities
{
    public class TryCatchUtil
    {
    }
}
