/*
 * Declares loading every TemplateReference asynchronously as a read-only collection.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.Templates
{
  public interface ITemplateInventoryLoader
  {
    Task<IReadOnlyCollection<TemplateReference>> Load();
  }
}
