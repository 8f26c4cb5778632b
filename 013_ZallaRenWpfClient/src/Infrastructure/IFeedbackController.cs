namespace ZallaRen.WpfClient.Infrastructure
{
    /// <summary>
    /// Shows the dialog in which the user sends a message to support; the premium-access form
    /// opens it for a request to upgrade the account.
    /// </summary>
    public interface IFeedbackController
    {
        void ShowDialog();

        void ShowDialogForPremiumAccess();
    }
}
