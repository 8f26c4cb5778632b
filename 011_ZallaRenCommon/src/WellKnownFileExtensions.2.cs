namespace ZallaRen.Common
{
	/// <summary>File name extensions that are recognized by Quanovel.</summary>
	public static class WellKnownFileExtensions
	{
		/// <summary>Recognized by binder-with-analysis-sandbox file system.</summary>
		public const string Quanovel = ".mbnd";

		/// <summary>Recognized by binder-with-analysis-sandbox file system.</summary>
		public const string StyleSheet = ".mbndt";

		/// <summary>Recognized by binder-with-analysis-sandbox file system.</summary>
		public const string TimeRange = ".mbtr";

		/// <summary>
		/// The comment pattern above does not cover this entry.
		/// </summary>
		public const string CalculatedSeriesDocument = ".mbndcalc";

		/// <summary>Recognized by binder-with-analysis-sandbox file system.</summary>
		public const string QuanovelPresentation = ".mbndp";

		public const string QuanovelSearchFilter = ".mbsf";

		public const string QuanovelSearchFilterGroup = ".mbsfg";

		public const string QuanovelReleaseFilterGroup = ".mbrfg";


		/// <summary>Not recognized by binder-with-analysis-sandbox file system.</summary>
		public const string Watchlist = ".mbndw";

		/// <summary>Not recognized by binder-with-analysis-sandbox file system.</summary>
		public const string Macro = ".mbndm";

		/// <summary>Not recognized by binder-with-analysis-sandbox file system.</summary>
		public const string List = ".mbndl";

		/// <summary>Not recognized by binder-with-analysis-sandbox file system.</summary>
		public const string PublishedAsset = ".mbnda";

		/// <summary>Not recognized by binder-with-analysis-sandbox file system.</summary>
		public const string ChartResource = ".mbndc";


		/// <summary>
		/// Semicolon-separated list of the main document types, for example ".mbnd;.mbndp".
		/// </summary>
		public const string DocumentExtensions = Quanovel + ";" + QuanovelPresentation;
	}
}
