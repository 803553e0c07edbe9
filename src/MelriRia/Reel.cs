using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// One column of the machine: its visible symbols, top row first. While it spins it shows random symbols of the
	/// machine; it lands on its target symbols at its stop time, or at once when stopped.
	/// </summary>
	public class Reel : MonoBehaviour {
		public List<Symbol> symbolList = new List<Symbol>();
		ReelSystem reelSystem;
		MachineSettings settings;
		int reelIndex;
		ResultSymbolData[] target;
		float stopTime;

		public static Reel Create(ReelSystem reelSystem, MachineSettings settings, int reelIndex, int rows) {
			Reel reel = new GameObject("Reel" + reelIndex).AddComponent<Reel>();
			reel.transform.parent = reelSystem.transform;
			reel.reelSystem = reelSystem;
			reel.settings = settings;
			reel.reelIndex = reelIndex;
			for (int row = 0; row < rows; row++) {
				reel.symbolList.Add(reel.newSymbol(row));
			}
			reel.transform.localPosition = new Vector3(reelIndex * reel.symbolList[0].symbol1x1Width, 0, 0);
			return reel;
		}

		Symbol newSymbol(int row) {
			Symbol symbol = reelSystem.InstantiateSymbol(settings.MACHINE_TAG);
			symbol.transform.parent = transform;
			symbol.transform.localPosition = new Vector3(0, -row * symbol.symbol1x1Height, 0);
			return symbol;
		}

		public bool isSpinning {
			get { return target != null; }
		}

		public void spin(ResultSymbolData[] target, float seconds) {
			this.target = target;
			stopTime = Time.time + seconds;
		}

		public void Stop() {
			if (target == null) {
				return;
			}
			show(target);
			target = null;
			reelSystem.reelStopped(this);
		}

		public void show(ResultSymbolData[] symbols) {
			for (int row = 0; row < symbolList.Count; row++) {
				setSymbol(row, settings.HEIGHT_CONFIGURATION.getSymbolDimensionByItemId(symbols[row].itemIdentifier), true);
			}
		}

		void setSymbol(int row, SymbolDimensions dimensions, bool withAnimation) {
			Symbol symbol = symbolList[row];
			if (symbol.animatedSymbol != null) {
				// The animation stays on its object, so that object is not reused.
				Destroy(symbol.gameObject);
				symbol = symbolList[row] = newSymbol(row);
			}
			symbol.setSymbol((int)dimensions.symbolIdentifier, settings.SYMBOL_SPRITES_DEFINITIONS.GetSymbolSpriteNames(dimensions.symbolIdentifier), settings.HEIGHT_CONFIGURATION);
			// The item's own size: setSymbol finds it by the type's name, which not every item id is.
			symbol.setSymbol(dimensions);
			if (withAnimation && AnimatedSymbolFactory.hasSymbolAnimation(symbol.dimensions, settings)) {
				IAnimatedSymbol animation = AnimatedSymbolFactory.addAnimatedSymbolToObject(symbol.gameObject, symbol.dimensions, settings);
				// The factory does not give the animation the tag its sound and prefab load under.
				animation.setResourceRequestString(settings.MACHINE_TAG);
				symbol.setAnimatedSymbol(animation);
			}
		}

		void Update() {
			if (target == null) {
				return;
			}
			if (Time.time >= stopTime) {
				Stop();
				return;
			}
			for (int row = 0; row < symbolList.Count; row++) {
				setSymbol(row, Symbol.getRandomSymbolWithMaxHeight(reelIndex + 1, symbolList.Count, settings.HEIGHT_CONFIGURATION), false);
			}
		}
	}
}
