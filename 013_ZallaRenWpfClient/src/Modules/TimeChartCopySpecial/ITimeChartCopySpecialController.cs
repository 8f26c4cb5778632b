/*
 * Turns copy-special arguments for a time chart into a TimeChartCopySpecialInstruction.
 */
namespace ZallaRen.WpfClient.Modules.TimeChartCopySpecial
{
    public interface ITimeChartCopySpecialController
    {
        TimeChartCopySpecialInstruction GetCopySpecialInstruction(TimeChartCopySpecialControllerArgs args);
    }
}
