/*
 * Static protobuf-net helpers that turn objects into byte arrays and back through a MemoryStream,
 * and build byte-level equality and copying on top of that round trip.
 */
using Galdaria.Common.Portable.Helpers;
using ProtoBuf;
using System.IO;

namespace Galdaria.Common.Portable.Serialization.Implementation
{
	public class Protobuf
	{
		public static Q Deserialize<Q>(byte[] qToDeserialize)
		{
			Q result;
			using (var stream = new MemoryStream(qToDeserialize))
			{
				result = Serializer.Deserialize<Q>(stream);
			}
			return result;
		}

		public static byte[] Serialize(object objectToSerialize)
		{
			using (var stream = new MemoryStream())
			{
				Serializer.Serialize(stream, objectToSerialize);
				return stream.ToArray();
			}
		}

		public static bool ProtoEquals<T>(T o1, T o2) where T : class
		{
			// Pairs that are the same reference or include a null skip serialization and fall to
			// the reference comparison below, so two nulls are equal and a single null is not.
			if (o1 != null && o2 != null && o1 != o2)
			{
				byte[] bytes1 = Serialize(o1);
				byte[] bytes2 = Serialize(o2);
				// Distinct objects count as equal only when their serialized bytes match exactly;
				// a length difference ends the check early.
				if (bytes1.Length != bytes2.Length)
					return false;
				for (var i = 0; i < bytes1.Length && i < bytes2.Length; i++)
					if (bytes1[i] != bytes2[i])
						return false;
				return true;
			}
				
			return o1 == o2;
		}

		public static T ProtoClone<T>(T t)
		{
			// The copy is a new object rebuilt from the serialized bytes of t.
			var serializeObject = Serialize(t);
			return Deserialize<T>(serializeObject);
		}

	}
}
