using System.IO;
using System.IO.Compression;

namespace RALBEREN.CodeData.Defibrillator.Communications.Transfer.Helpers
{
    internal static class CompressionHelper
    {
        /// <summary>
        /// Reads a stream framed by CompressStream: two leading bytes, then raw deflate data. The
        /// result is rewound to the start.
        /// </summary>
        public static MemoryStream DecompressStream(Stream stream)
        {
            // Skips the two header bytes, because DeflateStream cannot parse them and would fail
            // on them.
            stream.ReadByte();
            stream.ReadByte();

            MemoryStream memoryStream = new MemoryStream();

            using (DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Decompress))
            {
                deflateStream.CopyTo(memoryStream);
            }

            memoryStream.Seek(0, SeekOrigin.Begin);
            return memoryStream;
        }

        /// <summary>
        /// Output is two zero bytes followed by the deflate data; the returned stream is left
        /// positioned at its end.
        /// </summary>
        public static MemoryStream CompressStream(Stream stream)
        {
            MemoryStream memoryStream = new MemoryStream();
            memoryStream.WriteByte(0);
            memoryStream.WriteByte(0);

            // Disposing the DeflateStream flushes the final block, so the memory stream is only
            // complete after this block; it is left open for the caller.
            using (DeflateStream deflateStream = new DeflateStream(memoryStream, CompressionMode.Compress, true))
            {
                stream.CopyTo(deflateStream);
            }

            return memoryStream;
        }
    }
}
