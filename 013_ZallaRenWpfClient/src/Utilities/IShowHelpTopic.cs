/*
 * Shows help for the given topic string.
 */
namespace ZallaRen.WpfClient.Utilities
{
    public interface IShowHelpTopic
    {
        void Show( string topic );
    }
}
