namespace ZallaRen.Communication.PerformanceTest
{
    using System.Collections.Generic;
    using System.Threading.Tasks;


    /// <summary>
    /// Specifies a controller for communication performance testing.
    /// </summary>
    /// <remarks>This can be used to trigger the server test and server selection procedures.</remarks>
    public interface ICommunicationPerformanceController
    {
        /// <summary>
        /// Starts the server selection process.
        /// </summary>
        /// <param name="unconditional">Specify a value if unconditional server selection shall be executed.</param>
        void StartServerSelection(bool unconditional);

        /// <summary>
        /// Gets the list of unreachable servers.
        /// </summary>
        /// <param name="includeTransient">Optional value to signal whether to include transient failures.</param>
        Task<IReadOnlyCollection<string>> GetListOfUnreachableServers(bool includeTransient = false);

        /// <summary>
        /// Clears the list of unreachable servers.
        /// </summary>
        Task ClearListOfUnreachableServers();
    }
}
