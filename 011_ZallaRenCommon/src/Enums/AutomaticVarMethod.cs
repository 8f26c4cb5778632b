/*
 * Names three lag schemes, with explicit values zero through two.
 */
namespace ZallaRen.Common.Enums;

public enum AutomaticVarMethod
{
  RegularLags = 0,
  SymmetricLags = 1,
  SemiSymmetricLags = 2
}
