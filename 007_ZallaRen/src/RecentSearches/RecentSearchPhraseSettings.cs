using System.Collections.Generic;
using ZallaRen.Settings2;

namespace ZallaRen.RecentSearches
{
	/// <summary>
	/// The recent search phrases, kept in the user's file store on the server.
	/// </summary>
	public sealed class RecentSearchPhraseSettings : SettingsBase, IRecentSearchPhraseSettings
	{
		[Setting(new string[0])]
		public IList<string> SearchPhrases
		{
			get => GetValue<IList<string>>();
			set => SetValue(value);
		}

		[Setting(new string[0])]
		public IList<string> FileSearchPhrases
		{
			get => GetValue<IList<string>>();
			set => SetValue(value);
		}
	}
}
