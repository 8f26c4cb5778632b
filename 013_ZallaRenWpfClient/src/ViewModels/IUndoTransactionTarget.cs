using ZallaRen.AnalyticsProperties;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// A document view model whose changes are undone as transactions, which its view properties
    /// open on it.
    /// </summary>
    public interface IUndoTransactionTarget : IUndoTransactionSource
    {
    }
}
