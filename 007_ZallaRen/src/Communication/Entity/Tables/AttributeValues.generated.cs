/*
 * Holds generated SQL and name constants for the AttributeValues table, in which each row ties a
 * text value to an attribute definition by that definition's server id. Each value has its own
 * integer server id, and a given text may appear only once per definition. The insert statement
 * skips rows that would break either rule, so the same values can be written more than once.
 */
namespace ZallaRen.Communication.Entity.Tables
{
/// <summary>
///	Do not modify. Generated using 'gen -e SQLiteDataEntityModelTE -m ../lib/AttributeCollectionEntityModel.db -r Product/Framework/Communication/Entity'.
/// </summary>
public static class AttributeValues
{
	public static class I
	{
		/// <summary>
		/// Creates an index for the ServerId and AttributeDefinitionServerId columns. 
		/// </summary>
		public static class Ix_ServerId_DefinitionId
		{
			/// <summary>
			/// Supports lookups of a value by its server id together with its definition's server
			/// id.
			/// </summary>
			public const string Create = "CREATE INDEX Ix_ServerId_DefinitionId ON AttributeValues (ServerId, AttributeDefinitionServerId)";
			public const string Drop = "DROP INDEX IF EXISTS Ix_ServerId_DefinitionId";
		}
	
		/// <summary>
		/// Creates an index for the Value and AttributeDefinitionServerId columns. 
		/// </summary>
		public static class Ix_Value_Definition
		{
			/// <summary>
			/// Supports lookups of a value's text within one definition, using the same column
			/// order as the table's UNIQUE constraint.
			/// </summary>
			public const string Create = "CREATE INDEX Ix_Value_Definition ON AttributeValues (Value, AttributeDefinitionServerId)";
			public const string Drop = "DROP INDEX IF EXISTS Ix_Value_Definition";
		}
	
	}

	public static class Insert
	{
		/// <summary>
		/// INSERT OR IGNORE leaves the existing row untouched when the ServerId or the Value and
		/// definition pair is already present, so re-inserting the same data raises no error.
		/// </summary>
		public const string Sql = @"INSERT OR IGNORE INTO AttributeValues (
ServerId,
AttributeDefinitionServerId, 
Value)
VALUES (@ServerId, @AttributeDefinitionServerId, @Value);";
		public static class P
		{
			/// <summary>
			/// Parameter names include the @ prefix and match the placeholders in Sql.
			/// </summary>
			public const string ServerId = "@ServerId";
			public const string AttributeDefinitionServerId = "@AttributeDefinitionServerId";
			public const string Value = "@Value";
		}
	}

	public static class C
	{
		public const string ServerId = "ServerId";
		public const string AttributeDefinitionServerId = "AttributeDefinitionServerId";
		public const string Value = "Value";
	}


	public static class Table
	{
		public const string Create = @"CREATE TABLE [AttributeValues] (
[ServerId]                    INTEGER  NOT NULL PRIMARY KEY,
[AttributeDefinitionServerId] INTEGER  NOT NULL,
[Value]                       TEXT     NOT NULL,
UNIQUE(Value, AttributeDefinitionServerId)
);";
		public const string Drop = "DROP TABLE IF EXISTS AttributeValues";
	}
}
}
