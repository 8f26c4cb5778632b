/*
 * Holds a SQL WITH clause that lists every attribute definition alongside its English, Chinese and
 * Japanese comment id and description, plus column ordinals for reading the result. The string
 * ends with the CTE definition and has no final SELECT, so a caller must append a statement that
 * reads from DictionaryAttributeCte. CI mirrors the select list by position, so adding or
 * reordering a selected column means shifting every later constant.
 */
namespace ZallaRen.Communication.Entity.CTEs
{
    public static class DictionaryAttributeCte
    {
        /// <summary>
        /// Each language CTE keeps translation rows with ForTable = 0, the definition rows. Left
        /// joins keep definitions with no translation and give them null language columns. More
        /// than one translation row for a ServerId in one language multiplies that definition's
        /// rows.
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

        /// <summary>
        /// Zero-based ordinals matching the order of the select list, for positional reads of a
        /// result row.
        /// </summary>
        public static class CI
        {
            public const int ServerId = 0;

            public const int Id = 1;

            public const int TypeCode = 2;

            public const int CanHaveMultipleValues = 3;

            public const int IsEntity = 4;

            public const int IsAlias = 5;

            public const int IsContributorEditable = 6;

            public const int IsHiddenFromUser = 7;

            public const int IsSearchable = 8;

            public const int IsClientSide = 9;

            public const int IsIndexed = 10;

            public const int UseSingleValueInTitle = 11;

            public const int IsRecommendedToUsers = 12;

            public const int LinkType = 13;

            public const int ListSeparator = 14;

            public const int UsesValueList = 15;

            public const int IsParent = 16;

            public const int ParentServerId = 17;

            public const int AreValuesSkipped = 18;

            public const int Restriction = 19;

            public const int EntityRestrictions = 20;

            public const int IsTranslatable = 21;

            /// <summary>
            /// The six translation columns follow in pairs of comment id and description, English
            /// then Chinese then Japanese, so Japanese description is 22 + 2*2 + 1 = 27.
            /// </summary>
            public const int TranslationOffset = 22;
        }
    }
}
