namespace ZallaRen.Collections;

/// <summary>Reference to a parent object in a parent-child chain.</summary>
public interface IReadOnlyChild<out TParent>
{
    #region Public properties / methods

    /// <summary>Gets the parent of the current object in a parent-child chain.</summary>
    TParent Parent { get; }

    #endregion
}
