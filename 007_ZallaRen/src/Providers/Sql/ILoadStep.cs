/*
 * Declares one step that works on a LoadContext passed in, returning nothing.
 */
namespace ZallaRen.Providers.Sql
{
  public interface ILoadStep
  {
    void Process(LoadContext context);
  }
}
