using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace ZallaRen.Analytics;

/// <summary>Static methods for Windows installer.</summary>
public static class WindowsInstaller
{
    private static class NativeMethods
    {
        [DllImport("msi.dll", EntryPoint = "MsiGetProductInfo", CharSet = CharSet.Unicode)]
        public static extern uint MsiGetProductInfo(string? product, string? property, [Out] StringBuilder? data, ref int dataLength);

        [DllImport("msi.dll", EntryPoint = "MsiUseFeature", CharSet = CharSet.Unicode)]
        public static extern uint MsiUseFeature(string? product, string? feature);
    }

    /// <summary>Gets the product info for a MSI package.</summary>
    /// <param name="product">Product name.</param>
    /// <param name="property">Property.</param>
    /// <returns>The product info.</returns>
    public static string GetProductInfo(string product, string property)
    {
        // The first call passes a null buffer to get the required length in characters.
        var pcchValueBuf = 0;
        CheckError(NativeMethods.MsiGetProductInfo(product, property, null, ref pcchValueBuf));

        // The length is incremented to leave room for the terminating null, and the second call
        // fills the buffer.
        var sb = new StringBuilder(++pcchValueBuf);
        CheckError(NativeMethods.MsiGetProductInfo(product, property, sb, ref pcchValueBuf));

        return sb.ToString();
    }

    /// <summary>The MsiUseFeature function reports to Windows Installer that a feature is being used and indirectly causes that feature to be installed on demand.</summary>
    /// <param name="product">
    /// The product code of the product that the feature is a part of. The caller can use <c>NULL</c> to specify that the name of the product is the same as the calling application.
    /// </param>
    /// <param name="feature">
    /// The name of the feature. This comes from the Feature table of the Windows Installer database.
    /// </param>
    /// <returns>The current state of the given feature.</returns>
    public static InstallState UseFeature(string product, string feature)
    {
        // The native return value is cast directly, so any value the installer returns maps onto
        // InstallState unchecked.
        return (InstallState)NativeMethods.MsiUseFeature(product, feature);
    }

    private static void CheckError(uint result)
    {
        // Any nonzero Windows Installer return code is raised as a Win32Exception that carries
        // that code.
        if (result != 0)
        {
            throw new System.ComponentModel.Win32Exception((int)result);
        }
    }
}
