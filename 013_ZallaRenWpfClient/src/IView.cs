/*
 * Ties a view to its model of type TModel, which can be set after construction.
 */
namespace ZallaRen.WpfClient
{
    public interface IView<TModel>
    {
        TModel Model { get; set; }
    }

}
