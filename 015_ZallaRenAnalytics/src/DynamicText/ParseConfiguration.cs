/*
 * Mutable parsing options; the flags default to false and Culture defaults to the invariant
 * culture.
 */
using System.Globalization;

namespace ZallaRen.Analytics.DynamicText {

public sealed class ParseConfiguration {

	public bool FailFast { get; set; }
	public bool ThrowOnError { get; set; }
	public bool PopulateDescriptions { get; set; }
	public CultureInfo Culture { get; set; } = CultureInfo.InvariantCulture;
}
}
