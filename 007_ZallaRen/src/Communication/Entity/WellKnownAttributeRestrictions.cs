/*
 * Holds the restriction strings for well-known attributes, so code compares against constants
 * rather than repeated literals.
 */
namespace ZallaRen.Communication.Entity
{
public static class WellKnownAttributeRestrictions
{
	public const string DateTimeDate = "date";
	public const string StringJson = "json";
	public const string IntPositive = "positive";
	public const string Period = "period";
	public const string Entity = "entity";
}
}
