namespace ZallaRen.Collections;

/// <summary>
/// An interface that allows you to perform descriptive or copy-on-modify operations on a tree.
/// </summary>
public interface IBinaryTree<out T>
{
    #region Public properties / methods

    /// <summary>
    /// Returns true if this is an empty tree.
    /// </summary>     
    bool IsEmpty { get; }

    /// <summary>
    /// Gets the value at this node.
    /// </summary>
    T Value { get; }

    /// <summary>
    /// Gets the left child of this tree.
    /// </summary>
    IBinaryTree<T> Left { get; }

    /// <summary>
    /// Gets the right child of this tree.
    /// </summary>
    IBinaryTree<T> Right { get; }

    #endregion

}
