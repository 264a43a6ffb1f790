using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Portable.Tests
{
	internal static class TestStorage
	{
		/// <summary>Points the app's local storage (PCLStorage stand-in) at a fresh folder for this test run.</summary>
		[ModuleInitializer]
		internal static void Init()
		{
			// A new Guid folder per run keeps runs from seeing each other's files.
			var root = Path.Combine(Path.GetTempPath(), "portable-tests-" + Guid.NewGuid().ToString("N"));
			System.Environment.SetEnvironmentVariable(PCLStorage.FileSystem.StorageRootVariable, root);
		}
	}
}
