namespace ZallaRen;

/// <summary>
///     Identity of currently logged in user.
/// </summary>
public interface IUserIdentity
{
    /// <summary>
    ///     Get the currently logged in user name.
    /// </summary>
    string UserName { get; }
}
