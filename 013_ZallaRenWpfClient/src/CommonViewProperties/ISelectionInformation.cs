/*
 * Exposes the command bars tied to a selection as an enumerable sequence.
 */
using System.Collections.Generic;
using ZallaRen.WpfClient.Infrastructure;

namespace ZallaRen.WpfClient.CommonViewProperties;

public interface ISelectionInformation
{
	IEnumerable<ICommandBar> CommandBars { get; }
}
