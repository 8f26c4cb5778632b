using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.Communication.Entity
{
	/// <summary>
	/// Class to that provides access to the Dictionary Attribute collection item (default: greekattrdict.xml). Takes care of parsing retrieved XML.
	/// </summary>
	public interface IDictionaryAttributeCollectionLoader
	{
		/// <summary>
		/// Download the Attribute Dictionary
		/// </summary>
		IEnumerable<DictionaryData> DownloadAttributeDictionary(string fromDate, bool skipSomeAttributeValues);

		/// <summary>
		/// Gives the delay to wait before the retry with the given number; the delay can grow as
		/// the count rises.
		/// </summary>
		int GetRetryDelay(int retryCount);

		/// <summary>
		/// The limit on download attempts for the attribute dictionary; once it is reached, further
		/// retries stop.
		/// </summary>
		int MaxRetries { get; }

		/// <summary>
		/// Customer specific handling of allowing a retry for a 
		/// stream error or not
		/// </summary>
		/// <param name="exception">exception</param>
		/// <returns>True if download to be retried, false if the client is to terminate the connection.</returns>
		bool AllowRetryForStreamError([NotNullWhen(true)] System.Exception exception);
	}
}
