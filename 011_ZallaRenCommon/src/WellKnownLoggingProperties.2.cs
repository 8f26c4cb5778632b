/*
 * Names a logging property key whose value matches the constant's name.
 */
namespace ZallaRen.Common
{
	public static class WellKnownLoggingProperties
	{
		public const string EntityId = "EntityId";
	}
}
