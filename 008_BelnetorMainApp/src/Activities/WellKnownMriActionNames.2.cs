namespace Belnetor.MainApp.Activities
{
    /// <summary>
    /// This static class defines a number of well-known MRI action names.
    /// </summary>
    /// <see href="../../core/framework/Framework/Help/Common-Objects/New-and-changed-classes/Mri/MriAction.html"/>
    public static class WellKnownMriActionNames
    {
        /// <summary>
        /// Browse tree location action name ("browse")
        /// </summary>
        public const string BrowseToTreeLocation = "browse";
        /// <summary>
        /// Search action name ("search")
        /// </summary>
        public const string Search = "search";
        /// <summary>
        /// Open series action name ("series")
        /// </summary>
        public const string OpenSeries = "series";
        /// <summary>
        /// Release details action name ("release")
        /// </summary>
        public const string ReleaseDetails = "release";
        /// <summary>
        /// Show notifications action name ("shownotifications")
        /// </summary>
        public const string ShowNotifications = "shownotifications";
        /// <summary>
        /// Login action name ("login")
        /// </summary>
        public const string Login = "login";
    }
}
