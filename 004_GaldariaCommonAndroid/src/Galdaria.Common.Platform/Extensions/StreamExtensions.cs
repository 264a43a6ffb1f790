/*
 * Reads a whole seekable stream into a byte array, always starting from position zero whatever the
 * current position is.
 */
using System;
using System.IO;

namespace Galdaria.Common.Platform.Extensions
{
	public static class StreamExtensions
	{
		public static byte[] ReadAllBytes(this Stream stream)
		{
			return ToByteArray(stream);
		}

		public static byte[] ToByteArray(this Stream stream)
		{
			stream.Position = 0;
			byte[] buffer = new byte[stream.Length];
			for (int totalBytesCopied = 0; totalBytesCopied < stream.Length;)
			{
				// Read may return fewer bytes than requested, so the loop keeps reading until the
				// buffer is full.
				totalBytesCopied += stream.Read(buffer, totalBytesCopied, Convert.ToInt32(stream.Length) - totalBytesCopied);
			}
			return buffer;
		}
	}
}
