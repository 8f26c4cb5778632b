namespace ZallaRen.Providers.CyveLia
{
  /// <summary>
  /// Endpoints and request limits for the CyveLia provider.
  /// </summary>
  public interface ICyveLiaConfiguration
  {
    string CyveLiaApiUrl
    {
      get;
    }

    string CyveLiaRevokeUrl
    {
      get;
    }

    int CyveLiaMaxSimultaneousRequests
    {
      get;
    }

    /// <summary>
    /// Caps how many requests may be combined into one URL.
    /// </summary>
    int CyveLiaMaxRequestsInUrl
    {
      get;
    }
  }
}
