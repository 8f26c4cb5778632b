/*
 * Declares opening a Uri, without the background-download option IOpenLinkInBrowser offers.
 */
using System;
namespace ZallaRen.Utilities
{
  public interface IDefaultBrowser
  {
    void BrowseTo(Uri uri);
  }
}
