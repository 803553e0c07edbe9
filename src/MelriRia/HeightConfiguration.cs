using System;
using System.Collections.Generic;

namespace MelriRia {
	/// <summary>A machine's symbol set: the items the reels can show, with their sizes.</summary>
	[Serializable]
	public class HeightConfiguration {
		public List<SymbolDimensions> symbols = new List<SymbolDimensions>();

		private bool hasJackpot = true;

		public SymbolDimensions getSymbolDimensionByItemId(string itemId) {
			return symbols.Find(x => x.itemId == itemId);
		}

		public bool hasItemID(string itemId) {
			return getSymbolDimensionByItemId(itemId) != null;
		}

		/// <summary>The first item of the type; null if the machine has none.</summary>
		public string getDefaultIdentifierForType(OddsData.SYMBOLS type) {
			SymbolDimensions symbol = symbols.Find(x => x.symbolIdentifier == type);
			return symbol == null ? null : symbol.itemId;
		}

		public List<SymbolDimensions> regularSymbols {
			get { return symbols.FindAll(x => x.symbolIdentifier.ToString().StartsWith("NORMAL_")); }
		}

		/// <summary>A machine without a wild item has 1x1 wilds.</summary>
		public SymbolDimensions wildDimensions {
			get { return symbols.Find(x => x.symbolIdentifier == OddsData.SYMBOLS.WILD) ?? new SymbolDimensions { symbolIdentifier = OddsData.SYMBOLS.WILD }; }
		}

		public bool hasTall() {
			return symbols.Exists(x => x.height > 1);
		}

		public void makeSureSizeIsPositive() {
			foreach (SymbolDimensions symbol in symbols) {
				symbol.height = Math.Max(1, symbol.height);
				symbol.width = Math.Max(1, symbol.width);
			}
		}

		/// <summary>Without a jackpot the jackpot items are left out of the list the reels draw from.</summary>
		public void setHasJackpot(bool hasJackpot) {
			this.hasJackpot = hasJackpot;
		}

		/// <summary>The symbol set does not depend on the machine type.</summary>
		public void setMachineType(MachineType machineType) {
		}

		/// <summary>The items the reels can show, by item id.</summary>
		public Dictionary<string, SymbolDimensions> getFullSymbolDimensionList() {
			Dictionary<string, SymbolDimensions> list = new Dictionary<string, SymbolDimensions>();
			foreach (SymbolDimensions symbol in symbols) {
				if (hasJackpot || symbol.symbolIdentifier != OddsData.SYMBOLS.JACKPOT) {
					list[symbol.itemId] = symbol;
				}
			}
			return list;
		}

		/// <summary>The height of each symbol type, indexed by its SYMBOLS value; 1 for types the machine lacks.</summary>
		public int[] getSizesInArray() {
			int[] sizes = new int[Enum.GetValues(typeof(OddsData.SYMBOLS)).Length];
			for (int i = 0; i < sizes.Length; i++) {
				sizes[i] = 1;
			}
			foreach (SymbolDimensions symbol in symbols) {
				sizes[(int)symbol.symbolIdentifier] = Math.Max(sizes[(int)symbol.symbolIdentifier], symbol.height);
			}
			return sizes;
		}
	}
}
