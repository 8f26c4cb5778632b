/*
 * Names the parameters an expression accepts and the kinds of expression target.
 */
namespace ZallaRen.Analytics.DynamicText
{
    /// <summary>
    /// The actual expression parameter names.
    /// </summary>
    public enum ExpressionParameter
    {
        PrefixDelimiter,
        Prefix,
        Suffix, 
        Missing,
        Format,
        Delimiter,
        ConditionTrue, 
        ConditionFalse
    }

    /// <summary>
    /// Invalid is value 0, so a default ExpressionType reads as Invalid.
    /// </summary>
    public enum ExpressionType
    {
        Invalid,
        Series,
        Document,
        Variable,
    }
}
