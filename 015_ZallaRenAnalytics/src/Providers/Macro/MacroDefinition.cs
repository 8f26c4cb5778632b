namespace ZallaRen.Analytics.Providers.Macro
{
    /// <summary>
    /// A macro entry point that a macro file offers: its name, the group the file is filed under
    /// and the file's comment.
    /// </summary>
    public sealed class MacroDefinition
    {
        public MacroDefinition(string name, string group, string comment)
        {
            Name = name;
            Group = group;
            Comment = comment;
        }

        public string Name { get; }

        public string Group { get; }

        public string Comment { get; }
    }
}
