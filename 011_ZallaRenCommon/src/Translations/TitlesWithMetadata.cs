/*
 * Holds a title's component values plus a fallback string, and produces display titles by asking a
 * title generator to assemble those components. Each result is cached per combination of
 * generator, language, format provider and frequency provider. Create assembles one title up front
 * and stores it as the fallback, so the object carries a usable string for ToString and
 * serialization. Instances built from a single string have no components and always answer with
 * that string.
 */
using ZallaRen.Common.Entities;
using ZallaRen.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Common.Translations
{
	public class TitlesWithMetadata : IEquatable<TitlesWithMetadata>
	{
		public record TitleGeneratorArguments(
				ITitleGeneratorBase TitleGenerator,
				Language? Language,
				IFormatProvider FormatProvider,
				IFrequencyLanguageProvider FrequencyLanguageProvider);

		public TitlesWithMetadata(string title)
		{
			this.FallbackTitle = title;
		}

		[JsonConstructorAttribute]
		public TitlesWithMetadata(
				ReadOnlyCollection<TitleValue> titleValues,
				string fallbackTitle) : this(fallbackTitle)
		{
			this.TitleValues = titleValues;
		}

		/// <summary>
		/// Keyed by the record's value equality over its four members. Entries are never removed,
		/// so a cached title is reused even if the generator would now produce a different one.
		/// </summary>
		private readonly Dictionary<TitleGeneratorArguments, string> m_generatorArgumentsToTitle =
				new();

		public static async Task<TitlesWithMetadata> Create(
				IEnumerable<TitleValue> titleValues,
				ITitleGeneratorBase titleGenerator,
				Language? language,
				IFormatProvider formatProvider,
				IFrequencyLanguageProvider frequencyLanguageProvider,
				CancellationToken cancellationToken)
		{
			var titlesWithMetadata =
					new TitlesWithMetadata(titleValues.ToList().AsReadOnly(), string.Empty);

			titlesWithMetadata.FallbackTitle = await titlesWithMetadata.GetTitle(
					new TitleGeneratorArguments(
							titleGenerator,
							language,
							formatProvider,
							frequencyLanguageProvider),
					cancellationToken).ConfigureAwait(false);

			return titlesWithMetadata;
		}

		public async Task<string> GetTitleAsync(
				ITitleGeneratorBase titleGenerator,
				Language? language,
				IFormatProvider formatProvider,
				IFrequencyLanguageProvider frequencyLanguageProvider,
				CancellationToken cancellationToken)
		{
			var titleGeneratorArguments = new TitleGeneratorArguments(
					titleGenerator,
					language,
					formatProvider,
					frequencyLanguageProvider);

			return await GetTitle(titleGeneratorArguments, cancellationToken).ConfigureAwait(false);
		}

		private async Task<string> GetTitle(
				TitleGeneratorArguments arguments,
				CancellationToken cancellationToken)
		{
			// Null here means the single-string constructor was used, so no generator is
			// consulted.
			if (this.TitleValues is null)
			{
				return this.FallbackTitle;
			}

			if (!m_generatorArgumentsToTitle.TryGetValue(arguments, out string? title))
			{
				title = await arguments.TitleGenerator.AssembleTitle(
						this.TitleValues,
						arguments.Language,
						arguments.FormatProvider,
						arguments.FrequencyLanguageProvider,
						cancellationToken).ConfigureAwait(false);

				m_generatorArgumentsToTitle[arguments] = title;
			}
			return title;
		}

		public bool Equals(TitlesWithMetadata? other)
		{
			if (other is null)
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// ReadOnlyCollection does not override Equals, so title values match only when both
			// objects share the same collection instance.
			return FallbackTitle == other.FallbackTitle &&
					Equals(TitleValues, other.TitleValues);
		}

		public override bool Equals(object? obj)
		{
			return obj is TitlesWithMetadata titles && Equals(titles);
		}

		public override int GetHashCode()
		{
			if (this.TitleValues is { } titleValues)
			{
				return this.FallbackTitle.GetHashCode() ^ titleValues.GetHashCode();
			}
			return this.FallbackTitle.GetHashCode();
		}

		public string FallbackTitle
		{
			get;
			private set;
		}

		/// <summary>
		/// Private but marked JsonInclude, so it round-trips through the JSON constructor's
		/// titleValues parameter.
		/// </summary>
		[JsonInclude]
		private ReadOnlyCollection<TitleValue> TitleValues { get; }

		/// <summary>
		/// With no components, callers get one "FullDescription" value wrapping the fallback, built
		/// fresh on each access.
		/// </summary>
		public ReadOnlyCollection<TitleValue> TheTitleValues =>
				this.TitleValues ?? new List<TitleValue>(1)
				{
							new("FullDescription", this.FallbackTitle),
				}.AsReadOnly();

		public override string ToString()
		{
			return this.FallbackTitle;
		}
	}
}
