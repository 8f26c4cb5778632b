namespace ZallaRen.Communication.Search
{
    /// <summary>
    /// Screening operator expressions.
    /// </summary>
    public enum ScreeningOperation
    {
        /// <summary>
        /// Is Equal to.
        /// </summary>
        Equal,

        /// <summary>
        /// Is Greater than.
        /// </summary>
        Greater,

        /// <summary>
        /// Is Greater than or Equal to.
        /// </summary>
        GreaterEqual,

        /// <summary>
        /// Is Less than.
        /// </summary>
        Less,

        /// <summary>
        /// Is Less than or Equal to.
        /// </summary>
        LessEqual,

        /// <summary>
        /// Is Between Exclusive.
        /// </summary>
        BetweenExclusive,

        /// <summary>
        /// Is Between Inclusive.
        /// </summary>
        BetweenInclusive,

        /// <summary>
        /// Is Not Between Exclusive.
        /// </summary>
        NotBetweenExclusive,

        /// <summary>
        /// Is Not Between Inclusive.
        /// </summary>
        NotBetweenInclusive
    }
}
