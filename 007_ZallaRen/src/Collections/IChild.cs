/*
 * Gives an object a settable reference to its parent of type TParent.
 */
namespace ZallaRen.Collections;

public interface IChild<TParent>
{
    #region Public properties / methods

    TParent Parent { get; set; }

    #endregion

}
