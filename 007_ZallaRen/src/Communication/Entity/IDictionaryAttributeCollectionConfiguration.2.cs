namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// Configuration for a Dictionary Attribute collection
    /// </summary>
    public interface IDictionaryAttributeCollectionConfiguration : ZallaRen.Utilities.IDatabaseAccessorConfiguration
    {

        /// <summary>
        /// If this is true, any dictionary attributes that are have too many values
        /// will be skipped. Should not be skipped by default
        /// </summary>
        /// <value><c>true</c> if [skip some dictionary attributes]; otherwise, <c>false</c>.</value>
        bool SkipSomeDictionaryAttributes { get; }
    }
}
