using System.Windows.Input;

namespace ZallaRen.WpfClient.Utilities
{
    /// <summary>
    /// This intentionally has the same structure and methods as <see cref="ICommand"/> in order to allow ModelCommands
    /// to execute on a different target (which would ultimatively be a View like a DataGrid, TreeView...) that would normally
    /// not have access to the ViewModel executing and can report whether the execution is currently possible.
    /// The default implementation might handle that target always or perhaps stay inactive, it's an optional feature and ignored if not required.
    /// For example, the Copy (context menu / clipboard) operation only does what the User intended to do if it doesn't operate on the left panel even though
    /// there's just one ViewModel to handle the request (and that might dedicate it's work to the appropriate sub viewmodels inside).
    /// </summary>
    public interface ICommandTarget
    {
        /// <summary>
        /// Called before Execute so the target can claim the command first.
        /// </summary>
        void PreviewExecute( ExecutedRoutedEventArgs e );
        void Execute( ExecutedRoutedEventArgs e );
        /// <summary>
        /// Reports availability through the event arguments rather than a return value.
        /// </summary>
        void CanExecute( CanExecuteRoutedEventArgs e );
    }
}
