/*
 * A style sheet file with a name, a title, a numerically ordered title and a path.
 * GetHistoricalVersions fetches older versions as file items under a cancellation token.
 * CanHaveHistoricalVersion tells whether such versions can exist for the file.
 */
using ZallaRen.WpfClient.Modules.FileStore.ViewModels;
using ZallaRen.Common;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient.Utilities;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.StyleSheet
{
	public interface IStyleSheetFile
	{
		string Name { get; }
		NumericallyOrderedString NumericallyOrderableTitle { get; }
		string Title { get; }
		Mri Path { get; }
		bool CanHaveHistoricalVersion { get; }

		Task<IReadOnlyList<IFileItem>> GetHistoricalVersions(CancellationToken cancellationToken);
	}
}
