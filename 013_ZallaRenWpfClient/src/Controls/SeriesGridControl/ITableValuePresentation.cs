namespace ZallaRen.WpfClient.Controls.SeriesGridControl;

/// <summary>
/// One cell of a series table: the value as text, and whether it is a forecast, a revision or an
/// error, which the cell's style shows.
/// </summary>
public interface ITableValuePresentation
{
	string Text { get; }
	bool IsForecast { get; }
	bool IsRevision { get; }
	bool IsError { get; }
}
