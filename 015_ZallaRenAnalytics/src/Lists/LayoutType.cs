namespace ZallaRen.Analytics.Lists
{
    /// <summary>
    /// The entity layouts whose titles a list builds; the name is the entity type.
    /// </summary>
    public enum LayoutType
    {
        TimeSeries
    }
}
