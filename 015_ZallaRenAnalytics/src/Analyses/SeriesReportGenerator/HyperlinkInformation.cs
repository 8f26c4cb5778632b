namespace ZallaRen.Analytics.Analyses.SeriesReportGenerator;

/// <summary>
/// Contains hyperlink description, target, and tool tip.
/// </summary>
public sealed class HyperlinkInformation
{
	/// <summary>
	/// Initializes a new instance of the <see cref="HyperlinkInformation"/> class.
	/// </summary>
	/// <param name="description">User-given description that appears as the display text.</param>
	/// <param name="uri">Target of the hyperlink.</param>
	/// <param name="toolTip">Text to appear as tool tip.</param>
	public HyperlinkInformation(string description, Uri uri, string toolTip)
	{
		// Values are stored as given, with no null checks on any argument.
		Description = description;

		Uri = uri;

		ToolTip = toolTip;
	}

	/// <summary>
	/// Gets the user-given description that appears as the display text.
	/// </summary>
	/// <value>The description.</value>
	public string Description { get; }

	/// <summary>
	/// Gets the target of the hyperlink.
	/// </summary>
	/// <value>The URI.</value>
	public Uri Uri { get; }

	/// <summary>
	/// Gets the text to appear as tool tip.
	/// </summary>
	/// <value>The tool tip.</value>
	public string ToolTip { get; }

	/// <summary>
	/// Converts to string.
	/// </summary>
	/// <returns>System.String.</returns>
	public override string ToString() => this.Uri.ToString();
}
