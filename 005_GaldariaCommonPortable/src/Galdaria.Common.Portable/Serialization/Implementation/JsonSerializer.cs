/*
 * Provides JSON text conversion: JsonSerializer passes writing to a shared JsonToStringSerializer,
 * which calls JsonConvert.SerializeObject, and passes reading to a shared
 * StringToJsonDeserializer.
 */
using Galdaria.Common.Portable.Serialization.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Galdaria.Common.Portable.Serialization.Implementation
{
	public class JsonSerializer : IToStringSerializer, IFromStringDeserializer
	{
		/// <summary>
		/// Neither helper holds any fields, so a single static instance of each serves every
		/// JsonSerializer.
		/// </summary>
		static readonly StringToJsonDeserializer StringToJsonDeserializer = new StringToJsonDeserializer();
		static readonly JsonToStringSerializer JsonToStringSerializer = new JsonToStringSerializer();

		public string Serialize(object objectToSerialize)
		{
			return JsonToStringSerializer.Serialize(objectToSerialize);
		}

		public Q Deserialize<Q>(string qToDeserialize)
		{
			return StringToJsonDeserializer.Deserialize<Q>(qToDeserialize);
		}
	}

	public class JsonToStringSerializer : IToStringSerializer
	{
		public string Serialize(object objectToSerialize)
		{
			return JsonConvert.SerializeObject(objectToSerialize);
		}
	}
}
