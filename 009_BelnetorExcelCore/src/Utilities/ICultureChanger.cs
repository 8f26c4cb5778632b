/*
 * ChangeCulture returns a disposable for use in a using block; DefaultSystemCulture gives the
 * system culture.
 */
using System;
using System.Globalization;

namespace Belnetor.Excel.Core.Utilities
{
    public interface ICultureChanger
    {
        IDisposable ChangeCulture();

        CultureInfo DefaultSystemCulture { get; }
    }
}
