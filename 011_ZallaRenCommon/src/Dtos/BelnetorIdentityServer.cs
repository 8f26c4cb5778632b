namespace ZallaRen.Common.Dtos;

/// <summary>
/// Shared route, audience, client id and scope strings. The server and its clients must agree on
/// these exact values, so a change on one side alone breaks authentication.
/// </summary>
public static class BelnetorIdentityServer
{
  /// <summary>
  /// Nested classes form the route hierarchy, the controller route first and then the endpoint
  /// route.
  /// </summary>
  public static class AccountController
  {
    public const string Route = "account";

    /// <summary>
    /// Endpoint route relative to the account controller route.
    /// </summary>
    public static class ConnectConfirmEndpoint
    {
      public const string Route = "connectconfirm";
    }

    /// <summary>
    /// Endpoint route relative to the account controller route.
    /// </summary>
    public static class ConnectEndpoint
    {
      public const string Route = "connect";
    }
  }

  /// <summary>
  /// Constants that identify services, clients and permissions to the identity server.
  /// </summary>
  public static class IdentityConfiguration
  {
    /// <summary>
    /// The audience describes which services are supposed to validate, and eventually accept a given JWT token.
    /// Originally, when discussing best practices for auth with MS, we were made to believe that each service
    /// having its own unique audience was very important. The .net library issuing tokens allows us to specify
    /// multiple audiences for a single token, so we tried that and it appeared to work.
    /// After some investigation on this topic, we discovered that MS warns about these multiple validations
    /// and can in worst case result in successful MITM attacks. Some relevant links, for further reading;
    ///
    /// Discussion for multiple audiences;
    /// https://stackoverflow.com/questions/55084633/single-jwt-token-for-multiple-audiences-is-it-a-good-practice
    /// JWT Standard;
    /// https://datatracker.ietf.org/doc/html/rfc7519#section-4.1.3
    /// MS Claim-Validation warning (for most recent version) #4;
    /// https://learn.microsoft.com/en-us/dotnet/api/microsoft.identitymodel.tokens.tokenvalidationparameters.validateaudience?view=msal-web-dotnet-latest
    /// </summary>
    public static class Audiences
    {
      /// <summary>
      /// Should be removed when no servers use it
      /// </summary>
      public const string WebApi = "quanovel_web_api";

      /// <summary>
      /// Should be removed when no servers use it
      /// </summary>
      public const string ChartServer = "quanovel_net_api";

      /// <summary>
      /// Should be removed when no servers use it
      /// </summary>
      public const string Amplify = "quanovel_amp";

      /// <summary>
      /// Should be removed when no servers use it
      /// </summary>
      public const string Desktop = "quanovel_desktop";

      /// <summary>
      /// Should be removed when no servers use it
      /// </summary>
      public const string CustomerWebPanel = "quanovel_customer_web_panel";

      /// <summary>
      /// Should be removed when no servers use it
      /// </summary>
      public const string DataEditor = "quanovel_data_editor";

      /// <summary>
      /// Should be removed when no servers use it
      /// </summary>
      public const string LabelService = "quanovel_label_service";
    }

    /// <summary>
    /// Contains the strings clients use to identify themselves to eachother and act on behalf of eachother - they also use
    /// it, with the same strings, to identify who they are to the identity server, and authenticate.
    /// </summary>
    public static class ClientIds
    {
      /// <summary>
      /// Some client ids match audience strings exactly, for example the customer web panel, data
      /// editor and label service ids. Renaming one of a matching pair does not rename the other.
      /// </summary>
      public const string QuanovelMainapp = "quanovel_mainapp";
      public const string QuanovelAvaloniaApp = "quanovel_avalonia";
      public const string QuanovelCustomerWebPanel = "quanovel_customer_web_panel";
      public const string QuanovelDataEditor = "quanovel_data_editor";
      public const string QuanovelLabelService = "quanovel_label_service";
      /// <summary>
      /// Every value here must match what the identity server has registered for that client, or
      /// authentication fails.
      /// </summary>
      public const string QuanovelMcp = "quanovel_mcp";

      /// <summary>
      /// The credential flow uses an extra property not defined in the oauth spec, which is also sometimes
      /// referred to as grant_for, where a client uses credentials to authenticate to the identity server,
      /// but then request that the resulting token be delegated for a user - not for itself.
      /// </summary>
      public const string ClientCredentialFlow = "IdentityServer";

      /// <summary>
      /// These flows use an extra query parameter not defined in oauth specs. The multiapi strings are older
      /// names for what now is commonly referred to as grant_for or delegation; the server will intercept the
      /// client's own login using client credentials, but instead of authenticating the client itself, the
      /// authorization server will issue a token which can be interpreted by the UserAuthenticationService.
      /// </summary>
      public const string AuthorizationCodeFlow = "IdentityServer_delegated";
    }

    /// <summary>
    /// Scope strings follow the form audience prefix, a dot, then a permission name. For example
    /// "quanovel_web_api.read_mb" joins the WebApi audience with read_mb.
    /// </summary>
    public static class Scopes
    {
      /// <summary>
      /// Ideally anything with a scope should have the server's audience string as prefix,
      /// but existing scopes are grandfathered in.
      /// </summary>
      public const string ChartServerApi = "quanovel_net_api.read_charts";
      /// <summary>
      /// The prefix matches the WebApi audience constant, so the two must change together.
      /// </summary>
      public const string ApiScopeReadMb = "quanovel_web_api.read_mb";
      public const string ApiScopeReadIh = "quanovel_web_api.read_ih";
      public const string ApiScopeWriteIh = "quanovel_web_api.write_ih";
      public const string ApiScopeReadDocs = "quanovel_web_api.read_docs";
      public const string ApiScopeWriteDocs = "quanovel_web_api.write_docs";
      public const string ApiScopeReadStructure = "quanovel_web_api.read_structure";
      public const string ApiScopeSearchMb = "quanovel_web_api.search_mb";
      public const string ApiScopeReadFilters = "quanovel_web_api.read_filters";
      public const string ApiScopeWriteFilters = "quanovel_web_api.write_filters";
      public const string ApiScopeSearchRetrievalMcp = "quanovel_web_api.search_retrieval_mcp";
      /// <summary>
      /// Here the prefix carries an "_api" suffix, so it does not equal any audience constant.
      /// </summary>
      public const string AvaloniaServerApi = "quanovel_amp_api.avalonia";
      public const string DesktopServerApi = "quanovel_desktop_api.mainapp";
      public const string LabelServiceAccess = "quanovel_label_service_api.access";
    }
  }
}
