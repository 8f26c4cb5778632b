/*
 * Holds help topic keys as string constants, here the in-house series topic.
 */
namespace Belnetor.Excel.Core
{
    public static class WellKnownHelpTopics
    {
        public const string InHouseSeries                     = "inhouseseries";
    }
}
