/*
 * Names two sides, right and bottom, with values 0 and 1.
 */
namespace ZallaRen.Collections;

public enum TrellisSide
{
    Right,
    Bottom,
}
