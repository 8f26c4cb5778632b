namespace ZallaRen.WpfClient.Modules.FormulaLanguage
{
    /// <summary>
    /// A function that the formula editor offers: its signature, its description with that of its
    /// parameters, its group, name and number of parameters.
    /// </summary>
    public sealed record FormulaLanguageEditorFunction(string Signature, string Description, string Group, string Name, int ParameterCount);
}
