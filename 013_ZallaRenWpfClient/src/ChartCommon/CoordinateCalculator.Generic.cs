namespace ZallaRen.WpfClient.ChartCommon
{
	/// <summary>
	///	Used to calculate coordinates. Derived classes (<see cref="NumberAxis"/> and <see cref="BoundaryBox"/> classes)
	///	must override abstract methods in order to implement different main  
	///	alrgorithms for handling realistic coordinates based on their properties.
	/// </summary>
	public abstract class CoordinateCalculator<TValue> where TValue : struct
	{
		/// <summary>
		/// Abstract method, must be implemented by all deriving classes.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>The coordinate for the value, after it has been trimmed of far-away regions.</returns>
		public abstract double GetPlotAreaCoordinate(TValue value);
	}
}
