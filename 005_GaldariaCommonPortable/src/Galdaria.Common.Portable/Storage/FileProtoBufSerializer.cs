/*
 * Saves objects as protobuf files in a PCLStorage folder and loads them back, reading or writing
 * each file's bytes in one piece and converting them through the static Protobuf helpers.
 */
using System;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Serialization.Implementation;
using PCLStorage;

namespace Galdaria.Common.Portable.Storage
{
	public class FileProtoBufSerializer
	{
		public static async Task<Q> Deserialize<Q> (IFolder folder, string fileName)
		{
			var file = await folder.GetFileAsync(fileName).NoSyncBack();
			var result = await Deserialize<Q>(file).NoSyncBack();
			return result;
		}

		private static async Task<Q> Deserialize<Q>(IFile file)
		{
			var bytes = await file.ReadAllBytes().NoSyncBack();
			var result = Protobuf.Deserialize<Q>(bytes);
			return result;
		}

		public static async Task Serialize<Q> (Q qToSerialize, IFolder folder, String fileName)
		{
			// ReplaceExisting overwrites any earlier file of the same name, so each file holds
			// only the latest saved object.
			var file = await folder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting).NoSyncBack();
			var bytes = Protobuf.Serialize(qToSerialize);
			await file.WriteAllBytes(bytes).NoSyncBack();
		}
	}
}
