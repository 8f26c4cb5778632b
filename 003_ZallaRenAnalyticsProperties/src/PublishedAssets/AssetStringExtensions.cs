/*
 * Builds resource keys by appending one of four fixed suffixes to an id, and parses them by
 * testing for and stripping a suffix again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.AnalyticsProperties.PublishedAssets;

public static class AssetStringExtensions
{
	private static class Suffixes
	{
		public const string Document = "document";
		public const string Chart = "chart";
		public const string Input = "input";
		public const string Thumbnail = "thumbnail";

		public static readonly IReadOnlyCollection<string> All = new[]
		{
			Document,
			Chart,
			Input,
			Thumbnail
		};
	}

	public static string ChartResource(this string id) =>id + Suffixes.Chart;
	public static string DocumentResource(this string id) =>id + Suffixes.Document;
	public static string InputResource(this string id) =>id + Suffixes.Input;
	public static string ThumbnailResource(this string id) =>id + Suffixes.Thumbnail;

	public static string[] AllResources(this string id) =>
	[
		ThumbnailResource(id),
		InputResource(id),
		DocumentResource(id),
		ChartResource(id)
	];

	/// <summary>
	/// The match ignores case under the current culture, so a key ending in "DOCUMENT" counts too.
	/// </summary>
	public static bool IsDocumentResource(this string key) => key.EndsWith(Suffixes.Document, StringComparison.CurrentCultureIgnoreCase);

	public static string WithoutSuffix(this string key)
	{
		// Suffixes are tried in the order of All, and the first match is cut off, so "abcchart"
		// yields "abc".
		foreach (var suffix in Suffixes.All)
			if (key.EndsWith(suffix, StringComparison.CurrentCultureIgnoreCase))
				return key[..^suffix.Length];

		// A key with none of the suffixes throws rather than coming back unchanged.
		throw new ArgumentException($"Key '{key}' does not end with a known suffix.", nameof(key));
	}
}
