using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pribetor.Tests
{
	/// <summary>Global captures the data paths once per process, so one temporary data folder is set before any game class is touched.</summary>
	static class TestSetup
	{
		internal static string DataRoot;

		[ModuleInitializer]
		internal static void Init()
		{
			DataRoot = Path.Combine(Path.GetTempPath(), "pribetor-tests-" + Guid.NewGuid().ToString("N"));
			StandIn.PersistentDataPath = Path.Combine(DataRoot, "persistent");
			StandIn.TemporaryCachePath = Path.Combine(DataRoot, "cache");
		}
	}

	[CollectionDefinition("Game")]
	public class GameCollection { }
}
