/*
 * Holds a SQL common table expression that joins each attribute definition to its English, Chinese
 * and Japanese comment and description, plus column ordinals for reading its rows. Each language
 * CTE filters AttributeTranslations on a Language code with ForTable = 0. The LEFT JOINs keep
 * attributes that lack a translation and leave those columns null. The CI ordinals count upward
 * from ServerId, one per column.
 */
using System;

namespace ZallaRen.Communication.Entity.CTEs;

public static class DictionaryAtttributeCte
{
    /*
        Creates a dictionary attribute CTE based on the standard tables
    */
	public const	string	Sql	=	@"WITH 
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

DictionaryAtttributeCte AS
    (
        SELECT 
        A.*,
        english.Comment englishComment,
        english.Description englishDescription,
        chinese.Comment chineseComment,
        chinese.Description chineseDescription,
        japanese.Comment japaneseComment,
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
    /// Column ordinals for a row of the CTE, which selects A.* first, so they hold only while
    /// AttributeDefinitions lists its columns in this order. Each constant adds one to the
    /// previous, so inserting a column shifts every later index.
    /// </summary>
    public static class CI
    {
        public const    int ServerId = 0;
        public const    int Id = ServerId + 1;
        public const    int TypeCode = Id + 1;
        public const    int CanHaveMultipleValues = TypeCode + 1;
        public const    int IsEntity = CanHaveMultipleValues +1;
        public const    int IsAlias = IsEntity +1;
        public const    int IsContributorEditable = IsAlias +1;
        public const    int IsHiddenFromUser = IsContributorEditable +1;
        public const    int IsSearchable = IsHiddenFromUser +1;
        public const    int IsClientSide = IsSearchable +1;
        public const    int IsIndexed = IsClientSide +1;
        public const    int UseSingleValueInTitle = IsIndexed +1;
        public const    int IsRecommendedToUsers = UseSingleValueInTitle +1;
        public const    int LinkType = IsRecommendedToUsers + 1;
        public const    int ListSeparator = LinkType + 1;
        public const    int UsesValueList = ListSeparator + 1;
        public const    int IsParent = UsesValueList + 1;
        public const    int ParentServerId = IsParent + 1;
        public const    int AreValuesSkipped = ParentServerId + 1;
        public const    int Restriction = AreValuesSkipped + 1;
        public const    int EntityRestrictions = Restriction + 1;
        public const    int IsTranslatable = EntityRestrictions + 1;
        /// <summary>
        /// TranslationOffset works out to 22: ServerId is 0, Id is 1, and so on, with
        /// IsTranslatable at 21.
        /// </summary>
        public const    int TranslationOffset = IsTranslatable + 1;
    }
}
