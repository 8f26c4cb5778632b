/*
 * Release stage values, with None at zero and explicit numbers one to three.
 */
namespace ZallaRen.Common
{
	public enum ReleaseStage
	{
		None = 0,
		Final = 1,
		Preliminary = 2,
		Advance = 3,
	}
}
