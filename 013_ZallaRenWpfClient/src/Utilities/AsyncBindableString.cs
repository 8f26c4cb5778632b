namespace ZallaRen.WpfClient.Utilities
{
    /// <summary>
    /// A text for a binding (such as a tooltip in the formula editor's completion list).
    /// </summary>
    public sealed class AsyncBindableString
    {
        public AsyncBindableString(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public override string ToString() => Value;
    }
}
