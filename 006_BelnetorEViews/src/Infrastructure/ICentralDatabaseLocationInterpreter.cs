/*
 * Maps a requested location name to an actual one, reporting success.
 */
namespace Belnetor.EViews.Infrastructure
{
    public interface ICentralDatabaseLocationInterpreter
    {
        bool TryInterpretLocation(string requested, out string actual);
    }
}
