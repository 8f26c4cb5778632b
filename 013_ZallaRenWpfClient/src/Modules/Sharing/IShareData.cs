/*
 * Shares DataToShare, with CanShareData telling whether sharing is currently possible.
 */
namespace ZallaRen.WpfClient.Modules.Sharing
{
    public interface IShareData
    {
        bool CanShareData { get; }

        void Share(DataToShare dataToShare);
    }
}
