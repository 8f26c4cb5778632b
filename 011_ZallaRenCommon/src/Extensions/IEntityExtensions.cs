/*
 * Wraps an entity whose metadata has a "Translations" attribute in a TranslatedEntity that holds a
 * converted, read-only copy of the attributes. It also compares entities by the original they
 * wrap, so a wrapper and its source count as the same.
 */
using ZallaRen.Common.Entities;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.Common.Extensions
{
	public static class IEntityExtensions
	{
		public static bool TryConvertToStringWithTranslations(
				this IEntity? @this,
				[NotNullWhen(true)] out IEntity? converted,
				Logging.ILogger logger)
		{
			MetaAttributeCollection? newAttributes = null;
			// A null entity or null metadata leaves converted2 null, so the false branch hands
			// back the input unchanged.
			var converted2 = @this?.MetaAttributes?.ConvertToStringWithTranslations(out newAttributes, logger);
			if (converted2 == true)
			{
				newAttributes!.MakeReadOnly();
				converted = new TranslatedEntity(@this!, newAttributes);
				return true;
			}

			converted = @this;
			return false;
		}

		public static IEntity? ConvertToStringWithTranslations(this IEntity? @this,
				Logging.ILogger logger)
		{
			return @this.TryConvertToStringWithTranslations(out var converted, logger) ? converted : @this;
		}

		/// <summary>
		/// Returns true if the entity references match or translated versions of the same entities.
		/// </summary>
		public static bool TranslatedReferenceEquals(this IEntity? @this, IEntity? other)
		{
			static IEntity? GetOriginalOrSelf(IEntity? entity)
			{
				// Unwraps one level only, and two nulls compare as equal.
				return entity is TranslatedEntity translated ? translated.OriginalEntity : entity;
			}
			var first = GetOriginalOrSelf(@this);
			var second = GetOriginalOrSelf(other);

			return ReferenceEquals(first, second);
		}
	}
}
