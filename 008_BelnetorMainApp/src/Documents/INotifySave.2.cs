namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// A notification that announces the beginning of a save operation (from documents of probe to publication document).
    /// </summary>
    public interface INotifySave
    {
        /// <summary>
        /// Invoked immediately before content will be written into the file.
        /// </summary>
        void BeforeSave();
    }
}
