using System.Collections.Generic;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// A node of a tree of view models: generic tree code reads its children through this
    /// read-only view.
    /// </summary>
    public interface ITreeItem
    {
        IReadOnlyCollection<object> Children { get; }
    }
}
