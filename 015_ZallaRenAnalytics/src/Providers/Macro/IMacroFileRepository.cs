/*
 * Lists macro directories, and saves, deletes and loads macros by path.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.FileStorage;

namespace ZallaRen.Analytics.Providers.Macro {
	public interface IMacroFileRepository {
		Task<IEnumerable<IMacroDirectory>> ListDirectories();
		Task Save(Mri path, MacroDataModel dataModel, CancellationToken cancellationToken);
		Task Delete(Mri path, CancellationToken cancellationToken);
		/// <summary>
		/// Returns content and file metadata together; LoadContent returns only the content.
		/// </summary>
		Task<(XDocument macroContent, FileMetadata metadata)> Load(Mri path, CancellationToken cancellationToken);
		Task<XDocument> LoadContent(Mri path, CancellationToken cancellationToken);
		/// <summary>
		/// Picks the waste bin out of the directories it is given.
		/// </summary>
		IMacroDirectory GetWasteBin(IEnumerable<IMacroDirectory> paths);
	}
}
