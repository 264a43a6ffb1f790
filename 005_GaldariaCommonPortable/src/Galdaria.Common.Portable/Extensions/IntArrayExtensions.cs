/*
 * Copies an int array's raw memory into bytes, four per element, in the platform's byte order.
 */
using System;

namespace Galdaria.Common.Portable.Extensions
{
    public static class IntArrayExtensions
    {
        public static Byte[] ToByteArray(this int[] arr)
        {
            var bytes = new Byte[arr.Length * 4];
            Buffer.BlockCopy(arr, 0, bytes, 0, bytes.Length);
            return bytes;
        }
    }
}
