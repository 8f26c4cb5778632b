namespace ZallaRen.WpfClient.Controls.Chart;

public interface IBorderSizeConsumer
{
	void UpdateBorderSize(IBorderSizeProvider provider);
}

/// <summary>
/// Border sizes are reported per consumer as a begin and end pair in logical pixels.
/// </summary>
public interface IBorderSizeProvider
{
	/// <summary>
	/// Query border size for consumer.
	/// </summary>
	/// <param name="consumer">The consumer asking for border size.</param>
	/// <returns>Border size in logical pixels.</returns>
	(double begin, double end) GetBorderSize(IBorderSizeConsumer consumer);
}
