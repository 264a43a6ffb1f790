/*
 * Provides the one environment object that the common tests run against. A module initializer
 * points file storage at a new temp folder before any test code runs. The static Instance builds
 * the environment over an in-memory dictionary store and registers it as current on first access.
 * Tests then swap in their own licence manager and subscription service through SetStore.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Galdaria.Common.Portable.InAppSubscription;
using Galdaria.Common.Portable.NetworkService.Interfaces;
using Galdaria.Common.Portable.Storage.Implementation;
using Phototastic.Common.Environment;
using Xunit;

// the tests share the one CommonAppEnvironment.Current
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Common.Tests
{
	/// <summary>
	/// The shared environment the collage model reaches through CommonAppEnvironment.Current
	/// (analytics, in-app store), over a fresh storage folder.
	/// </summary>
	internal class TestEnvironment : CommonAppEnvironment
	{
		public static TestEnvironment Instance { get; } = Create();

		public override bool IsAndroid => true;

		private TestEnvironment()
			: base(null, null, Path.DirectorySeparatorChar, new DictionaryBasedStore(new Dictionary<string, object>()), null,
				new DummyNetworkAvailabilityChecker(), null, null, null)
		{
		}

		public void SetStore(ILicenseManagerService licenseManagerService, IInAppStoreSubscriptionService subscriptionService)
		{
			SetInAppStore(licenseManagerService, subscriptionService);
		}

		[ModuleInitializer]
		internal static void InitStorage()
		{
			// A new GUID gives each test run its own empty storage folder, so files left by
			// earlier runs cannot affect results.
			var root = Path.Combine(Path.GetTempPath(), "common-tests-" + Guid.NewGuid().ToString("N"));
			System.Environment.SetEnvironmentVariable(PCLStorage.FileSystem.StorageRootVariable, root);
		}

		private static TestEnvironment Create()
		{
			var environment = new TestEnvironment();
			// Registering before returning makes the first read of Instance also set the current
			// environment.
			SetCurrent(environment);
			return environment;
		}
	}
}
