using System.Collections.Generic;

namespace MelriRia {
	/// <summary>
	/// The lobby's pages and the machine tiles on each, in slot order. A page's slots (one per tile, two per tall
	/// tile) must not outnumber the lobby's menu positions (six).
	/// </summary>
	public static class SlotBonanzaLobbyConstants {
		static readonly List<List<SlotBonanzaMachineData>> PAGES = new List<List<SlotBonanzaMachineData>> {
			new List<SlotBonanzaMachineData> {
				new SlotBonanzaMachineData("FruitLines", SlotBonanzaMachineBlockSize.BlockSizeTwo),
				new SlotBonanzaMachineData("GemWays", SlotBonanzaMachineBlockSize.BlockSizeOne),
				new SlotBonanzaMachineData("CardMatch", SlotBonanzaMachineBlockSize.BlockSizeOne),
				new SlotBonanzaMachineData("LuckyBells", SlotBonanzaMachineBlockSize.BlockSizeOne),
				new SlotBonanzaMachineData("ClassicSevens", SlotBonanzaMachineBlockSize.BlockSizeOne)
			},
			new List<SlotBonanzaMachineData> {
				new SlotBonanzaMachineData("a55595", SlotBonanzaMachineBlockSize.BlockSizeOne),
				new SlotBonanzaMachineData("BurstingBlocks", SlotBonanzaMachineBlockSize.BlockSizeOne),
				new SlotBonanzaMachineData("CandyCascade", SlotBonanzaMachineBlockSize.BlockSizeOne),
				new SlotBonanzaMachineData("TileMatchCascade", SlotBonanzaMachineBlockSize.BlockSizeOne),
				new SlotBonanzaMachineData("Solitaire", SlotBonanzaMachineBlockSize.BlockSizeOne)
			}
		};

		public static int GetFirstPage() {
			return 0;
		}

		public static int GetLastPage() {
			return PAGES.Count - 1;
		}

		public static List<SlotBonanzaMachineData> GetMachinesForPage(int page) {
			return PAGES[page];
		}
	}
}
