/*
 * Declares opening a Uri; allowBackgroundDownload is false when omitted.
 */
using System;
namespace ZallaRen.Utilities
{
  public interface IOpenLinkInBrowser
  {
    void BrowseTo(Uri uri, bool allowBackgroundDownload = false);
  }
}
