/*
 * Exposes the main menu's view as an untyped object.
 */
using System;
#nullable enable

namespace ZallaRen.WpfClient.Modules.WatchlistActivity
{
    public interface IMainMenuViewModel
    {
        Object View { get; }
    }
}
