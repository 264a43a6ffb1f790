namespace Galdaria.Common.Portable.Serialization.Implementation
{
	/// <summary>Protobuf helpers on the objects themselves: state.Serialize(), bytes.Deserialize&lt;T&gt;(), state.ProtoClone(), state.ProtoEquals(other).</summary>
	public static class ProtobufExtensions
	{
		public static byte[] Serialize(this object objectToSerialize)
		{
			return Protobuf.Serialize(objectToSerialize);
		}

		public static T Deserialize<T>(this byte[] bytes)
		{
			return Protobuf.Deserialize<T>(bytes);
		}

		public static T ProtoClone<T>(this T t)
		{
			return Protobuf.ProtoClone(t);
		}

		/// <summary>Equal when both serialize to the same bytes.</summary>
		public static bool ProtoEquals<T>(this T o1, T o2) where T : class
		{
			return Protobuf.ProtoEquals(o1, o2);
		}
	}
}
