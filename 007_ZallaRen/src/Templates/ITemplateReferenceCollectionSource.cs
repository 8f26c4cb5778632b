/*
 * Exposes template references as a Task property and finds a template by name; primaryNames
 * defaults to null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
namespace ZallaRen.Templates
{
  public interface ITemplateReferenceCollectionSource
  {
    Task<IReadOnlyCollection<TemplateReference>> TemplateReferencesAsync
    {
      get;
    }

    Task<TemplateResult> GetTemplateByName(string templateName, IEnumerable<string> primaryNames = null);
  }
}
