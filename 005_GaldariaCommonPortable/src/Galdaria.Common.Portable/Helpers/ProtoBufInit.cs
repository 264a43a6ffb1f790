using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Galdaria.Common.Portable.Helpers
{
	/// <summary>
	/// Prepares protobuf-net's default model once at start, before anything is serialized: licences carry a
	/// DateTimeOffset (ProductLicenseDto, SubscriptionLicenseWrapper), which protobuf-net has no serializer for,
	/// so it is written through a surrogate (UTC ticks and offset minutes); and the contracts with sub-types are
	/// registered first (see ContractsWithSubTypes).
	/// </summary>
	public static class ProtoBufInit
	{
		private static readonly object Lock = new object();
		private static bool _isInitialized;

		public static void Init()
		{
			lock (Lock)
			{
				if (_isInitialized)
					return;
				var model = RuntimeTypeModel.Default;
				model.Add(typeof(DateTimeOffset), false).SetSurrogate(typeof(DateTimeOffsetSurrogate));
				foreach (var type in ContractsWithSubTypes())
				{
					try
					{
						model.Add(type, true);
					}
					catch (InvalidOperationException ex)
					{
						// e.g. a sub-type claimed by two bases: the first registration stands
						Dbg.Write($"ProtoBufInit: {type.FullName}: {ex.Message}");
					}
				}
				_isInitialized = true;
			}
		}

		/// <summary>
		/// The contracts that declare sub-types (ProtoInclude) in every loaded assembly that uses protobuf-net. They are
		/// added before anything is serialized, so that each sub-type knows its base before its serializer is built:
		/// otherwise serializing e.g. a SerializableBrushWithEffect first (it holds an IBrushProvider, its own base)
		/// freezes it before IBrushProvider can claim it as a sub-type.
		/// </summary>
		private static IEnumerable<Type> ContractsWithSubTypes()
		{
			var protobufAssembly = typeof(ProtoIncludeAttribute).Assembly.GetName().Name;
			return AppDomain.CurrentDomain.GetAssemblies()
				.Where(a => a.GetReferencedAssemblies().Any(r => r.Name == protobufAssembly))
				.SelectMany(LoadableTypes)
				.Where(t => t.IsDefined(typeof(ProtoIncludeAttribute), false));
		}

		private static IEnumerable<Type> LoadableTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException ex)
			{
				return ex.Types.Where(t => t != null);
			}
		}

		[ProtoContract]
		public class DateTimeOffsetSurrogate
		{
			[ProtoMember(1)] public long UtcTicks { get; set; }
			[ProtoMember(2)] public short OffsetMinutes { get; set; }

			public static implicit operator DateTimeOffsetSurrogate(DateTimeOffset value)
			{
				return new DateTimeOffsetSurrogate { UtcTicks = value.UtcTicks, OffsetMinutes = (short)value.Offset.TotalMinutes };
			}

			public static implicit operator DateTimeOffset(DateTimeOffsetSurrogate value)
			{
				if (value == null)
					return default(DateTimeOffset);
				var offset = TimeSpan.FromMinutes(value.OffsetMinutes);
				return new DateTimeOffset(value.UtcTicks, TimeSpan.Zero).ToOffset(offset);
			}
		}
	}
}
