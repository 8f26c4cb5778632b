namespace ZallaRen.WpfClient.Utilities
{
    using System.Linq;
    using System.Windows;

    using Prism;
    using Prism.Ioc;

    /// <summary>
    /// Wraps the system clipboard so it can be replaced in tests.
    /// </summary>
    public interface IClipboardAccessor
    {
        /// <summary>
        /// Retrieves data that has been placed on the system <see cref="System.Windows.Clipboard"/>, specifying whether errors should be ignored. 
        /// </summary>
        /// <param name="ignoreErrors">true to ignore errors; otherwise, false.  Using true to ignore errors might cause a return value of nullptr.</param>
        /// <returns>A <see cref="IDataObject"/> object.  Returns nullptr if the function failed.  If <paramref name="ignoreErrors"/> is true, the function will return data from the clipboard even though errors may have occurred.</returns>
        IDataObject GetClipboardDataObject( bool ignoreErrors = false );

        /// <summary>
        /// Places data on the system Clipboard using the specified <see cref="IDataObject"/> implementation (which can include arbitrary data and formats).
        /// </summary>
        /// <param name="data">The data to add to the Clipboard.</param>
        void SetClipboardDataObject( object data );
    }
}
