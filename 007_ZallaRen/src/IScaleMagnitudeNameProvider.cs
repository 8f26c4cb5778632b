/*
 * Maps an integer scale to a display name for its magnitude.
 */
namespace ZallaRen;

public interface IScaleMagnitudeNameProvider
{
    string GetNameForScale(int scale);
}
