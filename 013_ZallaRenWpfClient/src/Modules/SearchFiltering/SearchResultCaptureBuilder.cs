/*
 * Records one search-result processing run as a serializable snapshot. The constructor fixes the
 * input once, and the Add methods append entity definitions, attribute-constructor calls and
 * title-assembly calls as they happen. Build then combines these with the output and any
 * exception. One lock guards the three lists, so Add calls may come from several threads. Build
 * copies the lists under that lock, so later Add calls never change a capture it has already
 * returned.
 */
using ZallaRen.Communication.Entity;
using ZallaRen.EntityList;

namespace ZallaRen.WpfClient.Modules.SearchFiltering;

public sealed class SearchResultCaptureBuilder
{
	private readonly SearchResultCaptureInput m_input;

	private readonly object m_lock = new();

	private readonly List<SearchResultCaptureEntityDefinition> m_entityDefinitions = [];

	private readonly List<SearchResultCaptureAttributeCall> m_attributeCalls = [];

	private readonly List<SearchResultCaptureAssembleCall> m_assembleCalls = [];

	public SearchResultCaptureBuilder(
		ResolveEntityListResult result,
		SearchResultSource? searchResultSource,
		SearchResultProcessingOptions options)
	{
		m_input = SearchResultCaptureInput.Create(result, searchResultSource, options);
	}

	public void AddEntityDefinition(EntityDefinition definition)
	{
		ArgumentNullExceptionEx.ThrowIfNull(definition, nameof(definition));

		lock (m_lock)
		{
			// TrueForAll is true on an empty list, so the first definition is always kept. After
			// that, type names are compared ignoring case, so "Person" followed by "PERSON" keeps
			// only the first.
			if (m_entityDefinitions.TrueForAll(d =>
				!string.Equals(d.TypeName, definition.TypeName, StringComparison.OrdinalIgnoreCase)))
			{
				m_entityDefinitions.Add(SearchResultCaptureEntityDefinition.Create(definition));
			}
		}
	}

	public void AddAttributeCall(
		string? entityType,
		IEnumerable<Common.Entities.IEntity> entities,
		IEnumerable<string>? excludedAttributes,
		int? groupTakeLength,
		int? groupDistance,
		TitleAttributeConstructorResult result)
	{
		ArgumentNullExceptionEx.ThrowIfNull(entities, nameof(entities));

		// The record is built outside the lock to keep the locked section short. Excluded
		// attributes are sorted ordinally, so captures do not depend on input order, and a null
		// list stays null rather than becoming empty.
		var call = new SearchResultCaptureAttributeCall(
			entityType,
			[.. entities.Select(e => e.PrimaryName)],
			excludedAttributes is null
				? null
				: [.. excludedAttributes.OrderBy(a => a, StringComparer.Ordinal)],
			groupTakeLength,
			groupDistance,
			SearchResultCaptureAttributes.Create(result));

		lock (m_lock)
		{
			m_attributeCalls.Add(call);
		}
	}

	public void AddAssembleCall(
		Common.Entities.IEntity entity,
		IEnumerable<Common.Entities.TitleValue> attributes,
		Common.Translations.StringWithTranslation title)
	{
		ArgumentNullExceptionEx.ThrowIfNull(attributes, nameof(attributes));

		// A null entity is recorded as a null primary name, but attributes must be given.
		var call = new SearchResultCaptureAssembleCall(
			entity?.PrimaryName,
			[.. attributes.Select(SearchResultCaptureTitleValue.Create)],
			SearchResultCaptureText.Create(title));

		lock (m_lock)
		{
			m_assembleCalls.Add(call);
		}
	}

	public SearchResultCapture Build(
		SearchResultProcessingResult? result,
		Exception? exception)
	{
		lock (m_lock)
		{
			// Only the exception's type name and message are kept. The type's Name is used when
			// FullName is null.
			return new SearchResultCapture(
				FormatVersion: 2,
				CapturedAt: DateTimeOffset.Now,
				Input: m_input,
				EntityDefinitions: [.. m_entityDefinitions],
				AttributeCalls: [.. m_attributeCalls],
				AssembleCalls: [.. m_assembleCalls],
				Output: result is null ? null : SearchResultCaptureOutput.Create(result),
				Exception: exception is null
					? null
					: new SearchResultCaptureException(
						exception.GetType().FullName ?? exception.GetType().Name,
						exception.Message));
		}
	}
}
