/*
 * Turns a grouped entity view model into a capture node tree, copying group fields, the translated
 * title and the entity's name, type and list position.
 */
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;

namespace ZallaRen.WpfClient.Modules.SearchFiltering;

public sealed record SearchResultCaptureNode(
	string GroupId,
	string Group,
	bool IsGroupHeader,
	SearchResultCaptureText Title,
	string PrimaryName,
	string EntityType,
	int SearchListPosition,
	IReadOnlyList<SearchResultCaptureNode> Items)
{
	public static SearchResultCaptureNode Create(EntityGroupViewModel model)
	{
		ArgumentNullExceptionEx.ThrowIfNull(model, nameof(model));

		return new SearchResultCaptureNode(
			model.GroupId,
			model.Group,
			model.IsGroupHeader,
			SearchResultCaptureText.Create(model.TitleWithTranslation),
			model.Entity.PrimaryName,
			model.Entity.EntityType,
			model.Entity.SearchListPosition,
			([.. model.Items.Select(Create)]));
	}
}
