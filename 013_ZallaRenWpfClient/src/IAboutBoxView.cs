namespace ZallaRen.WpfClient
{
    /// <summary>
    /// The about box window; its model is set by the about box view model.
    /// </summary>
    public interface IAboutBoxView : IView<AboutBoxViewModel>
    {
    }
}
