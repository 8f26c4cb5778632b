/*
 * Reason carried by cache-clear requests and by the reset manager's ClearCachedData event.
 */
namespace ZallaRen;

public enum ClearCacheReason
{
	Full,
	DocumentRefresh,
	NoMeta,
	ExcelClose,
	PreviousInstallation
}
