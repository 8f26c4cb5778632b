namespace ZallaRen.WpfClient.Infrastructure
{
    /// <summary>
    /// Shows the about box of the program.
    /// </summary>
    public interface IAboutBoxController
    {
        void ShowDialog();
    }
}
