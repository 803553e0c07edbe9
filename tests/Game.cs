using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {

	/// <summary>Each test runs in a fresh engine, with its own PlayerPrefs folder and a fixed random seed.</summary>
	public abstract class GameTest : IDisposable {
		protected readonly string prefsDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

		protected GameTest() {
			Environment.SetEnvironmentVariable("GAME_PREFS_DIR", prefsDir);
			EngineLoop.ThrowExceptions = true;
			EngineLoop.Reset();
			UnityEngine.Random.InitState(7);
		}

		public virtual void Dispose() {
			EngineLoop.Reset();
			if (Directory.Exists(prefsDir)) Directory.Delete(prefsDir, true);
		}
	}
}
