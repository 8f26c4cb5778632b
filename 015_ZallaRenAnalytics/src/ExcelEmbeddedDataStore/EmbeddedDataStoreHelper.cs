using ZallaRen.Analytics.Interop;
using ZallaRen.Analytics.Interop.ComTypes;

namespace ZallaRen.Analytics.ExcelEmbeddedDataStore
{
    /// <summary>
    /// Helper class for working with embedded datastores.
    /// </summary>
    public static class EmbeddedDataStoreHelper
    {
        /// <summary>
        /// Writes the format header.
        /// </summary>
        public static void WriteFormatHeader(IStorage storage)
        {
            // Marks the storage with the GUID of EmbeddedDataStoreComObject so the embedded object
            // is bound to that class.
            NativeMethods.WriteClassStg(storage, (typeof(EmbeddedDataStoreComObject).GUID));
            // RegisterClipboardFormat returns the same id for the same name within a session; the
            // id is cast to the 16-bit format value the call takes.
            NativeMethods.WriteFmtUserTypeStg(storage, (ushort)NativeMethods.RegisterClipboardFormat("Garderen.EmbeddedDataStore"), "Quanovel Excel Data set");
        }
    }
}
