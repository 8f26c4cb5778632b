/*
 * Checks whether a runtime `Architecture` value is 64-bit x86.
 */
using System.Runtime.InteropServices;

namespace ZallaRen
{
    public static class ArchitectureExtensions
    {
        public static bool Isx64(this Architecture @this) => @this == Architecture.X64;
    }
}
