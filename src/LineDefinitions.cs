/*
 * The constructor takes the table's reel lengths, runs one pass per shift up to the tallest reel,
 * and maps every pattern reel by reel into a cell clamped to that reel's last row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The pay lines of a table type, each a Vector2 (reel, row) per reel. They come from 25 row patterns over 3 rows,
/// moved down one row at a time on taller tables and kept within each reel's length; duplicates are dropped.
/// </summary>
public class LineDefinitions {
	static readonly int[][] PATTERNS = {
		new[] {1, 1, 1, 1, 1}, new[] {0, 0, 0, 0, 0}, new[] {2, 2, 2, 2, 2}, new[] {0, 1, 2, 1, 0}, new[] {2, 1, 0, 1, 2},
		new[] {0, 0, 1, 0, 0}, new[] {2, 2, 1, 2, 2}, new[] {1, 2, 2, 2, 1}, new[] {1, 0, 0, 0, 1}, new[] {1, 0, 1, 0, 1},
		new[] {1, 2, 1, 2, 1}, new[] {0, 1, 0, 1, 0}, new[] {2, 1, 2, 1, 2}, new[] {1, 1, 0, 1, 1}, new[] {1, 1, 2, 1, 1},
		new[] {0, 1, 1, 1, 0}, new[] {2, 1, 1, 1, 2}, new[] {0, 2, 0, 2, 0}, new[] {2, 0, 2, 0, 2}, new[] {1, 0, 2, 0, 1},
		new[] {1, 2, 0, 2, 1}, new[] {0, 0, 2, 0, 0}, new[] {2, 2, 0, 2, 2}, new[] {0, 2, 2, 2, 0}, new[] {2, 0, 0, 0, 2}
	};

	public Vector2[][] lines;

	public LineDefinitions(MelriRia.MachineTableType tableType) {
		int[] reelLengths = getReelLengths(tableType);
		int rows = reelLengths.Max();
		List<Vector2[]> result = new List<Vector2[]>();
		HashSet<string> seen = new HashSet<string>();
		// The shift count is rows minus 2, with at least one pass. For example, 4X5 has 4 rows and
		// makes shifts 0 and 1, and 6X6 makes 0 to 3. 1X3 gives Max(0, -2) = 0, so it makes only
		// shift 0.
		for (int shift = 0; shift <= Math.Max(0, rows - 3); shift++) {
			foreach (int[] pattern in PATTERNS) {
				Vector2[] line = new Vector2[reelLengths.Length];
				for (int reel = 0; reel < reelLengths.Length; reel++) {
					// reel % 5 reuses pattern entries past the fifth reel, so reel 5 of 6X6 takes
					// entry 0. For clamping, on 4X4X4X3X2 reel 4 (length 2) maps row 2 to Min(2,
					// 1) = 1. On 1X3 every cell clamps to row 0.
					int row = Math.Min(pattern[reel % pattern.Length] + shift, reelLengths[reel] - 1);
					line[reel] = new Vector2(reel, row);
				}
				// The joined cell strings act as the key. HashSet.Add returns false on a repeat,
				// so duplicates keep only their first occurrence, and on 1X3 the 25 patterns yield
				// one line.
				if (seen.Add(string.Join(",", line))) {
					result.Add(line);
				}
			}
		}
		lines = result.ToArray();
	}

	static int[] getReelLengths(MelriRia.MachineTableType tableType) {
		switch (tableType) {
			case MelriRia.MachineTableType.TABLE_4X5: return new[] {4, 4, 4, 4, 4};
			case MelriRia.MachineTableType.TABLE_3X3: return new[] {3, 3, 3};
			case MelriRia.MachineTableType.TABLE_1X3: return new[] {1, 1, 1};
			case MelriRia.MachineTableType.TABLE_4X4X4X3X2: return new[] {4, 4, 4, 3, 2};
			case MelriRia.MachineTableType.TABLE_3X4X4X4X3: return new[] {3, 4, 4, 4, 3};
			case MelriRia.MachineTableType.TABLE_6X6: return new[] {6, 6, 6, 6, 6, 6};
			default: return new[] {3, 3, 3, 3, 3};
		}
	}
}
