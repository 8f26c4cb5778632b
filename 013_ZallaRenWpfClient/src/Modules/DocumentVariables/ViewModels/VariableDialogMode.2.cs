/*
 * Two-valued enumeration telling a variable dialog whether it creates or edits.
 */
namespace ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels
{
    public enum VariableDialogMode
    {
        Create,
        Edit
    }
}
