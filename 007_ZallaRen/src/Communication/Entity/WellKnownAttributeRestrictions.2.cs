namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// Specifies some well-known values for attribute restrictions.
    /// </summary>
    /// <remarks>These values shall be stored in the <see cref="ZallaRen.Communication.Entity.Tables.AttributeDefinitions"/> table
    /// under the <see cref="ZallaRen.Communication.Entity.Tables.AttributeDefinitions.C.Restriction"/> column.
    /// </remarks>
    public static class WellKnownAttributeRestrictions
    {
        /// <summary>
        /// Signals that the string and/or DateTime value is a pure date (localized without time).
        /// </summary>
        public const string DateTimeDate = "date";

        /// <summary>
        /// Signals that the string value is valid JSON.
        /// </summary>
        public const string StringJson = "json";

        /// <summary>
        /// Signals that an integer value (short, int) is positive (i.e., value &gt;= 0).
        /// </summary>
        public const string IntPositive = "positive";

        /// <summary>
        /// Signals that an integer value (short, int) denotes a period in months.
        /// </summary>
        public const string Period = "period";

        /// <summary>
        /// Signals that a string value references another entity, denoting an entity path.
        /// </summary>
        public const string Entity = "entity";
    }
}
