/*
 * Holds SQL text for a common table expression over attribute values, plus column indexes that
 * match its SELECT order. Each value is LEFT JOINed to its english, chinese and japanese
 * translations (ForTable 1) and to its attribute definition, which supplies TypeCode and Id. As
 * with the definition CTE, a statement must follow before the text can run.
 */
namespace ZallaRen.Communication.Entity.CTEs;

public static class DictionaryAttributeValueCte
{
	public static class CI
	{
		public const int ServerId = 0;
		public const int Value = ServerId + 1;
		public const int AttributeDefinitionServerId = Value + 1;
		public const int TypeCode = AttributeDefinitionServerId + 1;
		/// <summary>
		/// Index 4 reads D.Id. Because of the LEFT JOIN, this column and TypeCode are null when
		/// AttributeDefinitionServerId matches no definition.
		/// </summary>
		public const int AttributeDefinition_Id = TypeCode + 1;
		/// <summary>
		/// This is 5. The pairs follow it: english comment and description at 5 and 6, chinese at 7
		/// and 8, japanese at 9 and 10.
		/// </summary>
		public const int TranslationOffset = AttributeDefinition_Id + 1;
	}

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
}
