namespace ZallaRen.Logging
{
    /// <summary>
    /// The status message that is shown now; an empty text shows nothing.
    /// </summary>
    public sealed record StatusMessage(string Text)
    {
        public static StatusMessage Empty { get; } = new(string.Empty);

        public override string ToString() => Text;
    }
}
