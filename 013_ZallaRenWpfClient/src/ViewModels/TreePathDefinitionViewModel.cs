using System.Collections.Generic;
using System.Linq;
using ZallaRen.Communication.EntityLocations;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// A place in the browse tree where a series stands, as a menu item: the path from the root
	/// as shown, the path itself and the series' primary name, which locating the series in the
	/// tree needs.
	/// </summary>
	public sealed class TreePathDefinitionViewModel
	{
		private readonly string m_text;

		public TreePathDefinitionViewModel(string text, TreePathDefinition definition, string primaryName)
		{
			m_text = text;
			Definition = definition;
			PrimaryName = primaryName;
		}

		public TreePathDefinition Definition { get; }

		public string PrimaryName { get; }

		/// <summary>
		/// One item for each root, shown as the descriptions of its nodes from the root down, for
		/// example "Country / Sweden / Prices".
		/// </summary>
		public static IEnumerable<TreePathDefinitionViewModel> CreateViewModels(IEnumerable<TreePathDefinition> roots, string primaryName)
		{
			return roots.Select(root => new TreePathDefinitionViewModel(root.PathText, root, primaryName)).ToList();
		}

		public override string ToString() => m_text;
	}
}
