namespace Belnetor.MainApp.Documents;

/// <summary>
/// Defines constants for document name templates
/// </summary>
public static class WellKnownDocumentBaseNames
{
	/// <summary>
	/// Gets a value indicating the base name of an analytics documents before being numbered.
	/// </summary>
	public const string Analytics = "Document ";

	/// <summary>
	/// Gets a value indicating the base name of a browse documents before being numbered.
	/// </summary>
	public const string Browse = "Document ";

	/// <summary>
	/// Gets a value indicating the base name of a macro documents before being numbered.
	/// </summary>
	public const string Macro = "Macro";

	/// <summary>
	/// Gets a value indicating the base name of a style sheet  documents before being numbered.
	/// </summary>
	public const string StyleSheet = "New style sheet ";

	/// <summary>
	/// Gets a value indicating the base name of a macro documents before being numbered.
	/// </summary>
	public const string List = "list";

    /// <summary>
    /// Gets a value indicating the base name of an analytics template being newly created.
    /// </summary>
    public const string Templates = "New template ";
}
