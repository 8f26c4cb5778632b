/*
 * Lists the two font units, pixel and point, as enumeration values.
 */
namespace ZallaRen.Analytics
{
	public enum FontUnit{ Pixel, Point };
}
