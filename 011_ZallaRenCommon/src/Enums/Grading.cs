/*
 * Value-equality record that holds a numeric value with a display text and a description.
 */
namespace ZallaRen.Common.Enums
{
	public record Grading(double Value, string Text, string Description);
}
