namespace ZallaRen.Communication.CyveLia
{
    using System.Threading;
    using System.Threading.Tasks;


    /// <summary>
    /// Defines a communication used to support the CyveLia formula editor user interface polling protocol.
    /// </summary>
    public interface ICyveLiaUIPolling
    {
        /// <summary>
        /// Gets the "CyveLiaAppProtocolUI" application callback URI.
        /// </summary>
        /// <param name="cancellationToken">Specifies a cancellation token.</param>
        /// <returns>A tuple with the URL and state string.</returns>
        Task<(string State, string Callback)> GetCyveLiaCallbackUrl(CancellationToken cancellationToken);

        /// <summary>
        /// Gets the CyveLia response to the user interface request.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="cancellationToken">Specifies a cancellation token.</param>
        Task<CyveLiaFormulaUIResponse> GetCyveLiaResponse(string state, CancellationToken cancellationToken);

        /// <summary>
        /// Invalidates the state.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="cancellationToken">Specifies a cancellation token.</param>
        Task InvalidateState(string state, CancellationToken cancellationToken);
    }
}
