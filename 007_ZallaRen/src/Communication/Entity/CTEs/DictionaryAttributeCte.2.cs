/*
 * Holds SQL text that defines a common table expression for attribute definitions, plus column
 * indexes for reading its rows by position. Each definition row is joined to up to three
 * translation rows named english, chinese and japanese, chosen by Language 0, 1 and 2 with
 * ForTable 0. The joins are LEFT JOINs, so a definition with no translation still appears, with
 * null comment and description columns. If there is more than one translation row for a language
 * and ServerId, the definition row repeats. The text ends after the CTE list, so a statement that
 * reads from DictionaryAttributeCte must follow it before it can run.
 */
namespace ZallaRen.Communication.Entity.CTEs;

public static class DictionaryAttributeCte
{
	public static class CI
	{
		/// <summary>
		/// Each index is the one before it plus one, so the order must match the SELECT list
		/// exactly. ServerId is 0 and IsTranslatable ends at 21. Inserting or moving a column means
		/// changing this chain at the same place.
		/// </summary>
		public const int ServerId = 0;
		public const int Id = ServerId + 1;
		public const int TypeCode = Id + 1;
		public const int CanHaveMultipleValues = TypeCode + 1;
		public const int IsEntity = CanHaveMultipleValues + 1;
		public const int IsAlias = IsEntity + 1;
		public const int IsContributorEditable = IsAlias + 1;
		public const int IsHiddenFromUser = IsContributorEditable + 1;
		public const int IsSearchable = IsHiddenFromUser + 1;
		public const int IsClientSide = IsSearchable + 1;
		public const int IsIndexed = IsClientSide + 1;
		public const int UseSingleValueInTitle = IsIndexed + 1;
		public const int IsRecommendedToUsers = UseSingleValueInTitle + 1;
		public const int LinkType = IsRecommendedToUsers + 1;
		public const int ListSeparator = LinkType + 1;
		public const int UsesValueList = ListSeparator + 1;
		public const int IsParent = UsesValueList + 1;
		public const int ParentServerId = IsParent + 1;
		public const int AreValuesSkipped = ParentServerId + 1;
		public const int Restriction = AreValuesSkipped + 1;
		public const int EntityRestrictions = Restriction + 1;
		public const int IsTranslatable = EntityRestrictions + 1;
		/// <summary>
		/// This is 22, the first translation column. From here the columns come in comment and
		/// description pairs: english at 22 and 23, chinese at 24 and 25, japanese at 26 and 27.
		/// </summary>
		public const int TranslationOffset = IsTranslatable + 1;
	}

	/// <summary>
	/// The translation CTEs differ only in Language. ForTable 0 separates these rows from the value
	/// translations, which use ForTable 1.
	/// </summary>
	public const string Sql = @"WITH 
english AS(
    SELECT * 
    FROM AttributeTranslations
    WHERE Language = 0
    AND ForTable = 0
),
chinese AS(
    SELECT * 
    FROM AttributeTranslations
    WHERE Language = 1
    AND ForTable = 0
),
japanese AS(
    SELECT * 
    FROM AttributeTranslations
    WHERE Language = 2
    AND ForTable = 0
),

DictionaryAttributeCte AS
    (
        SELECT 
        A.ServerId,
        A.Id,
        A.TypeCode,
        A.CanHaveMultipleValues,
        A.IsEntity,
        A.IsAlias,
        A.IsContributorEditable,
        A.IsHiddenFromUser,
        A.IsSearchable,
        A.IsClientSide,
        A.IsIndexed,
        A.UseSingleValueInTitle,
        A.IsRecommendedToUsers,
        A.LinkType,
        A.ListSeparator,
        A.UsesValueList,
        A.IsParent,
        A.ParentServerId,
        A.AreValuesSkipped,
        A.Restriction,
        A.EntityRestrictions,
        A.IsTranslatable,
        english.CommentId englishComment,
        english.Description englishDescription,
        chinese.CommentId chineseComment,
        chinese.Description chineseDescription,
        japanese.CommentId japaneseComment,
        japanese.Description japaneseDescription


        FROM 
        AttributeDefinitions A

        LEFT JOIN
        english
        ON A.ServerId = english.Fk_ServerId

        LEFT JOIN
        chinese
        ON A.ServerId = chinese.Fk_ServerId

        LEFT JOIN
        japanese
        ON A.ServerId = japanese.Fk_ServerId
    )";
}
