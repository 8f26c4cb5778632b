namespace ZallaRen.Communication.LinkedIn
{
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;


    /// <summary>
    /// Provides the LinkedIn communication API.
    /// </summary>
    public interface ILinkedInCommunication
    {
        /// <summary>
        /// Loads the user data.
        /// </summary>
        /// <remarks>The first time this is called, it requests access to LinkedIn.</remarks>
        Task<LinkedInUserInformation> LoadUserData();

        /// <summary>
        /// Requests access to LinkedIn from the user.
        /// </summary>
        /// <param name="token">A cancellation token for the async operation.</param>
        Task<bool> RequestAccess(CancellationToken token);

        /// <summary>
        /// Posts an image in LinkedIn.
        /// </summary>
        /// <param name="share">The share.</param>
        /// <param name="mediaTitle">The media title.</param>
        /// <param name="mediaAltText">The alternative text for the media.</param>
        /// <param name="imagePath">The image path.</param>
        /// <param name="token">A token to cancel the operation.</param>
        /// <returns>The URN of the published image.</returns>
        Task<string> PostImage(LinkedInShare share, string mediaTitle, string mediaAltText, string imagePath, CancellationToken token);

        /// <summary>
        /// Posts an image in LinkedIn.
        /// </summary>
        /// <param name="share">The share.</param>
        /// <param name="mediaTitle">The media title.</param>
        /// <param name="mediaAltText">The alternative text for the media.</param>
        /// <param name="imageStream">The stream with the image data.</param>
        /// <param name="token">A token to cancel the operation.</param>
        /// <returns>The URN of the published image.</returns>
        Task<string> PostImage(LinkedInShare share, string mediaTitle, string mediaAltText, Stream imageStream, CancellationToken token);

        /// <summary>
        /// Posts a video in LinkedIn.
        /// </summary>
        /// <param name="share">The share.</param>
        /// <param name="videoFilePath">The video file path.</param>
        /// <param name="token">A token to cancel the operation.</param>
        /// <returns>The URN of the published image.</returns>
        Task<string> PostVideo(LinkedInShare share, string videoFilePath, CancellationToken token);

        /// <summary>
        /// Posts a video in LinkedIn.
        /// </summary>
        /// <param name="share">The share.</param>
        /// <param name="videoFilePath">The video file path.</param>
        /// <param name="thumbnailFilePath">The thumbnail file path.</param>
        /// <param name="token">A token to cancel the operation.</param>
        /// <returns>The URN of the published image.</returns>
        Task<string> PostVideo(LinkedInShare share, string videoFilePath, string thumbnailFilePath, CancellationToken token);

        /// <summary>
        /// Revokes the registration of the app from LinkedIn.
        /// </summary>
        Task ForgetRegistration();
    }
}
