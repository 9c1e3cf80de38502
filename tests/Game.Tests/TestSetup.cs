using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine stand-in holds the scene, time and objects statically: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	static class TestSetup
	{
		// Each run keeps its save files in a fresh folder of its own, apart from the program's.
		[ModuleInitializer]
		internal static void UseOwnDataFolder()
		{
			EngineLoop.DataRoot = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		}
	}
}
