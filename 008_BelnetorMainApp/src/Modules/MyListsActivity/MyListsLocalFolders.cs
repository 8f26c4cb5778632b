/*
 * Holds a mutable, initially empty list of Mri folder entries.
 */
using ZallaRen.Common;
using System.Collections.Generic;

namespace Belnetor.MainApp.Modules.MyListsActivity
{
  public class MyListsLocalFolders
  {
    public List<Mri> Folders { get; } = new List<Mri>();
  }
}
