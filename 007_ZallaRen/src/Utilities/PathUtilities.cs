using System;
using System.IO;
using System.Text.RegularExpressions;

namespace ZallaRen.Utilities
{
	public static class PathUtilities
	{
		private static readonly Regex SpecialFolder = new Regex(@"\$\{(\w+)\}", RegexOptions.Compiled);

		/// <summary>
		/// Replaces each ${Name} with the path of Environment.SpecialFolder.Name (such as
		/// ${LocalApplicationData}) and writes the separators of this system; null stays null.
		/// </summary>
		public static string? ExpandSpecialFolders(string? path)
		{
			if (path == null)
				return null;

			var expanded = SpecialFolder.Replace(path, m => Enum.TryParse<Environment.SpecialFolder>(m.Groups[1].Value, out var folder)
				? Environment.GetFolderPath(folder)
				: m.Value);
			return expanded.Replace('\\', Path.DirectorySeparatorChar);
		}
	}
}
