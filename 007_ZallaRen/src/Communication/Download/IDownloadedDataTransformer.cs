using System.IO;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// Interface to create a object from the data stream
    /// Different users with different connectors might use the same data stream but construct thedf object differently
    /// </summary>
    public interface IDownloadedDataTransformer<out T>
    {
        /// <summary>
        /// Reads the stream of data and constructs the required object
        /// </summary>
        T Transform(Stream streamOfData);

        /// <summary>
        /// The file type to describe the data on the stream
        /// </summary>
        string MimeType { get; }
    }
}
