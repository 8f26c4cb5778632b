/*
 * Shows a dialog for sending to LinkedIn; it returns nothing.
 */
namespace ZallaRen.WpfClient.Social
{
    public interface ISendToLinkedInController
    {
        void ShowDialog();
    }
}
