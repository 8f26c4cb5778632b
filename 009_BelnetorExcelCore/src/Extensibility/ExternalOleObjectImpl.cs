/*
 * Mirrors Office enumerations for shadow style, text direction and ribbon control size; explicit
 * values such as -2 for mixed must match Office's numbers.
 */
namespace Belnetor.Excel.Core.Extensibility
{
    #region MS Office definitions

    public enum MsoShadowStyle
    {
        ShadowStyleNone = 0,

        ShadowStyleInnerShadow = 1,

        ShadowStyleMixed = -2,

        ShadowStyleOuterShadow = 2
    }

    public enum MsoTextDirection
    {
        TextDirectionNone = 0,

        TextDirectionLeftToRight = 1,

        TextDirectionMixed = -2,

        TextDirectionRightToLeft = 2
    }

    public enum RibbonXControlSize
    {
        Regular,

        Large
    }

    #endregion
}
