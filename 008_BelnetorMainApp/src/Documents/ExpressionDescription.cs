namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// An expression with its description as it is copied and pasted between lists and documents;
    /// either may be null (a pasted description only, or an expression without one). IsExpression
    /// is set where it came from the expression format rather than text.
    /// </summary>
    public sealed record ExpressionDescription(string? Expression, string? Description, bool IsExpression = false);
}
