/*
 * Declares a context that links to another context through Parent and carries a DynamicId and a
 * DynamicValue.
 */
namespace ZallaRen.Providers.Sql
{
  public interface IChildNodeLoaderContext
  {
    IChildNodeLoaderContext Parent
    {
      get;
    }

    string DynamicId
    {
      get;
    }

    object DynamicValue
    {
      get;
    }
  }
}
