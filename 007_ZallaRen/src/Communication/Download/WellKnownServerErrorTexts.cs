namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// Known error messages returned by the server to the Belnetor client
    /// </summary>
    public static class WellKnownServerErrorTexts
    {
        /// <summary>
        /// .. Not Found
        /// </summary>
        public const string NotFound = "Not found";

        /// <summary>
        /// .. No longer available
        /// </summary>
        public const string NoLongerAvailable = "The entity is no longer available";


        /// <summary>
        /// .. Alias not unique
        /// </summary>
        public const string AliasNotUnique = "Collision of aliases";


        /// <summary>
        /// .. Entity updated in the meanwhile 
        /// </summary>
        public const string EntityUpdatedInTheMeanwhile = "Entity updated in the meanwhile";        


        /// <summary>
        /// .. Not permitted 
        /// </summary>
        public const string NotPermitted = "Not permitted";        
    }
}
