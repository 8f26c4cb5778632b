/*
 * Exposes the toolbar's view as an untyped object.
 */
using System;
#nullable enable

namespace ZallaRen.WpfClient.Modules.WatchlistActivity
{
    public interface IToolBarViewModel
    {
        Object View { get; }
    }
}
