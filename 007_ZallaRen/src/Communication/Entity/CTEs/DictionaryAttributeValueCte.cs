/*
 * Holds a SQL WITH clause listing attribute values with their English, Chinese and Japanese
 * translations and the owning definition's TypeCode and Id. Like the definition CTE, the caller
 * must append a statement that reads from it, and CI gives the matching column ordinals.
 */
namespace ZallaRen.Communication.Entity.CTEs
{
    public static class DictionaryAttributeValueCte
    {
        /// <summary>
        /// The translation CTEs here keep only ForTable = 1 rows. A value whose definition row is
        /// missing still appears, with null TypeCode and Id.
        /// </summary>
        public const string Sql = @"WITH 
english AS(
    SELECT * 
    FROM AttributeTranslations
    WHERE Language = 0
    AND ForTable = 1
),
chinese AS(
    SELECT * 
    FROM AttributeTranslations
    WHERE Language = 1
    AND ForTable = 1
),
japanese AS(
    SELECT * 
    FROM AttributeTranslations
    WHERE Language = 2
    AND ForTable = 1
),

DictionaryAttributeValueCte AS
    (
        SELECT 
        V.ServerId,
        V.Value,
        V.AttributeDefinitionServerId,
        D.TypeCode,
        D.Id,
        english.CommentId englishComment,
        english.Description englishDescription,
        chinese.CommentId chineseComment,
        chinese.Description chineseDescription,
        japanese.CommentId japaneseComment,
        japanese.Description japaneseDescription


        FROM 
        AttributeValues V

        LEFT JOIN
        english
        ON V.ServerId = english.Fk_ServerId

        LEFT JOIN
        chinese
        ON V.ServerId = chinese.Fk_ServerId

        LEFT JOIN
        japanese
        ON V.ServerId = japanese.Fk_ServerId

        LEFT JOIN AttributeDefinitions D
        ON V.AttributeDefinitionServerId = D.ServerId
    )";

        public static class CI
        {
            public const int ServerId = 0;

            public const int Value = 1;

            public const int AttributeDefinitionServerId = 2;

            public const int TypeCode = 3;

            /// <summary>
            /// Ordinal of D.Id, the definition's Id, which the result names plainly as Id.
            /// </summary>
            public const int AttributeDefinition_Id = 4;

            /// <summary>
            /// Pairs of comment id and description start here: English at 5 and 6, Chinese at 7 and
            /// 8, Japanese at 9 and 10.
            /// </summary>
            public const int TranslationOffset = 5;
        }
    }
}
