namespace ZallaRen.Communication.Entity.Tables
{
    /// <summary>
    /// Represents the attribute definitions table.
    /// </summary>
    public static class AttributeDefinitions
    {
        /// <summary>
        /// Specifies the column names.
        /// </summary>
        public static class C
        {
            /// <summary>
            /// Specifies the server ID column name.
            /// </summary>
            public const string ServerId = "ServerId";

            /// <summary>
            /// Specifies the identifier column name.
            /// </summary>
            public const string Id = "Id";

            /// <summary>
            /// Specifies the type code column name.
            /// </summary>
            public const string TypeCode = "TypeCode";

            /// <summary>
            /// Specifies the can have multiple values column name.
            /// </summary>
            public const string CanHaveMultipleValues = "CanHaveMultipleValues";

            /// <summary>
            /// Specifies the is entity column name.
            /// </summary>
            public const string IsEntity = "IsEntity";

            /// <summary>
            /// Specifies the is alias column name.
            /// </summary>
            public const string IsAlias = "IsAlias";

            /// <summary>
            /// Specifies the is editable column name.
            /// </summary>
            public const string IsContributorEditable = "IsContributorEditable";
            
            /// <summary>
            /// Specifies the is hidden from user column name.
            /// </summary>
            public const string IsHiddenFromUser = "IsHiddenFromUser";

            /// <summary>
            /// Specifies the is searchable column name.
            /// </summary>
            public const string IsSearchable = "IsSearchable";

            /// <summary>
            /// Specifies the is client side only column name.
            /// </summary>
            public const string IsClientSide = "IsClientSide";

            /// <summary>
            /// Specifies the is indexed column name.
            /// </summary>
            public const string IsIndexed = "IsIndexed";

            /// <summary>
            /// Specifies the use in title column name.
            /// </summary>
            public const string UseSingleValueInTitle = "UseSingleValueInTitle";

            /// <summary>
            /// Specifies the is recommended to users column name.
            /// </summary>
            public const string IsRecommendedToUsers = "IsRecommendedToUsers";

            /// <summary>
            /// Specifies the link type column name.
            /// </summary>
            public const string LinkType = "LinkType";

            /// <summary>
            /// Specifies the list separator column name.
            /// </summary>
            public const string ListSeparator = "ListSeparator";

            /// <summary>
            /// Specifies the uses value list column name.
            /// </summary>
            public const string UsesValueList = "UsesValueList";

            /// <summary>
            /// Specifies the is parent column name.
            /// </summary>
            public const string IsParent = "IsParent";

            /// <summary>
            /// Specifies the parent server ID column name.
            /// </summary>
            public const string ParentServerId = "ParentServerId";

            /// <summary>
            /// Specifies the are values skipped column name.
            /// </summary>
            public const string AreValuesSkipped = "AreValuesSkipped";

            /// <summary>
            /// Specifies the further restriction column name.
            /// </summary>
            public const string Restriction = "Restriction";

            /// <summary>
            /// Specifies the entity restrictions column name.
            /// </summary>
            public const string EntityRestrictions = "EntityRestrictions";

            /// <summary>
            /// Specifies the is translatable column name.
            /// </summary>
            public const string IsTranslatable = "IsTranslatable";
        }

        /// <summary>
        /// Specifies the column indices.
        /// </summary>
        public static class CI
        {
            /// <summary>
            /// Specifies the server ID column index.
            /// </summary>
            public const int ServerId = 0;

            /// <summary>
            /// Specifies the identifier column index.
            /// </summary>
            public const int Id = 1;

            /// <summary>
            /// Specifies the type code column index.
            /// </summary>
            public const int TypeCode = 2;

            /// <summary>
            /// Specifies the can have multiple values column index.
            /// </summary>
            public const int CanHaveMultipleValues = 3;

            /// <summary>
            /// Specifies the is entity column index.
            /// </summary>
            public const int IsEntity = 4;

            /// <summary>
            /// Specifies the is alias column index.
            /// </summary>
            public const int IsAlias = 5;

            /// <summary>
            /// Specifies the is editable column index.
            /// </summary>
            public const int IsContributorEditable = 6;
            
            /// <summary>
            /// Specifies the is hidden from user column index.
            /// </summary>
            public const int IsHiddenFromUser = 7;

            /// <summary>
            /// Specifies the is searchable column index.
            /// </summary>
            public const int IsSearchable = 8;

            /// <summary>
            /// Specifies the is client side column index.
            /// </summary>
            public const int IsClientSide = 9;

            /// <summary>
            /// Specifies the is indexed column index.
            /// </summary>
            public const int IsIndexed = 10;

            /// <summary>
            /// Specifies the use single value in title column index.
            /// </summary>
            public const int UseSingleValueInTitle = 11;

            /// <summary>
            /// Specifies the is recommended to users column index.
            /// </summary>
            public const int IsRecommendedToUsers = 12;

            /// <summary>
            /// Specifies the link type column index.
            /// </summary>
            public const int LinkType = 13;

            /// <summary>
            /// Specifies the list separator column index.
            /// </summary>
            public const int ListSeparator = 14;

            /// <summary>
            /// Specifies the uses value list column index.
            /// </summary>
            public const int UsesValueList = 15;

            /// <summary>
            /// Specifies the is parent column index.
            /// </summary>
            public const int IsParent = 16;

            /// <summary>
            /// Specifies the parent server ID column index.
            /// </summary>
            public const int ParentServerId = 17;

            /// <summary>
            /// Specifies the are values skipped column index.
            /// </summary>
            public const int AreValuesSkipped = 18;

            /// <summary>
            /// Specifies the further restriction column index.
            /// </summary>
            public const int Restriction = 19;

            /// <summary>
            /// Specifies the entity restrictions column index.
            /// </summary>
            public const int EntityRestrictions = 20;

            /// <summary>
            /// Specifies the is translatable column index.
            /// </summary>
            public const int IsTranslatable = 21;

            /// <summary>
            /// Specifies the table column index offset.
            /// </summary>
            public const int Offset = 22;
        }

        /// <summary>
        /// Specifies the table.
        /// </summary>
        public static class Table
        {
            /// <summary>
            /// Specifies the SQL statement to create the table.
            /// </summary>
            public const string Create =
                @"CREATE TABLE [AttributeDefinitions] (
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
            /// Specifies the SQL statement to drop the table.
            /// </summary>
            public const string Drop =
                @"DROP TABLE IF EXISTS AttributeDefinitions";
        }

        /// <summary>
        /// Specifies the indices.
        /// </summary>
        public static class I
        {
            /// <summary>
            /// Specifies the identifier index.
            /// </summary>
            public static class Ix_Id
            {
                /// <summary>
                /// Specifies the SQL statement to create the index.
                /// </summary>
                public const string Create =
                    @"CREATE INDEX Ix_Id ON AttributeDefinitions (Id)";

                /// <summary>
                /// Specifies the SQL statement to drop the index.
                /// </summary>
                public const string Drop =
                    @"DROP INDEX IF EXISTS Ix_Id";
            }
        }
    }
}
