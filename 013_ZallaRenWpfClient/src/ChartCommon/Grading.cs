/*
 * Holds a numeric grading value with optional label and description text.
 */
namespace ZallaRen.WpfClient.ChartCommon
{
    public record Grading(double Value, string? Text, string? Description);
}
