/*
 * Protobuf data for collage templates, plus a loader. CollageTemplatesRepo reads a file's bytes,
 * deserializes a CollageTemplateCollection and returns its list. A CollageTemplate wraps a main
 * collage state plus variations and takes its tile count and name from the main state.
 * CollageStateTemplate is a similar wrapper that also records source asset and design file names.
 */
using System.Collections.Generic;
using System.Linq;
using PCLStorage;
using Phototastic.Common.CollageModel.CollageState.Collage;
using ProtoBuf;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Serialization.Implementation;
using Galdaria.Common.Portable.Extensions;

namespace Phototastic.Common.CollageStore.Templates
{
	[ProtoContract]
	public class CollageStateTemplate : ICollageTemplate
	{
		public string Name => CollageState.Name;
		[ProtoMember(1)]
		public CollageState CollageState { get; set; }
		[ProtoMember(2)]
		public string SourceAssetContainerName { get; set; }
		[ProtoMember(3)]
		public string DesignSourceFileName { get; set; }

		/// <summary>
		/// This is not a ProtoMember, so deserialization leaves it as the empty list created here.
		/// </summary>
		public List<CollageState> Variations { get; } = new List<CollageState>();
	}

	public class CollageTemplatesRepo
	{
		/// <summary>
		/// The private constructor means the class is used only through its static loaders.
		/// </summary>
		private CollageTemplatesRepo()
		{
			
		}
 
		public static async Task<List<CollageTemplate>> LoadTemplates(IFile sourceFile)
		{
			// Reads the whole file, then hands the bytes to the synchronous overload for parsing.
			var bytes = await sourceFile.ReadAllBytes().NoSyncBack();
			return LoadTemplates(bytes);
		}

		public static List<CollageTemplate> LoadTemplates(byte[] bytes)
		{
			var templates = new ProtobufSerializer().Deserialize<CollageTemplateCollection>(bytes);
			return templates.Templates;
		}
	}

	[ProtoContract]
	public class CollageTemplateCollection
	{
		[ProtoMember(1)]
		public List<CollageTemplate> Templates { get; set; }
	}

	[ProtoContract]
	public class CollageTemplate : ICollageTemplate
	{
		/// <summary>
		/// Reading this throws if CollageState or its TileStates is null.
		/// </summary>
		public int NumTiles => CollageState.TileStates.Count;

		public string Name => CollageState.Name;

		[ProtoMember(1)]
		public CollageState CollageState { get; set; }

		[ProtoMember(2)]
		public List<CollageState> Variations { get; set; } = new List<CollageState>();

		public IEnumerable<CollageState> All
		{
            // Variations come first and the main state comes last.
            get { return Variations.Concat(new[] {CollageState}); }
		}
	}
}
