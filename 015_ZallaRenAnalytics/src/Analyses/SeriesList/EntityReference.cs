/*
 * Represents one item named in a parsed formula or list: it pairs the parse-tree node with an
 * identifier and sorts the item into document, in-house or relative kinds. Every public
 * constructor chains to the private one, which works out the list flag, variable flag, kind and
 * macro arguments from the identifier. The public constructors then add the context and their own
 * flags. Entity, Series, ProcessorResult, List and the error strings remain settable after
 * construction.
 */
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Entities;

using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.Analyses.SeriesList;

public class EntityReference
{
  private readonly bool m_isList;

  /// <summary>
  /// The identifier comes from the node's text through the explicit ItemIdentifier conversion, and
  /// there are no macro arguments.
  /// </summary>
  public EntityReference(IParseTree context, bool isMacroArgument)
    : this((ItemIdentifier)context.GetText(), null)
  {
    Context = context;
    IsMacroArgument = isMacroArgument;
  }
  public EntityReference(IParseTree context, ItemIdentifier identifier, bool fromFormula, bool isMacroArgument, EntityReference[] macroArguments = null)
    : this(identifier, macroArguments)
  {
    Context = context;
    IsMacroArgument = isMacroArgument;
    FromFormula = fromFormula;
  }
  public EntityReference(IParseTree context, ItemIdentifier identifier, IListChannelProperties listItem
    ,bool? isList = null, EntityReference[] macroArguments = null)
    : this(identifier, macroArguments)
  {
    // A supplied isList overrides the flag derived from the identifier; when it is null, the
    // derived value stands.
    if (isList.HasValue)
    {
      m_isList = isList.Value;
    }
    Context = context;
    ListItem = listItem;
    // A list must have no ListItem and a non-list must have one, so passing isList true together
    // with a listItem throws, as does a null listItem for a non-list.
    if (IsList != (ListItem == null))
    {
      throw new InvalidOperationException("List should not have ListChannelProperties.");
    }
    IsListItem = listItem != null;
  }
  private EntityReference(ItemIdentifier identifier, EntityReference[] macroArguments)
  {
    Identifier = identifier;
    m_isList = identifier.IsDocumentList || identifier.IsInHouseList;
    IsVariable = identifier.IsVariable;
    // The checks run in order: document list or series names give Document; in-house or macro
    // names, or an identifier already flagged as a list, give InHouse; anything else is Relative.
    Kind = Identifier.Name switch
    {
      { } name when ZallaRen.Common.Entities.Identifier.IsDocumentList(name) || ZallaRen.Common.Entities.Identifier.IsDocumentSeries(name) => ReferenceKind.Document,
      { } name when ZallaRen.Common.Entities.Identifier.IsInHouse(name) || ZallaRen.Common.Entities.Identifier.IsMacro(name) || IsList => ReferenceKind.InHouse,
      _ => ReferenceKind.Relative
    };
    // Null macro arguments become an empty array, so callers can enumerate them without a null
    // check.
    MacroArguments = macroArguments ?? [];
  }

  public ReferenceKind Kind { get; }
  public IParseTree Context { get; }
  public ItemIdentifier Identifier { get; }
  public bool FromFormula { get; }
  public ItemIdentifier ContextIdentifier { get; set; }
  public bool IsMacroArgument { get; }
  public bool IsList
  {
    // Any non-null error clears the list flag, and even an empty error string does so, while
    // HasError stays false for empty strings.
    get { return m_isList && AnnounceError == null && DownloadError == null; }
  }
  public bool IsVariable { get; }
  public bool IsDocumentList
  {
    get { return IsList && Kind == ReferenceKind.Document; }
  }
  public IListProperties List { get; set; }
  public IReadOnlyCollection<EntityReference> ListReferences { get; set; }
  public bool IsListItem { get; }
  public IListChannelProperties ListItem { get; }
  public string SourceId { get; set; }
  public EntityReference[] MacroArguments { get; }
  public bool IsUsingEmbeddedSeries { get; set; }
  public IEntity Entity { get; set; }
  public bool HasError
  {
    get { return !string.IsNullOrEmpty(AnnounceError) || !string.IsNullOrEmpty(DownloadError); }
  }
  public string AnnounceError { get; set; }
  public string DownloadError { get; set; }
  public ZallaRen.Common.Entities.Series Series { get; set; }
  public ProcessorResult ProcessorResult { get; set; }

  public override string ToString()
  {
    return Identifier.ToString();
  }
}
