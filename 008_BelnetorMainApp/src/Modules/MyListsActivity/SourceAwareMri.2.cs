/*
 * Pairs an Mri with a source id string; as a record, equality compares both.
 */
using ZallaRen.Common;

namespace Belnetor.MainApp.Modules.MyListsActivity;

public sealed record SourceAwareMri(
    Mri Mri,
    string SourceId
);
