using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.FileStorage
{
	public static class FileItemExtensions
	{
		/// <summary>
		/// Keeps one file per template: of the versions of a template in the Quanovel store
		/// ("report", "report___2", "report___3", see <see cref="MriExtensions.PruneTemplateVersion"/>)
		/// the highest. With <paramref name="includeAll"/> (a store without versions) every file is kept.
		/// </summary>
		public static IEnumerable<IFileItem> FilterTemplateVersions(this IEnumerable<IFileItem> files, bool includeAll)
		{
			if (includeAll)
				return files;

			return files
				.GroupBy(f => f.Path.PruneTemplateVersion().ToString())
				.Select(g => g.OrderByDescending(f => TemplateVersion(f.Path)).First());
		}

		/// <summary>
		/// The name of a template file: its file name without version and extension ("report" for
		/// "report___2.mbndt").
		/// </summary>
		public static string TemplateName(this IFileItem file) => file.Path.PruneTemplateVersion().FileNameWithoutExtension;

		private static int TemplateVersion(Mri path)
		{
			var name = path.FileNameWithoutExtension;
			var index = name.LastIndexOf(MriExtensions.VersionSeparator, System.StringComparison.Ordinal);
			return index > 1 && int.TryParse(name[(index + MriExtensions.VersionSeparator.Length)..], out var version) ? version : 1;
		}
	}
}
