namespace ZallaRen.Templates
{
  /// <summary>
  /// Decides whether a program offers a template; a program registers its filters, and a template
  /// must pass all of them.
  /// </summary>
  public interface ITemplateDefinitionFilter
  {
    bool IsMatch(TemplateDefinition definition);
  }
}
