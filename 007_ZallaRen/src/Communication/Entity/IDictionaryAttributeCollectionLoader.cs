using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication.Entity
{
	/// <summary>
	/// GetRetryDelay is called with retry counts starting at 1. MaxRetries bounds how many retries
	/// are made when loading dictionary segments.
	/// </summary>
	public interface IDictionaryAttributeCollectionLoader
	{
		IEnumerable<DictionaryData> DownloadAttributeDictionary(string fromDate, bool skipSomeAttributeValues);

		/// <summary>
		/// Returns the amount of time to wait before performing a server request while loading
		/// the dictionary segments. The retry count starts at 1 for the first retry and increments
		/// after that. 
		/// </summary>
		/// <remarks>
		/// The delay to return depends on the receiving service. The Dissemination service
		/// is eventually consistent (so often returns older data for a time after a cut off),
		/// while the remote operations service is strongly consistent (so will consistently
		/// return the latest data).
		/// </remarks>
		int GetRetryDelay(int retryCount);

		/// <summary>
		/// Returns the maximum amount of times to retry.
		/// </summary>
		int MaxRetries { get; }

		/// <summary>
		/// A true result implies the exception argument is not null, as the NotNullWhen attribute
		/// declares.
		/// </summary>
		bool AllowRetryForStreamError([NotNullWhen(true)] Exception? exception);
	}
}
