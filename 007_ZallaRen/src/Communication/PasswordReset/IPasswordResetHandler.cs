namespace ZallaRen.Communication.PasswordReset
{
    /// <summary>
    /// Specifies the password reset handler.
    /// </summary>
    public interface IPasswordResetHandler
    {
        /// <summary>
        /// Request a new, temporary password for the given email or user name on the server.
        /// </summary>
        /// <param name="emailOrUserName">The email or user name for which to request.</param>
        void RequestPasswordReset(string emailOrUserName);
    }
}
