using System.Collections.Generic;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// Interface defining how a SeriesListReplacementDefinition can be defined
	/// </summary>
	public interface ISeriesListReplacementDefinition
	{
		/// <summary>
		/// Gets the transaction description to use when replacing codes
		/// </summary>
		/// <returns>Transaction description</returns>
		string TransactionDescription { get; }

		/// <summary>
		/// Gets a value indicating whether replacement backups are properly marked as duplicates
		/// </summary>
		/// <returns>Whether backups should be created/treated as duplicates</returns>
		bool CreateDuplicatesOfReplacements { get; }

		/// <summary>
		/// Gets a list of replacement pairs to manage a single replacement operation
		/// </summary>
		/// <remarks>
		/// Each pair is represented as a double string tuple (Tuple&lt;string, string&gt;) with item1
		/// representing the replaced code and item2 representing the code to use for replacement
		/// </remarks>
		/// <returns>List of tuples (Tuple&lt;string, string&gt;) to manage replacements</returns>
		List<System.Tuple<string, string>> Replacements { get; }

		/// <summary>
		/// Gets a map of code replacements such that when we encounter a code, we can replace it
		/// </summary>
		IReadOnlyDictionary<string, string> CodeReplacementMap { get; }

		/// <summary>
		/// Gets an immutable collection of series IDs to use to limit who and where the replacements are applied
		/// </summary>
		/// <remarks>
		/// A null value is considered when all are to be replaced, otherwise only in series specified in the collection
		/// </remarks>
		/// <returns>Collection of string, or null</returns>
		IReadOnlyCollection<string>? ChannelsIds { get; }
	}
}
