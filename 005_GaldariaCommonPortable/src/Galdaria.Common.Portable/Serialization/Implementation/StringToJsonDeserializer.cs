/*
 * Parses JSON text with Json.NET and converts the parsed token into the requested type Q.
 */
using Galdaria.Common.Portable.Serialization.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Galdaria.Common.Portable.Serialization.Implementation
{
	public class StringToJsonDeserializer : IFromStringDeserializer
	{
		public Q Deserialize<Q>(string qToDeserialize)
		{
			// Only text whose very first character is '[' takes the array branch; text with
			// leading whitespace goes through the general JToken parse instead.
			if (qToDeserialize.StartsWith("["))
			{
				var jArray = JArray.Parse(qToDeserialize);
				return jArray.ToObject<Q>();
			}
			var jToken = JToken.Parse(qToDeserialize);
			return jToken.ToObject<Q>();
		}
	}
}
