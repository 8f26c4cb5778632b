/*
 * Shows a dialog for sending to Twitter; it returns nothing.
 */
namespace ZallaRen.WpfClient.Social
{
    public interface ISendToTwitterController
    {
        void ShowDialog();
    }
}
