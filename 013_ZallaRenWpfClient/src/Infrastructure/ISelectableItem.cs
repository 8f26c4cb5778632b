namespace ZallaRen.WpfClient.Infrastructure
{
    /// <summary>
    /// A value that keeps its own "included" flag; a <see cref="SelectableItemViewModel{T}"/>
    /// around it reads and writes that flag instead of its own.
    /// </summary>
    public interface ISelectableItem
    {
        bool IsIncluded { get; set; }
    }
}
