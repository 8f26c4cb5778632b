namespace ZallaRen.Common.Dtos;

/// <summary>
/// How to sign in with a third-party identity provider: its authority, the client id registered
/// with it and the scopes to ask for, as the token exchange service describes them.
/// </summary>
public sealed record ExternalAuthenticatorInfo(string? Authority, string? ClientId, string[] Scopes);
