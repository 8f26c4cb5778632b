using System.Runtime.InteropServices;
using System.Text;

namespace ZallaRen.Analytics.AutomaticUpdates
{
    /// <summary>
    /// Provides a wrapper for <c>MsiGetProductInfo</c> and <c>MsiUseFeature</c>.
    /// </summary>
    public static class WindowsInstaller
    {
        #region Product

        /// <summary>
        /// Gets the current state of the given product property.
        /// </summary>
        /// <param name="product">The product to query, either as the full product code or the Windows Installer product (.msi) database name.</param>
        /// <param name="property">The product property name.</param>
        /// <returns>The requested property value.</returns>
        public static string? GetProductInfo(string product, string property)
        {
            // Two-call pattern: the first call, with no buffer, returns the value length without
            // the terminating null, so capacity is raised by one. Example: a 7-character value
            // gives capacity 7, and the buffer is created with 8.
            int capacity = 0;
            CheckError(NativeMethods.MsiGetProductInfo(product, property, null, ref capacity));
            StringBuilder capacityBuilder = new StringBuilder(++capacity);

            CheckError(NativeMethods.MsiGetProductInfo(product, property, capacityBuilder, ref capacity));
            return capacityBuilder.ToString();
        }
        #endregion

        #region Feature

        /// <summary>
        /// Calls <c>MsiUseFeature</c> for the specified feature.
        /// </summary>
        /// <param name="product">The full product code, or the Windows Installer product database (.msi) file name of an installed application.</param>
        /// <param name="feature">The feature name.</param>
        /// <returns>Returns the <see cref="InstallState"/> of the specified feature. </returns>
        public static InstallState UseFeature(string product, string feature)
        {
            // The native status is cast straight to InstallState.
            return (InstallState)NativeMethods.MsiUseFeature(product, feature);
        }

        #endregion

        #region Utility

        private static void CheckError(uint result)
        {
            if (result != 0)
            {
                // Any nonzero status throws, carrying the Windows Installer error code, for
                // example for an unknown product or property.
                throw new System.ComponentModel.Win32Exception((int)result);
            }
        }

        #endregion

        #region Native methods

        private static class NativeMethods
        {
            [DllImport("msi.dll", CharSet = CharSet.Unicode)]
            public static extern uint MsiGetProductInfo(
                string product,
                string property,
                [Out] StringBuilder data,
                ref int dataLength);

            [DllImport("msi.dll", CharSet = CharSet.Unicode)]
            public static extern uint MsiUseFeature(
                string product,
                string feature);
        }
        #endregion
    }
}
