/*
 * Immutable pairing of an Mri with a source id, compared by value.
 */
using ZallaRen.Common;
using ZallaRen.Utilities;
using ZallaRen.WindowsClient;


namespace Belnetor.MainApp.Modules.MyListsActivity;

public sealed record SourceAwareMri(Mri Mri, string SourceId);
