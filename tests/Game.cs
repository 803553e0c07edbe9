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

		/// <summary>A machine's settings as its prefab gives them, beside the resource manager its objects need.</summary>
		protected static MelriRia.MachineSettings Settings(string tag) {
			new GameObject("ResourceManager").AddComponent<ResourceManager>();
			return UnityEngine.Object.Instantiate(Resources.Load<GameObject>(tag + "/Prefab/" + tag)).GetComponent<MelriRia.MachineSettings>();
		}

		public virtual void Dispose() {
			EngineLoop.Reset();
			if (Directory.Exists(prefsDir)) Directory.Delete(prefsDir, true);
		}
	}
}
