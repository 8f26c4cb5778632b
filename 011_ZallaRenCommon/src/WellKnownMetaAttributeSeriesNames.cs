/*
 * These are const aliases, so their values are compiled into each caller; after a name in
 * WellKnownAttributeNames changes, callers built against the old value must be rebuilt to see it.
 */
namespace ZallaRen.Common
{
	/// <summary>
	/// The meta attribute names of a series under the short names that the EViews add-in uses; each is
	/// the stored name that <see cref="WellKnownAttributeNames"/> holds.
	/// </summary>
	public static class WellKnownMetaAttributeSeriesNames
	{
		public const string Class = WellKnownAttributeNames.SeriesClass;
		public const string Currency = WellKnownAttributeNames.SeriesCurrency;
		public const string DayMask = WellKnownAttributeNames.SeriesDayMask;
		/// <summary>
		/// Description maps to an entity attribute rather than a series one, as do EntityType and
		/// PrimName.
		/// </summary>
		public const string Description = WellKnownAttributeNames.EntityDescription;
		public const string EntityType = WellKnownAttributeNames.EntityType;
		public const string ForecastCutoffDate = WellKnownAttributeNames.SeriesForecastCutoffDate;
		public const string Frequency = WellKnownAttributeNames.SeriesFrequency;
		public const string IHCategory = WellKnownAttributeNames.SeriesInHouseCategory;
		public const string IHInfo = WellKnownAttributeNames.SeriesInHouseComment;
		/// <summary>
		/// The last and next release event times map to release attributes rather than series ones.
		/// </summary>
		public const string LastReleaseEventTime = WellKnownAttributeNames.ReleaseLastEvent;
		/// <summary>
		/// LastValue, LastValueDate and PreviousLastValue also map to attributes outside the series
		/// group.
		/// </summary>
		public const string LastValue = WellKnownAttributeNames.LastValue;
		public const string LastValueDate = WellKnownAttributeNames.LastValueDate;
		public const string NextReleaseEventTime = WellKnownAttributeNames.ReleaseNextEvent;
		public const string PreviousLastValue = WellKnownAttributeNames.PreviousLastValue;
		public const string PrimName = WellKnownAttributeNames.EntityPrimName;
		public const string Region = WellKnownAttributeNames.SeriesRegion;
		public const string ReleaseStage = WellKnownAttributeNames.SeriesReleaseStage;
		public const string Scale = WellKnownAttributeNames.SeriesScale;
		public const string StartDate = WellKnownAttributeNames.SeriesStartDate;
		public const string Unit = WellKnownAttributeNames.SeriesUnit;
	}
}
