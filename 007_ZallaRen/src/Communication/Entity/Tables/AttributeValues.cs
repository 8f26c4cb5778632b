namespace ZallaRen.Communication.Entity.Tables
{
    /// <summary>
    /// Represents the attribute values table.
    /// </summary>
    public static class AttributeValues
    {
        /// <summary>
        /// Specifies the column names.
        /// </summary>
        public static class C
        {
            /// <summary>
            /// Specifies the server ID.
            /// </summary>
            public const string ServerId = "ServerId";

            /// <summary>
            /// Specifies the attribute definition server ID.
            /// </summary>
            public const string AttributeDefinitionServerId = "AttributeDefinitionServerId";

            /// <summary>
            /// Specifies the value.
            /// </summary>
            public const string Value = "Value";
        }

        /// <summary>
        /// Specifies the indices.
        /// </summary>
        public static class I
        {
            /// <summary>
            /// Specifies the server ID and definition ID index.
            /// </summary>
            public static class Ix_ServerId_DefinitionId
            {
                /// <summary>
                /// Specifies the SQL statement to create the index.
                /// </summary>
                public const string Create =
                    "CREATE INDEX Ix_ServerId_DefinitionId ON AttributeValues (ServerId, AttributeDefinitionServerId)";

                /// <summary>
                /// Specifies the SQL statement to drop the index.
                /// </summary>
                public const string Drop =
                    "DROP INDEX IF EXISTS Ix_ServerId_DefinitionId";
            }

            /// <summary>
            /// Specifies the value and definition index.
            /// </summary>
            public static class Ix_Value_Definition
            {
                /// <summary>
                /// Specifies the SQL statement to create the index.
                /// </summary>
                public const string Create =
                    "CREATE INDEX Ix_Value_Definition ON AttributeValues (Value, AttributeDefinitionServerId)";

                /// <summary>
                /// Specifies the SQL statement to drop the index.
                /// </summary>
                public const string Drop =
                    "DROP INDEX IF EXISTS Ix_Value_Definition";
            }
        }

        /// <summary>
        /// Defines values for the insert SQL command.
        /// </summary>
        public static class Insert
        {
            /// <summary>
            /// Defines the SQL statement to insert a new dataset.
            /// </summary>
            public const string Sql =
                @"INSERT OR IGNORE INTO AttributeValues (
ServerId,
AttributeDefinitionServerId, 
Value)
VALUES (@ServerId, @AttributeDefinitionServerId, @Value);";

            /// <summary>
            /// Specify the SQL parameters.
            /// </summary>
            public static class P
            {
                /// <summary>
                /// Specifies the parameter for the server ID.
                /// </summary>
                public const string ServerId = "@ServerId";

                /// <summary>
                /// Specifies the parameter for the attribute definition server ID.
                /// </summary>
                public const string AttributeDefinitionServerId = "@AttributeDefinitionServerId";

                /// <summary>
                /// Specifies the parameter for the value ID.
                /// </summary>
                public const string Value = "@Value";
            }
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
                @"CREATE TABLE [AttributeValues] (
[ServerId]                    INTEGER  NOT NULL PRIMARY KEY,
[AttributeDefinitionServerId] INTEGER  NOT NULL,
[Value]                       TEXT     NOT NULL,
UNIQUE(Value, AttributeDefinitionServerId)
);";

            /// <summary>
            /// Specifies the SQL statement to drop the table.
            /// </summary>
            public const string Drop =
                @"DROP TABLE IF EXISTS AttributeValues";
        }
    }
}
