using System;

namespace ZallaRen.Analytics.AutomaticUpdates
{
    /// <summary>
    /// A newer version found by the update check: the full package, the patch, or both, to download
    /// and install.
    /// </summary>
    public sealed class Update
    {
        public Update(string description, Version newVersion, Uri packageUrl, Uri patchUrl, bool isUpdateLikelyToSucceed)
        {
            Description = description;
            NewVersion = newVersion;
            PackageUrl = packageUrl;
            PatchUrl = patchUrl;
            IsUpdateLikelyToSucceed = isUpdateLikelyToSucceed;
        }

        public string Description { get; }

        public Version NewVersion { get; }

        /// <summary>
        /// The installer package; null when the patch alone brings the installed version up to date.
        /// </summary>
        public Uri PackageUrl { get; }

        public Uri PatchUrl { get; }

        /// <summary>
        /// False when the user may not install it (not an administrator, and no patch-only update
        /// authorized for limited users).
        /// </summary>
        public bool IsUpdateLikelyToSucceed { get; }

        /// <summary>
        /// Where the installation comes from, handed to the installer: the package's address, or the
        /// patch's when only the patch is installed.
        /// </summary>
        public string SourcePath => (PackageUrl ?? PatchUrl)?.ToString();
    }
}
