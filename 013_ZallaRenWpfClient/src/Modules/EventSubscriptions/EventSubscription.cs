using System.Collections.Generic;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Modules.EventSubscriptions;

/// <summary>
/// The user's subscription to changes of a document or folder in the file store: the path, whether
/// changes below a folder count, whether a change shows a toast and whether it is listed on the
/// start page, and the kinds of event it is limited to (empty: all).
/// </summary>
public sealed record EventSubscription(Mri Path, bool IncludeChildren, bool ShowToast, bool ShowOnStartPage, IReadOnlyList<string> EventTypes);
