namespace ZallaRen.Communication.Entity.Tables
{
/// <summary>
///	Do not modify. Generated using 'gen -e SQLiteDataEntityModelTE -m ../lib/AttributeCollectionEntityModel.db -r Product/Framework/Communication/Entity'.
/// </summary>
public static class AttributeDefinitions
{
	/// <summary>
	/// Column names as string constants, one per table column, listed in the same order as
	/// Table.Create.
	/// </summary>
	public static class C
	{
		public const string ServerId = "ServerId";
		public const string Id = "Id";
		public const string TypeCode = "TypeCode";
		public const string CanHaveMultipleValues = "CanHaveMultipleValues";
		public const string IsEntity = "IsEntity";
		public const string IsAlias = "IsAlias";
		public const string IsContributorEditable = "IsContributorEditable";
		public const string IsHiddenFromUser = "IsHiddenFromUser";
		public const string IsSearchable = "IsSearchable";
		public const string IsClientSide = "IsClientSide";
		public const string IsIndexed = "IsIndexed";
		public const string UseSingleValueInTitle = "UseSingleValueInTitle";
		public const string IsRecommendedToUsers = "IsRecommendedToUsers";
		public const string LinkType = "LinkType";
		public const string ListSeparator = "ListSeparator";
		public const string UsesValueList = "UsesValueList";
		public const string IsParent = "IsParent";
		public const string ParentServerId = "ParentServerId";
		public const string AreValuesSkipped = "AreValuesSkipped";
		public const string Restriction = "Restriction";
		public const string EntityRestrictions = "EntityRestrictions";
		public const string IsTranslatable = "IsTranslatable";
	}

	/// <summary>
	/// Zero-based ordinals matching each column's position in Table.Create; for example, ServerId
	/// is the first column so it is 0, and IsTranslatable, the twenty-second, is 21.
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
		/// One past the last column ordinal, equal to the column count of 22; it names no column of
		/// the table.
		/// </summary>
		public const int Offset = 22;
	}

	public static class I
	{
		/// <summary>
		/// Creates an index for the Id column. 
		/// </summary>
		public static class Ix_Id
		{
			public const string Create = "CREATE INDEX Ix_Id ON AttributeDefinitions (Id)";
			/// <summary>
			/// IF EXISTS lets this run without error when the index is absent.
			/// </summary>
			public const string Drop = "DROP INDEX IF EXISTS Ix_Id";
		}
	
	}

	public static class Table
	{
		/// <summary>
		/// ServerId is the integer primary key, and Id is unique and compared case-insensitively,
		/// so two ids differing only in letter case cannot both be stored. ParentServerId,
		/// Restriction, EntityRestrictions and ListSeparator may be null; every other column is
		/// required.
		/// </summary>
		public const string Create = @"CREATE TABLE [AttributeDefinitions] (
[ServerId]                 INTEGER  NOT NULL PRIMARY KEY,
[Id]                       TEXT     UNIQUE COLLATE NOCASE NOT NULL,
[TypeCode]                 TEXT     NOT NULL,
[CanHaveMultipleValues]    BOOLEAN  NOT NULL,
[IsEntity]                 BOOLEAN  NOT NULL,
[IsAlias]                  BOOLEAN  NOT NULL,
[IsContributorEditable]    BOOLEAN  NOT NULL,
[IsHiddenFromUser]         BOOLEAN  NOT NULL,
[IsSearchable]             BOOLEAN  NOT NULL,
[IsClientSide]             BOOLEAN  NOT NULL,
[IsIndexed]                BOOLEAN  NOT NULL,
[UseSingleValueInTitle]    BOOLEAN  NOT NULL,
[IsRecommendedToUsers]     BOOLEAN  NOT NULL,
[LinkType]                 TEXT     NOT NULL,
[ListSeparator]            TEXT,
[UsesValueList]            BOOLEAN  NOT NULL,
[IsParent]                 BOOLEAN  NOT NULL,
[ParentServerId]           INTEGER  NULL,
[AreValuesSkipped]         BOOLEAN  NOT NULL,
[Restriction]              TEXT     NULL,
[EntityRestrictions]       TEXT     NULL,
[IsTranslatable]           BOOLEAN  NOT NULL
)";
		/// <summary>
		/// IF EXISTS lets this run on a database where the table was never created.
		/// </summary>
		public const string Drop = "DROP TABLE IF EXISTS AttributeDefinitions";
	}
}
}
