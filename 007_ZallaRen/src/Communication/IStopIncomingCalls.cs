using System;

namespace ZallaRen.Communication
{
    /// <summary>
    /// Interface form classes controlling if connection (e.g. to server) should occur at any time (e.g. to avoid time consuming and unwanted calling server during other time consuming operations).
    /// 
    /// E.g. Offline connectivy proccesses intense txt file reading/writing. Thus some of its internals creates blocking of any action until such operation is done (or overruled via this interface).
    /// </summary>
    public interface IStopIncomingCalls
    {
        /// <summary>
        /// Stop any thread except current thread from sending any calls to external systems (e.g. file or server).
        /// </summary>
        /// <exception cref="ArgumentException">Thrown when an argument passed to a method is invalid.</exception>
        IDisposable ClaimBusy();

        /// <summary>
        /// Gets a value indicating whether this instance is claimed.
        /// </summary>
        /// <value><c>true</c> if this instance is claimed; otherwise, <c>false</c>.</value>
        bool IsClaimed { get; }
    }
}
