namespace ZallaRen.WpfClient
{
    /// <summary>
    /// A dialog window whose model is its view model; shown through IModalDialogHost.
    /// </summary>
    public interface IDialogView<TModel> : IWindowView, IView<TModel>
    {
    }
}
