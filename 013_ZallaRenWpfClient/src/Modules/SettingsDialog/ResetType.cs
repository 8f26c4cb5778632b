/*
 * Flags of reset actions that can be combined bitwise.
 */
namespace ZallaRen.WpfClient.Modules.SettingsDialog {
    using System;

    [Flags]
    public enum ResetType {
        None = 0,
        ClearCache = 1,
        Reload = 2,
        /// <summary>
        /// Equals ClearCache | Reload, since 1 | 2 = 3.
        /// </summary>
        Full = 3,
        ReloadWhenCancelled = 4
    }
}
