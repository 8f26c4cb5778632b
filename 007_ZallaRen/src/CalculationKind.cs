namespace ZallaRen;

/// <summary>
/// Which kind of calculation is to be performed
/// </summary>
public enum CalculationKind
{
	/// <summary>
	/// do a full "announce all" calculation
	/// </summary>
	AnnounceAll,
	/// <summary>
	/// do a full "calculate all" calculation
	/// </summary>
	CalculateAll,
	/// <summary>
	/// do an "announce to target" calculation
	/// </summary>
	AnnounceToTarget,
	/// <summary>
	/// do a "calculate to target" calculation
	/// </summary>
	CalculateToTarget,
	/// <summary>
	/// first do "announce all", then do "calculate to target"
	/// </summary>
	AnnounceAllAndCalculateToTarget,
	/// <summary>
	/// a full calculation of a stored document that is refreshed (as "calculate all")
	/// </summary>
	Refresh
}
