#nullable enable
namespace ZallaRen.AnalyticsProperties.PublishedAssets
{
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.Common;
    using CommunityToolkit.Mvvm.ComponentModel;

    using System;
    using System.Collections.ObjectModel;
    using System.Text.Json.Serialization;

    /// <summary>
    /// Represents the resource properties for a Chart or Page asset.
    /// </summary>
    public partial class ChartResource : ObservableObject, IPageOrChart
    {
        /// <summary>
        /// Gets the identifier of the Chart or Page.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Sets the value of the property without raising the <see cref="System.ComponentModel.INotifyPropertyChanged.PropertyChanged"/> event.
        /// </summary>
        /// <param name="newId">The new value of the property.</param>
        public void SetId(string newId)
        {
            // The check runs before assigning, so a null argument throws and leaves the current Id
            // unchanged.
            ArgumentNullExceptionEx.ThrowIfNull(newId);
            // Id is a plain property, so this change raises no PropertyChanged for Id or for any
            // other property.
            Id = newId;
        }

        /// <summary>
        /// Gets a header value for the Chart or Page.
        /// </summary>
        public string Header => Title;

        /// <summary>
        /// Gets or sets the title translation of the Chart or Page.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(Header))]
        private string title;

        /// <summary>
        /// Gets a value indicating whether the info expander is expanded.
        /// </summary>
        [JsonIgnore]
        public bool IsInfoExpanded => false;

        /// <summary>
        /// Gets or sets a value indicating whether the settings editor is expanded.
        /// </summary>
        [JsonIgnore]
        [ObservableProperty]
        private bool isSettingExpanded;

        /// <summary>
        /// Gets or sets the comment translation about the Chart or Page.
        /// </summary>
        [ObservableProperty]
        private string comment;

        /// <summary>
        /// Gets or sets the state of the description of the Chart or Page.
        /// </summary>
        public ChartDescriptionState ChartDescriptionState { get; set; }

        /// <summary>
        /// Gets the original comment of the Chart or Page.
        /// </summary>
        public string OriginalComment { get; }

        /// <summary>
        /// Gets the list of series names.
        /// </summary>
        public string[] UsedSeriesNames { get; }

        /// <summary>
        /// Gets the collection of tags associated with a Chart or Page.
        /// </summary>
        public ObservableCollection<string> Tags { get; }

        /// <summary>
        /// Gets the Interactivity of the Chart or Page.
        /// </summary>
        public AssetInteractivity Interactivity { get; }

        /// <summary>
        /// Gets the document link of the Chart or Page.
        /// </summary>
        public Mri DocumentLink { get; }

        /// <summary>
        /// Gets the publish profile of the Chart or Page.
        /// </summary>
        public PublishProfile Profile { get; }

        /// <summary>
        /// Gets or sets the author of the Chart or Page.
        /// </summary>
        public string? Author { get;  set; }

        /// <summary>
        /// Gets or sets the creation date and time of the Chart or Page.
        /// </summary>
        public DateTimeOffset? Created { get; set; }

        /// <summary>
        /// Gets a value indicating whether all sources of the Chart or Page are available to Quanovel.
        /// </summary>
        public bool AllSourcesAvailableToQuanovel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the image of the Chart or Page comes with document data.
        /// </summary>
        public bool IsImageWithDocumentData { get; set; }

        /// <summary>
        /// Gets or sets the last updated date and time of live data.
        /// </summary>
        [JsonIgnore]
        [ObservableProperty]
        private DateTimeOffset? liveDataLastUpdated;

        /// <summary>
        /// Gets a collection of document variables associated with a Chart or Page.
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<DocumentVariable> Variables { get; }

        /// <summary>
        /// Gets or sets the chart object.
        /// </summary>
        [JsonIgnore]
        [ObservableProperty]
        private object? chart;

        /// <summary>
        /// Gets a value indicating whether variable options should be shown for the Chart or Page.
        /// </summary>
        public bool ShowVariableOptions => Variables.Count > 0 && Interactivity.AllowVariables;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartResource"/> class.
        /// </summary>
        /// <param name="id">The identifier of the Chart or Page.</param>
        /// <param name="title">The title translation of the Chart or Page.</param>
        /// <param name="comment">The comment translation about the Chart or Page.</param>
        /// <param name="originalComment">The original comment of the Chart or Page.</param>
        /// <param name="tags">The collection of tags associated with a Chart or Page.</param>
        /// <param name="usedSeriesNames">The list of series names.</param>
        /// <param name="interactivity">The Interacitivty of the Chart or Page.</param>
        /// <param name="documentLink">The document link of the Chart or Page.</param>
        /// <param name="profile">The profile of the Chart or Page.</param>
        public ChartResource(
            string id,
            string title,
            string comment,
            string originalComment,
            ObservableCollection<string> tags,
            string[] usedSeriesNames,
            AssetInteractivity interactivity,
            Mri documentLink,
            PublishProfile profile)
        {
            Id = id;
            // The backing field is written instead of the generated Title property, so
            // construction raises no PropertyChanged for Title or Header.
            this.title = title;
            // The same applies to Comment: the field is set directly, so construction sends no
            // change notification.
            this.comment = comment;
            OriginalComment = originalComment;
            // A null array becomes an empty one, so UsedSeriesNames is never null after
            // construction. A non-null array is kept without copying.
            UsedSeriesNames = usedSeriesNames ?? Array.Empty<string>();
            // A null collection is replaced by a new empty one. Otherwise the caller's collection
            // is shared, so tags added on either side show in both.
            Tags = tags ?? new();
            // ShowVariableOptions reads AllowVariables only when Variables has items, because the
            // && short-circuits.
            Interactivity = interactivity;
            DocumentLink = documentLink;
            Profile = profile;
            // Variables always starts empty and is not serialized, so ShowVariableOptions stays
            // false until variables are added after construction.
            Variables = new();
        }
    }
}
