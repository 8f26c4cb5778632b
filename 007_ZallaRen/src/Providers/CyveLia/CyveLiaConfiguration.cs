namespace ZallaRen.Providers.CyveLia
{
    using ZallaRen.Settings2;

    /// <summary>
    /// Settings for CyveLia Pricing Services Data Provider
    /// </summary>
    public class CyveLiaConfiguration : SettingsInstanceBase, ICyveLiaConfiguration
    {
        /// <summary>
        /// Passes true as the third base argument; its meaning lives in SettingsInstanceBase, so
        /// check there before changing it.
        /// </summary>
        public CyveLiaConfiguration(ISettingsMetadata metadata, ISettingsSource settingsSource) : base(metadata, settingsSource, true)
        {
        }

        #region Settings with corresponding properties on SettingsInstanceBase

        /// <summary>
        /// CyveLia API URL
        /// </summary>
        [Setting()]
        string ICyveLiaConfiguration.CyveLiaApiUrl 
        {
            // Explicit interface implementation, so callers must go through ICyveLiaConfiguration.
            // The string key must match the setting name exactly.
            get { return (string)this.GetValue("CyveLiaApiUrl"); }
        }

        /// <summary>
        /// CyveLia Revoke token URL
        /// </summary>
        [Setting()]
        string ICyveLiaConfiguration.CyveLiaRevokeUrl 
        {
            get { return (string)this.GetValue("CyveLiaRevokeUrl"); }
        }

        /// <summary>
        /// Maximum number of simultaneous requests with CyveLia service
        /// </summary>
        [Setting(5)]
        int ICyveLiaConfiguration.CyveLiaMaxSimultaneousRequests 
        {
            // The cast to int assumes the store yields a boxed int; a stored long or string would
            // throw InvalidCastException here.
            get { return (int)this.GetValue("CyveLiaMaxSimultaneousRequests"); }
        }

        /// <summary>
        /// Maximum number of request to insert in URL
        /// </summary>
        [Setting(200)]
        int ICyveLiaConfiguration.CyveLiaMaxRequestsInUrl 
        {
            get { return (int)GetValue("CyveLiaMaxRequestsInUrl"); }
        }

        #endregion

    }
}
