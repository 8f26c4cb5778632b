namespace ZallaRen.Communication
{
    /// <summary>
    /// What kind of problem has occurred during authentication ... In theory different problem types
    /// should have different texts and actions should be requested based on this hint
    /// </summary>
    public enum AuthenticationIssueHint
    {
        /// <summary>
        /// Account problem
        /// </summary>
        Account = 0,
        /// <summary>
        /// Proxy Problem - client can probably use a different proxy to connect
        /// </summary>
        Proxy = 1,
        /// <summary>
        /// Network connectivity problem
        /// </summary>
        Network = 2
    }
}
