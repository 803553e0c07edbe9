using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// The machine's reels, one per column, side by side. Their symbols come from a SymbolsPool, which the machine
	/// also draws its overlay symbols from.
	/// </summary>
	public class ReelSystem : MonoBehaviour {
		/// <summary>Seconds a symbol's stopped effect stays on screen.</summary>
		const float STOPPED_EFFECT_SECONDS = 1f;

		public List<Reel> reelsList = new List<Reel>();
		MachineSettings settings;
		SymbolsPool pool;
		/// <summary>How many of each symbol have stopped in this spin, for their stop sounds.</summary>
		Dictionary<OddsData.SYMBOLS, int> stopCounts = new Dictionary<OddsData.SYMBOLS, int>();

		public static ReelSystem Create(MachineSettings settings, Transform parent) {
			ReelSystem reelSystem = new GameObject("ReelSystem").AddComponent<ReelSystem>();
			reelSystem.transform.parent = parent;
			reelSystem.transform.localPosition = Vector3.zero;
			reelSystem.settings = settings;
			MachineTableDimensions dimensions = settings.MACHINE_TABLE_DIMENSIONS;
			reelSystem.pool = reelSystem.gameObject.AddComponent<SymbolsPool>();
			reelSystem.pool.Construct(settings.MACHINE_TAG, dimensions.numOfColumns * dimensions.numOfRows);
			for (int i = 0; i < dimensions.numOfColumns; i++) {
				reelSystem.reelsList.Add(Reel.Create(reelSystem, settings, i, dimensions.reelLengths[i]));
			}
			return reelSystem;
		}

		public Symbol InstantiateSymbol(string resourceRequestTag) {
			return pool.InstantiateSymbol(resourceRequestTag);
		}

		public void DestroySymbol(GameObject symbolObject) {
			pool.DestroySymbol(symbolObject);
		}

		public bool isSpinning() {
			return reelsList.Exists(reel => reel.isSpinning);
		}

		/// <summary>Shows the symbols at once.</summary>
		public void show(SymbolsArray symbols) {
			ResultSymbolData[][] cells = symbols.getResultSymbolsWithinDimensions();
			for (int i = 0; i < reelsList.Count; i++) {
				reelsList[i].show(cells[i]);
			}
		}

		/// <summary>Spins the reels to the symbols: the first for firstSeconds, each next one nextSeconds longer.</summary>
		public void spin(SymbolsArray symbols, float firstSeconds, float nextSeconds) {
			stopCounts.Clear();
			ResultSymbolData[][] cells = symbols.getResultSymbolsWithinDimensions();
			for (int i = 0; i < reelsList.Count; i++) {
				reelsList[i].spin(cells[i], firstSeconds + i * nextSeconds);
			}
		}

		/// <summary>A stopped reel's symbols that have a stopped effect or sound (the machine's stop definitions) play it;
		/// the nth of a symbol in a spin plays its nth sound.</summary>
		internal void reelStopped(Reel reel) {
			SymbolsStopDefinitions stops = settings.SYMBOL_STOP_DEFINITIONS;
			foreach (Symbol symbol in reel.symbolList) {
				var type = (OddsData.SYMBOLS)symbol.symbolIndex;
				if (stops.SymbolHasStoppedParticle(type)) {
					GameObject effect = stops.GetSymbolParticleEffect(type, settings.MACHINE_TAG);
					Destroy(Instantiate(effect, symbol.transform.position, Quaternion.identity, reel.transform), STOPPED_EFFECT_SECONDS);
				}
				if (stops.SymbolHasStoppedSound(type)) {
					stopCounts[type] = stopCounts.ContainsKey(type) ? stopCounts[type] + 1 : 1;
					SoundManager.sharedManager().playEffect(stops.GetSymbolStoppedSound(type, stopCounts[type], settings.MACHINE_TAG));
				}
			}
		}
	}
}
