namespace ZallaRen.Analytics.DynamicText
{
    /// <summary>
    /// default text resource using the injection model
    /// </summary>
    /// <seealso cref="IDefaultTexts" />
    public interface IDefaultTexts
    {
        /// <summary>
        /// return the given text for the provided name
        /// </summary>
        /// <param name="name">name of the text</param>
        /// <returns>text</returns>
        string this[string name] { get; }
    }
}
