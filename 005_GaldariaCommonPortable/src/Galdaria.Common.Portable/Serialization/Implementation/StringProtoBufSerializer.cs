/*
 * Carries protobuf bytes as text by Base64-encoding the output of Protobuf.Serialize and decoding
 * Base64 before Protobuf.Deserialize.
 */
using Galdaria.Common.Portable.Serialization.Interfaces;
using System;

namespace Galdaria.Common.Portable.Serialization.Implementation
{
	// обертка над бинарным проторасширением
	public class StringProtoBufSerializer : IStringSerializer
	{
		public Q Deserialize<Q>(string qToDeserialize)
		{
			// Text that is not valid Base64 throws here, before any protobuf reading starts.
			var bytes = Convert.FromBase64String(qToDeserialize);
			var result = Protobuf.Deserialize<Q>(bytes);
			return result;
		}

		public string Serialize(object objectToSerialize)
		{
			var bytes = Protobuf.Serialize(objectToSerialize);
			var resultString = Convert.ToBase64String(bytes);
			return resultString;
		}

	}
}
