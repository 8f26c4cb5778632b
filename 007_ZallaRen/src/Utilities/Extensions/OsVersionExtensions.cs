/*
 * Tests whether a version is 6.2 or later; a null version yields false.
 */
using System;

namespace ZallaRen.Utilities.Extensions;

public static class OsVersionExtensions
{
    public static bool IsWindows8OrHigher(this Version? @this)
     => @this?.Major > 6 ||
        @this?.Major == 6 && @this.Minor >= 2;
}
