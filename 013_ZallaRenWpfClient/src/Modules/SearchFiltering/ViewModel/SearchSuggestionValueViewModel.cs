using ZallaRen.Common.Translations;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel
{
	/// <summary>
	/// One value that a search suggests for narrowing it: the value (Id, null for the "Not any" entry),
	/// its title and comment, how many found entities have it, and the attribute (Category) it
	/// belongs to with that attribute's description. IsTrueValue is false for the "Not any" entry.
	/// </summary>
	public sealed class SearchSuggestionValueViewModel : ViewModelBase
	{
		private readonly Language m_language;

		public SearchSuggestionValueViewModel(string? id, StringWithTranslation title, string? comment, int count,
			string category, StringWithTranslation categoryDescription, bool isTrueValue, Language language)
		{
			Id = id;
			TitleWithTranslation = title;
			Comment = comment;
			Count = count;
			Category = category;
			CategoryDescriptionWithTranslation = categoryDescription;
			IsTrueValue = isTrueValue;
			m_language = language;
		}

		public string? Id { get; }

		public StringWithTranslation TitleWithTranslation { get; }

		public string Title => TitleWithTranslation.GetTranslation(m_language) ?? TitleWithTranslation.English;

		public string? Comment { get; }

		public int Count { get; }

		public string Category { get; }

		public StringWithTranslation CategoryDescriptionWithTranslation { get; }

		public string CategoryDescription => CategoryDescriptionWithTranslation.GetTranslation(m_language) ?? CategoryDescriptionWithTranslation.English;

		public bool IsTrueValue { get; }
	}
}
