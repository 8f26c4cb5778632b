/*
 * Exposes a cache policy name and an optional last-modified time.
 */
using System;

namespace ZallaRen.Common
{
	public interface ICachingInformation
	{
		string CachePolicyName { get; }

		DateTime? LastModified { get; }
	}
}
