#region Using Directives

using System;
using System.Collections.Generic;

using ZallaRen.AccountSettings;

#endregion Using Directives

namespace ZallaRen.AnalyticsProperties.ContainerUtilities
{
    #region Class AllTrueAccountRoleSource

    /// <summary>
    /// AllTrueAccountRoleSource
    /// </summary>
    /// 
    /// <seealso cref="IAccountRoleSource"/>
    /// 
    public sealed class AllTrueAccountRoleSource : IAccountRoleSource 
    {
        #region IAccountRoleAccessor Implementation
        
        /// <summary>
        /// Gets the name of the profile.
        /// </summary>
        /// 
        /// <returns>
        /// The name of the profile.
        /// </returns>
        /// 
        public string 
        GetProfileTitle()
        {
            // No profile name is exposed.
            return string.Empty;
        }

        /// <summary>
        /// Gets a value indicating whether this instance has access to the specified access name.
        /// </summary>
        /// <param name="accessName">Name of the access.</param>
        /// <returns>
        ///   <c>true</c> if this instance has access to the specified access name; otherwise, <c>false</c>.
        /// </returns>
        public bool 
        HasAccess(string accessName) 
        {
            // Every access name is granted, including null or empty ones; the argument is never
            // read.
            return true;
        }
        
        /// <summary>
        /// Gets a value indicating whether this instance is ready.
        /// This value indicates whether the system is initialized with proper access rights.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is ready; otherwise, <c>false</c>.
        /// </value>
        public bool 
        IsReady 
        {
            // Always ready and the answers never change, so UserRoleChanged is never raised and
            // SetAccountAccess stores nothing.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has access to any of the specified access names.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has access to any of the specified access names; otherwise, <c>false</c>.
        /// </value>
        public bool 
        HasAccessToAny(params string[] accessName) 
        {
            // True even when no names are passed.
            return true;
        }

        /// <summary>
        /// Occurs when [user role changed].
        /// </summary>    
        public event EventHandler<EventArgs> 
        UserRoleChanged;

        /// <summary>
        /// Sets the account access.
        /// </summary>
        /// <param name="profileTitle">The profile title.</param>
        /// <param name="accessNames">The access names.</param>
        public void 
        SetAccountAccess(string profileTitle, HashSet<string> accessNames) 
        {

        }

        #endregion Service Contract
    }
    #endregion AllTrueAccountRoleSource
}
