/*
 * Asynchronous attribute search. Search takes text, a language and a cancellation token and
 * returns view models; GetItemFromKey resolves a single item from its key.
 */
using ZallaRen.WpfClient.Modules.ExcelProvider;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Translations;
using ZallaRen.WpfClient.Communication;

namespace ZallaRen.WpfClient.Controls;

public interface ISearchableAttributeSource
{
	Task<List<AttributeValueViewModel>> Search(string text, Language language, CancellationToken token);
	Task<AttributeValueViewModel> GetItemFromKey(string key);
}
