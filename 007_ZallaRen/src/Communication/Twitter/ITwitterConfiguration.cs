/*
 * Exposes read-only Twitter options, including the allowed message length and the pixel sizes for
 * small and large images.
 */
namespace ZallaRen.Communication.Twitter
{
    public interface ITwitterConfiguration
    {
        bool IsEnabled { get; }

        string TwitterToken { get; }

        int TwitterMessageLength { get; }

        int SmallImageWidth { get; }

        int SmallImageHeight { get; }

        int LargeImageWidth { get; }

        int LargeImageHeight { get; }

        string TwitterRevokeUrl { get; }
    }
}
