/*
 * Holds one flag, fixed at construction, exposed as UseOnStartup through
 * IUseDbLanguageAccessorOnStartup.
 */
namespace ZallaRen.Common.Utilities
{
    public class UseDbLanguageAccessorOnStartup : IUseDbLanguageAccessorOnStartup
    {
        public UseDbLanguageAccessorOnStartup(bool useOnStartup)
        {
            UseOnStartup = useOnStartup;
        }

        public bool UseOnStartup { get; }
    }
}
