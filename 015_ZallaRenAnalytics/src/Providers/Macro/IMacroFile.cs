/*
 * A stored macro file with name, title, path, validity, last-modified time, last author and its
 * underlying file item; historical versions and moving to the recycle bin each come with a
 * matching Can flag.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.FileStorage;

namespace ZallaRen.Analytics.Providers.Macro
{
	public interface IMacroFile
	{
		string Name { get; }
		string Title { get; }
		Mri Path { get; }
		bool IsValid { get; }
		bool CanHaveHistoricalVersion { get; }
		Task<IReadOnlyList<IFileItem>> GetHistoricalVersions(CancellationToken cancellationToken);
		IFileItem File { get; }
		bool CanBeMovedToRecycleBin { get; }
		/// <summary>
		/// Runs synchronously, even though it takes a cancellation token.
		/// </summary>
		void MoveToRecycleBin(CancellationToken cancellationToken);
		DateTimeOffset? LastModified { get; }
		string LastSavedBy { get; }
	}
}
