using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZallaRen.Analytics.Interop.ComTypes;
using IEnumString = System.Runtime.InteropServices.ComTypes.IEnumString;

namespace ZallaRen.WpfClient.Interop;

/// <summary>
/// The spell checker factory of Windows (spellcheck.h, CLSID_SpellCheckerFactory):
/// <c>new SpellCheckerFactory()</c> creates the COM object.
/// </summary>
[ComImport, Guid("8E018A9D-2415-4677-BF08-794EA61F94BB"), CoClass(typeof(SpellCheckerFactoryClass))]
public interface SpellCheckerFactory : ISpellCheckerFactory
{
}

[ComImport, Guid("7AB36653-1796-484B-BDFA-E74F1DB7C1DC")]
public class SpellCheckerFactoryClass
{
}

public static class EnumStringExtensions
{
    /// <summary>
    /// The strings of a COM string enumerator, one at a time, until it has no more.
    /// </summary>
    public static IEnumerable<string> EnumerateIEnumString(this IEnumString enumString)
    {
        var item = new string[1];
        while (enumString.Next(1, item, System.IntPtr.Zero) == 0)
            yield return item[0];
    }
}
