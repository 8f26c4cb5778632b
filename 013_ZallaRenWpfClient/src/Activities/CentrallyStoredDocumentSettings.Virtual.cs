using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.FileStorage;
using ZallaRen.Settings2;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Activities
{
	/// <summary>
	/// Instances share state among several consumers, so changes made through these dictionaries
	/// are seen by every holder of the same instance.
	/// </summary>
	public interface ICentrallyStoredDocumentSettings
	{
		/// <summary>
		/// Gets the recently used files.
		/// </summary>
		/// <value>The recently opened files.</value>
		IDictionary<Mri, DateTime> RecentlyUsedFiles { get; }

		/// <summary>
		/// Gets the recently used expressions.
		/// </summary>
		/// <value>The recently opened expressions.</value>
		IDictionary<string, DateTime> RecentlyUsedExpressions { get; }

		/// <summary>
		/// Gets the pinned files.
		/// </summary>
		/// <value>The pinned files.</value>
		IDictionary<Mri, DateTime> PinnedFiles { get; }

		/// <summary>
		/// Instruct the object to load the value of supported settings from the underlying <see cref="ISettingsRepository"/>
		/// </summary>
		/// <returns>It's not recommended to use <see langword="async"/> to hide the inherent synchronous IO, but
		/// instead present it as-is using an asynchronous approach and let the client assume asynchronous by using the Task API
		/// </returns>
		Task Load();
	}
}
