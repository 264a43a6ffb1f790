/*
 * Instance form of the protobuf byte conversion behind IBinarySerializer: Serialize writes an
 * object into a MemoryStream and returns its bytes, Deserialize reads a Q back, and ProtoClone
 * chains the two.
 */
using Galdaria.Common.Portable.Serialization.Interfaces;
using ProtoBuf;
using System.IO;

namespace Galdaria.Common.Portable.Serialization.Implementation
{
	public class ProtobufSerializer : IBinarySerializer
	{
		public Q Deserialize<Q>(byte[] qToDeserialize)
		{
			Q result;
			using (var stream = new MemoryStream(qToDeserialize))
			{
				result = Serializer.Deserialize<Q>(stream);
			}
			return result;
		}

		public byte[] Serialize(object objectToSerialize)
		{
			using (var stream = new MemoryStream())
			{
				Serializer.Serialize(stream, objectToSerialize);
				return stream.ToArray();
			}
		}

		public T ProtoClone<T>(T t)
		{
			byte[] serializeObject = Serialize(t);
			return Deserialize<T>(serializeObject);
		}
	}
}
