namespace ZallaRen.Analytics
{
    /// <summary>
    /// The new item view model.
    /// </summary>
    public interface IViewModelNewItem
    {
        /// <summary>
        /// Gets or sets a value indicating whether is it a new item.
        /// <remarks>Most often it's used to place a focus right away upon instantiation of the view.</remarks>
        /// </summary>
        bool IsNewItem { get; set; }

        /// <summary>
        /// Gets a value indicating whether the view model is edited.
        /// </summary>
        bool IsBeingEdited { get; }
    }
}
