
namespace ZallaRen.WpfClient.Modules.SocialMediaShareUtilities
{
    /// <summary>
    /// Is implement by the ViewModel to handle social media shares. This allows the social media module to access any spellchecker language specific to the view
    /// as well as a specific terminology service.
    /// </summary>
    /// <remarks>
    /// When this interface is used, the social media toolbar will adjust to the currently selected spellchecker language as well as the language chosen for the
    /// terminology service.
    /// </remarks>
    public interface ISpellcheckerState
    {
        /// <summary>
        /// Gets or sets the spellchecker language.
        /// </summary>
        /// <remarks>
        /// The spellchecker language determines the language for various aspects of the ViewModel and the social media share avenue. Specifically
        /// the linebreaks in Twitter shares, most of layout for email share and word replacement in Twitter shares.
        /// </remarks>
        string SpellcheckerLanguage { get; set; }
    }
}
