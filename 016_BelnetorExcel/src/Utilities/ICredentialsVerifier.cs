namespace Belnetor.Excel.Utilities
{
    /// <summary>
    /// Whether the user has entered credentials for the data server.
    /// </summary>
    public interface ICredentialsVerifier
    {
        bool HasCredentials { get; }
    }
}
