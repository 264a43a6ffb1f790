/*
 * Reads a stream into a byte array: a MemoryStream gives all its contents through ToArray, and any
 * other stream is copied from its current position.
 */
using System.IO;

namespace Galdaria.Common.Portable.Extensions
{
    public static class StreamExtensions
    {
        public static byte[] ReadAllBytes(this Stream stream)
        {
            if (stream is MemoryStream memoryStream)
                return memoryStream.ToArray();
            using (var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }
    }
}
