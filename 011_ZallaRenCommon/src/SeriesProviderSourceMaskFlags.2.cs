/*
 * Power-of-two flags that combine into one source mask, with None as zero.
 */
using System;

namespace ZallaRen.Common
{
	[Flags]
	public enum SeriesProviderSourceMaskFlags
	{
		None = 0,
		InHouseProvider = 1,
		Talrotro = 2,
		CyveLia = 4,
		InternalRestricted = 8,
	}
}
