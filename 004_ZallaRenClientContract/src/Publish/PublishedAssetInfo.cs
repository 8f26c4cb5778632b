using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ZallaRen.ClientContract.Localization;

namespace ZallaRen.ClientContract.Publish
{
    /// <summary>
    /// Contains general information of assets like author information, classification and
    /// Tags.
    /// </summary>
    public partial class PublishedAssetInfo : ObservableValidator
    {
        #region **public properties

        /// <summary>
        /// Gets or sets a value indicating whether the asset is public.
        /// </summary>
        [ObservableProperty]
        [property: JsonIgnore]
        private bool _isPublic;

        /// <summary>
        /// Gets or sets a value indicating whether the application is an internal application.
        /// </summary>
        [ObservableProperty]
        [property: JsonIgnore]
        private bool _isInternal;

        /// <summary>
        /// Gets or sets the user defined title of the asset that is used in the Browse tab of the
        /// AURA client.
        /// </summary>
        [ObservableProperty]
        [Required]
        [StringLength(40, MinimumLength = 4)]
        private string _title = "";

        /// <summary>
        /// Gets or sets the user defined description of the asset that is used in the Browse tab of the
        /// AURA client.
        /// </summary>
        [ObservableProperty]
        private string _description = "";

        /// <summary>
        /// Gets or sets the first and last name of the author of the asset.
        /// </summary>
        [ObservableProperty]
        [Required]
        [StringLength(32, MinimumLength = 2)]
        private string _author = "";

        /// <summary>
        /// Gets or sets the name of organization that the author belongs to.
        /// </summary>
        [ObservableProperty]
        [Required]
        [StringLength(32, MinimumLength = 2)]
        private string _company = "";

        /// <summary>
        /// Gets the list of tags that classify the asset in global categories.
        /// </summary>
        public Dictionary<string, bool> Classification { get; } = new Dictionary<string, bool>()
        {
            { "charts", false },
            { "dials_and_gauges", false },
            { "telephony", false },
            { "maps_and_navigation", false },
            { "media_player", false },
            { "anything", false },
            { "other", false },
        };

        /// <summary>
        /// Gets or sets the path to the file representing the asset.
        /// </summary>
        [ObservableProperty]
        private string _formattedPath = "";

        /// <summary>
        /// Gets or sets a list of tags that are attached to the asset for compatibility and
        /// searchability.
        /// </summary>
        public required string[] Tags { get; set; }

        #endregion
    }

    /// <summary>
    /// Extension methods that build display text for a PublishedAssetInfo. The description does not
    /// read the asset itself; it depends only on the arguments.
    /// </summary>
    public static class PublishedAssetInfoExtension
    {
        #region **public methods

        /// <summary>
        /// Returns a text for the description in the Localization file.
        /// </summary>
        /// <param name="localization">The localization service object.</param>
        /// <param name="publisher">The name of the publisher.</param>
        /// <param name="appName"> The name of the application.</param>
        /// <param name="version">The version of the Qt library.</param>
        /// <returns> A text for the description</returns>
        public static string GetPreferredDescription(this PublishedAssetInfo _, ILocalizationService localization, string publisher, string appName, Version version)
        {
            // The " in {appName}" part is dropped for Qt itself, so the text never reads "built
            // with Qt in Qt". For example, appName "Maps" gives the suffix " in Maps".
            var suffix = appName is "Qt" ? "" : $" in {appName}";
            // The English sentence is passed to the localization lookup together with the
            // "DescriptionLabel" key. Version prints through ToString, so 6.5.0 yields "built with
            // Qt 6.5.0".
            return localization["DescriptionLabel", $"A library published by {publisher.AsColoredTextBlock()}{suffix}, built with Qt {version}"];
        }

        /// <summary>
        /// Returns the title of the asset, or a localized placeholder if no title is set.
        /// </summary>
        /// <param name="localization">The localization service object.</param>
        /// <returns>A text for the title</returns>
        public static string GetPreferredTitle(this PublishedAssetInfo self, ILocalizationService localization)
        {
            // Only an exactly empty title gets the placeholder. A whitespace title is returned as
            // it is, and so is a null title, because null does not match "".
            return self.Title is "" ? localization["TitleLabel", "Some Title (Required)"] : self.Title;
        }

        #endregion
    }
}
