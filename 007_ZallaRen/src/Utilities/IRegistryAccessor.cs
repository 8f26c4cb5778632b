/*
 * Declares a named root whose subkeys can be opened, optionally writable, created, deleted as a
 * tree or cleared; opened keys are disposable IRegistryKey objects.
 */
namespace ZallaRen.Utilities
{
  public interface IRegistryAccessor
  {
    string Name
    {
      get;
    }

    IRegistryKey OpenSubkey(string name);

    IRegistryKey OpenSubkey(string name, bool writable);

    IRegistryKey CreateSubkey(string name);

    void DeleteSubkeyTree(string name);

    void ClearSubkey(string name);
  }
}
