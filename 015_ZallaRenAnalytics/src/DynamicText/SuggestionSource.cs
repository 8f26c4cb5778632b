/*
 * Base for asynchronous suggestion providers, which return a replace position, the text to replace
 * there, and candidates with full, short and category text.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.DynamicText {

public abstract class SuggestionSource {

	public abstract Task<(
		int ReplaceLocationIndex,
		string ReplaceLocationText,
		IReadOnlyCollection<(string Text, string ShortText, string CategoryText)> Suggestions)>
		LoadSuggestions(CancellationToken cancellationToken);

}
}
