/*
 * Converts an object graph to a byte array with BinaryFormatter and back. The byte-array
 * Deserialize wraps the data in a MemoryStream and hands it to the stream overload, which casts
 * the result to T.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZallaRen.Analytics.Analyses.AnalysisCache
{
    public static class BinarySerializer
    {
        public static byte[] Serialize(object value)
        {
            using (var stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, value);
                return stream.ToArray();
            }
        }

        public static T Deserialize<T>(byte[] data)
        {
            using (var stream = new MemoryStream(data))
            {
                return Deserialize<T>(stream);
            }
        }

        public static T Deserialize<T>(Stream stream)
        {
            // The cast throws InvalidCastException when the stored object is not a T.
            return (T)new BinaryFormatter().Deserialize(stream);
        }
    }
}
