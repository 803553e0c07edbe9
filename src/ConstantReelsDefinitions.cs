/*
 * Supplies the fixed reel strips for a slot machine, chosen by machine tag, and fills in randomly
 * chosen symbols where a strip marks a slot as variable. A caller gets a fresh set of five strips
 * from getConstantReelsDefinitions and then may pass that set to assignVariableSymbols. That
 * method asks getVariableSymbol for one weighted-random pick, which is built from
 * GetVariablesArray and getVariablesProbabilities, and writes it into every marked slot in place.
 * ShouldResetReelAfterSpin is a separate per-tag setting. No state is kept between calls: all
 * fields are static readonly strings, and every strip set is newly built on each call.
 */
using UnityEngine;
using System;

/// <summary>
/// Static lookup tables only; the class holds no instance state, so every member is called through
/// the type.
/// </summary>
public class ConstantReelsDefinitions
{
	const string VariableName = "VARIABLE";

	/// <summary>
	/// Tags are compared by string value with ==, so a caller's tag must match one of these
	/// exactly, including case; an unmatched tag falls through to the error path in
	/// getConstantReelsDefinitions.
	/// </summary>
	private static readonly string MachineTag1 = A.j.vg(55537);
	private static readonly string MachineTag2 = A.j.vg(55572);
	private static readonly string MachineTag3 = A.j.vg(55595);
	private static readonly string MachineTag4 = A.j.vg(55636);
	private static readonly string MachineTag5 = A.j.vg(55669);
	private static readonly string MachineTag6 = A.j.vg(55726);
	private static readonly string MachineTag7 = A.j.vg(55783);

	/// <summary>
	/// Symbol names used as strip entries, and the only values that the variable-symbol pick can
	/// ever write into a strip (Symbol1 through Symbol10).
	/// </summary>
	private static readonly string Symbol1 = A.j.vg(53732);
	private static readonly string Symbol2 = A.j.vg(53749);
	private static readonly string Symbol3 = A.j.vg(53766);
	private static readonly string Symbol4 = A.j.vg(53783);
	private static readonly string Symbol5 = A.j.vg(53800);
	private static readonly string Symbol6 = A.j.vg(53817);
	private static readonly string Symbol7 = A.j.vg(53834);
	private static readonly string Symbol8 = A.j.vg(53851);
	private static readonly string Symbol9 = A.j.vg(55840);
	private static readonly string Symbol10 = A.j.vg(55876);
	private static readonly string Symbol11 = A.j.vg(55857);
	private static readonly string Symbol12 = A.j.vg(48574);
	private static readonly string Symbol13 = A.j.vg(48589);
	/// <summary>
	/// Marker placed in a strip to mean "decided per call"; assignVariableSymbols looks for entries
	/// equal to this value and replaces them, so it must differ from every real symbol name for the
	/// swap to touch only marked slots.
	/// </summary>
	private static readonly string VariableSymbol = A.j.vg(55895);

	/// <summary>
	/// Prefix for the error logged when no tag matches; the tag itself is appended right after it,
	/// so the message should end in a way that reads well before the tag.
	/// </summary>
	private static readonly string InvalidMachineTagMessage = A.j.vg(55912);

	/*
	 * This function returns array of reel arrays for different machineTags.
	 * 
	 */
	public static string[][] getConstantReelsDefinitions(string machineTag)
	{
		// MachineTag1 and MachineTag2 share one strip set, so a change here affects both machines.
		if (machineTag == MachineTag1 || machineTag == MachineTag2)
		{
			// Every branch returns five strips, one per reel, and a new jagged array on each call,
			// so callers may change the result (as assignVariableSymbols does) without affecting
			// later calls.
			return new string[][]
			{
				new string[]{Symbol9,Symbol8,Symbol9,Symbol2,Symbol7,Symbol9,Symbol11,Symbol3,Symbol9,Symbol1,Symbol1,Symbol8,Symbol7,Symbol1,Symbol8,Symbol10,Symbol9,Symbol6,Symbol7,Symbol8,Symbol2,Symbol8,Symbol7,Symbol1,Symbol8,Symbol9,Symbol8,Symbol9,Symbol7,Symbol8,Symbol12,Symbol9,Symbol7,Symbol1,Symbol8,Symbol9,Symbol9,Symbol2,Symbol7,Symbol8,Symbol9,Symbol9,Symbol7,Symbol1,Symbol8,Symbol9,Symbol7,Symbol8,Symbol9,Symbol9,Symbol1,Symbol7,Symbol8,Symbol9,Symbol7,Symbol9,Symbol1,Symbol2,Symbol2,Symbol7,Symbol9,Symbol8,Symbol5,Symbol9,Symbol1,Symbol7,Symbol7,Symbol8,Symbol7,Symbol9,Symbol7,Symbol1,Symbol8,Symbol7,Symbol9,Symbol7,Symbol4,Symbol8,Symbol1,Symbol9,Symbol12,Symbol7,Symbol8,Symbol7
				},
				new string[]{
					Symbol5,Symbol6,Symbol6,Symbol10,Symbol5,Symbol1,Symbol10,Symbol5,Symbol6,Symbol6,Symbol10,Symbol5,Symbol6,Symbol12,Symbol10,Symbol6,Symbol10,Symbol5,Symbol6,Symbol10,Symbol5,Symbol10,Symbol6,Symbol6,Symbol10,Symbol5,Symbol13,Symbol6,Symbol10,Symbol5,Symbol5,Symbol10,Symbol11,Symbol12,Symbol6,Symbol10,Symbol10,Symbol11,Symbol2,Symbol11,Symbol10,Symbol8,Symbol3,Symbol7,Symbol3,Symbol6,Symbol3,Symbol10,Symbol10,Symbol4,Symbol6,Symbol10,Symbol6,Symbol5,Symbol10,Symbol6,Symbol5,Symbol1,Symbol3,Symbol9,Symbol1,Symbol1,Symbol8,Symbol5,Symbol5,Symbol6,Symbol5,Symbol3,Symbol2,Symbol5,Symbol10,Symbol5,Symbol6,Symbol10,Symbol10,Symbol5,Symbol13,Symbol6,Symbol10,Symbol6
				},
				new string[]{
					Symbol4,Symbol10,Symbol4,Symbol10,Symbol11,Symbol11,Symbol4,Symbol11,Symbol10,Symbol9,Symbol13,Symbol4,Symbol11,Symbol4,Symbol4,Symbol8,Symbol11,Symbol11,Symbol4,Symbol11,Symbol4,Symbol11,Symbol8,Symbol9,Symbol12,Symbol11,Symbol4,Symbol9,Symbol4,Symbol11,Symbol10,Symbol4,Symbol10,Symbol11,Symbol4,Symbol4,Symbol13,Symbol10,Symbol4,Symbol11,Symbol10,Symbol10,Symbol11,Symbol4,Symbol9,Symbol10,Symbol11,Symbol3,Symbol10,Symbol12,Symbol11,Symbol10,Symbol4,Symbol11,Symbol10,Symbol4,Symbol10,Symbol9,Symbol4,Symbol11,Symbol10,Symbol5,Symbol9,Symbol10,Symbol11,Symbol4,Symbol9,Symbol9,Symbol10,Symbol7,Symbol1,Symbol3,Symbol10,Symbol1,Symbol1,Symbol10,Symbol2,Symbol13,Symbol10,Symbol11,Symbol6,Symbol10,Symbol9,Symbol4,Symbol8,Symbol6,Symbol12,Symbol8,Symbol10,Symbol11
				},
				new string[]{
					Symbol10,Symbol6,Symbol11,Symbol6,Symbol6,Symbol11,Symbol13,Symbol6,Symbol10,Symbol11,Symbol6,Symbol6,Symbol10,Symbol13,Symbol9,Symbol6,Symbol10,Symbol10,Symbol11,Symbol6,Symbol3,Symbol10,Symbol11,Symbol11,Symbol13,Symbol10,Symbol11,Symbol11,Symbol10,Symbol10,Symbol3,Symbol3,Symbol10,Symbol12,Symbol11,Symbol3,Symbol10,Symbol10,Symbol3,Symbol4,Symbol10,Symbol10,Symbol13,Symbol10,Symbol8,Symbol10,Symbol5,Symbol11,Symbol10,Symbol12,Symbol10,Symbol7,Symbol10,Symbol11,Symbol8,Symbol11,Symbol1,Symbol1,Symbol8,Symbol11,Symbol7,Symbol11,Symbol1,Symbol1,Symbol11,Symbol8,Symbol7,Symbol11,Symbol7,Symbol11,Symbol1,Symbol1,Symbol8,Symbol3,Symbol7,Symbol2,Symbol11,Symbol3,Symbol6,Symbol6
				},
				new string[]{
					Symbol5,Symbol3,Symbol6,Symbol4,Symbol5,Symbol9,Symbol12,Symbol11,Symbol5,Symbol3,Symbol6,Symbol4,Symbol3,Symbol3,Symbol4,Symbol4,Symbol5,Symbol3,Symbol4,Symbol5,Symbol3,Symbol4,Symbol4,Symbol5,Symbol3,Symbol10,Symbol4,Symbol1,Symbol1,Symbol5,Symbol3,Symbol4,Symbol4,Symbol5,Symbol5,Symbol3,Symbol4,Symbol5,Symbol5,Symbol4,Symbol3,Symbol3,Symbol5,Symbol3,Symbol5,Symbol3,Symbol5,Symbol3,Symbol4,Symbol3,Symbol6,Symbol6,Symbol3,Symbol4,Symbol4,Symbol6,Symbol12,Symbol6,Symbol4,Symbol3,Symbol5,Symbol6,Symbol4,Symbol5,Symbol1,Symbol1,Symbol5,Symbol1,Symbol1,Symbol7,Symbol5,Symbol1,Symbol1,Symbol5,Symbol1,Symbol1,Symbol1,Symbol8,Symbol3,Symbol1,Symbol1,Symbol1,Symbol5,Symbol4,Symbol1,Symbol1,Symbol7,Symbol4,Symbol5,Symbol3,Symbol2,Symbol5
				}
			};
		}
		// Only this machine's strips contain VariableSymbol entries, each in one unbroken run per
		// reel; these runs stay as markers until assignVariableSymbols replaces them.
		if (machineTag == MachineTag3)
		{
			// The marked runs sit at different offsets on different reels. Because a single pick
			// replaces them all, one chosen symbol fills a whole run on every reel at once.
			return new string[][]{
				new string[]{Symbol5,Symbol12,Symbol6,Symbol7,Symbol8,Symbol1,Symbol7,Symbol5,Symbol4,Symbol8,Symbol7,Symbol10,Symbol2,Symbol6,Symbol4,Symbol9,Symbol8,Symbol1,Symbol7,Symbol6,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,Symbol9,Symbol12,Symbol8,Symbol7,Symbol6,Symbol10,Symbol1,Symbol5,Symbol3,Symbol8,Symbol7,Symbol3,Symbol9,Symbol6,Symbol8,Symbol2,Symbol7,Symbol6,Symbol2,Symbol7
				},
				new string[]{Symbol7,Symbol8,Symbol13,Symbol7,Symbol5,Symbol2,Symbol7,Symbol9,Symbol1,Symbol6,Symbol3,Symbol5,Symbol9,Symbol5,Symbol4,Symbol7,Symbol9,Symbol1,Symbol7,Symbol5,Symbol2,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,Symbol10,Symbol12,Symbol3,Symbol6,Symbol1,Symbol6,Symbol8,Symbol1,Symbol5,Symbol4,Symbol10,Symbol5,Symbol12,Symbol7,Symbol8,Symbol4,Symbol5
				},
				new string[]{
					Symbol2,Symbol10,Symbol3,Symbol2,Symbol8,Symbol1,Symbol7,Symbol3,Symbol9,Symbol2,Symbol5,Symbol4,Symbol7,Symbol2,Symbol5,Symbol4,Symbol7,Symbol3,Symbol9,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,Symbol2,Symbol5,Symbol3,Symbol7,Symbol2,Symbol5,Symbol1,Symbol5,Symbol4,Symbol6,Symbol13,Symbol7,Symbol3,Symbol6,Symbol12,Symbol9,Symbol3,Symbol7,Symbol6,Symbol4,Symbol5,Symbol9
				},
				new string[]{Symbol6,Symbol2,Symbol7,Symbol4,Symbol9,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,Symbol2,Symbol6,Symbol3,Symbol9,Symbol4,Symbol8,Symbol13,Symbol10,Symbol3,Symbol5,Symbol1,Symbol3,Symbol10,Symbol4,Symbol8,Symbol3,Symbol5,Symbol9,Symbol12,Symbol8,Symbol1,Symbol6,Symbol10,Symbol4,Symbol3,Symbol9,Symbol1,Symbol8,Symbol2
				},
				new string[]{Symbol8,Symbol5,Symbol3,Symbol10,Symbol5,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,VariableSymbol,Symbol2,Symbol6,Symbol1,Symbol9,Symbol10,Symbol12,Symbol4,Symbol9,Symbol10,Symbol5,Symbol2,Symbol3,Symbol8,Symbol1,Symbol7,Symbol5,Symbol2,Symbol8,Symbol6,Symbol3,Symbol8,Symbol13,Symbol6,Symbol4,Symbol9,Symbol2,Symbol8,Symbol3,Symbol2
				}
			};
		}
		// Strips here have long repeated runs of one symbol, such as several Symbol2 or Symbol1 in
		// a row. This is also the only tag for which ShouldResetReelAfterSpin returns false.
		if (machineTag == MachineTag4)
		{
			// Like the other fixed sets, these strips hold no VariableSymbol, so
			// assignVariableSymbols leaves them as they are for this tag.
			return new string[][]
			{
				new string[]{
					Symbol9,Symbol3,Symbol3,Symbol3,Symbol3,Symbol3,Symbol10,Symbol5,Symbol7,Symbol12,Symbol5,Symbol1,Symbol1,Symbol1,Symbol1,Symbol7,Symbol5,Symbol10,Symbol8,Symbol4,Symbol11,Symbol10,Symbol5,Symbol4,Symbol6,Symbol2,Symbol2,Symbol2,Symbol2,Symbol2,Symbol2,Symbol5,Symbol11,Symbol12,Symbol6,Symbol7,Symbol9,Symbol6,Symbol5,Symbol7,Symbol12,Symbol11,Symbol4,Symbol5,Symbol4,Symbol10,Symbol10,Symbol2,Symbol2,Symbol2,Symbol2,Symbol2,Symbol2,Symbol6,Symbol10,Symbol12,Symbol11,Symbol4
				},
				new string[]{Symbol12,Symbol9,Symbol11,Symbol3,Symbol5,Symbol9,Symbol8,Symbol6,Symbol4,Symbol10,Symbol2,Symbol2,Symbol2,Symbol2,Symbol9,Symbol5,Symbol8,Symbol9,Symbol4,Symbol7,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol10,Symbol8,Symbol12,Symbol9,Symbol5,Symbol11,Symbol6,Symbol8,Symbol5,Symbol9,Symbol12,Symbol8,Symbol5,Symbol10,Symbol8,Symbol4,Symbol8,Symbol12,Symbol9,Symbol3,Symbol3,Symbol3,Symbol3,Symbol3,Symbol8,Symbol5,Symbol9,Symbol4
				},
				new string[]{Symbol6,Symbol1,Symbol8,Symbol10,Symbol12,Symbol6,Symbol11,Symbol4,Symbol7,Symbol8,Symbol3,Symbol7,Symbol4,Symbol8,Symbol12,Symbol9,Symbol4,Symbol11,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol7,Symbol8,Symbol4,Symbol2,Symbol2,Symbol2,Symbol2,Symbol8,Symbol4,Symbol11,Symbol7,Symbol12,Symbol8,Symbol8,Symbol5,Symbol6,Symbol9,Symbol3,Symbol8,Symbol7,Symbol4,Symbol3,Symbol3,Symbol3,Symbol3,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol11,Symbol8,Symbol5,Symbol6,Symbol12,Symbol9
				},
				new string[]{Symbol9,Symbol5,Symbol6,Symbol8,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol7,Symbol9,Symbol3,Symbol5,Symbol7,Symbol9,Symbol4,Symbol11,Symbol5,Symbol8,Symbol1,Symbol6,Symbol4,Symbol7,Symbol3,Symbol3,Symbol3,Symbol3,Symbol3,Symbol3,Symbol3,Symbol11,Symbol4,Symbol1,Symbol10,Symbol6,Symbol5,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol9,Symbol7,Symbol2,Symbol6,Symbol7,Symbol5,Symbol9,Symbol8,Symbol4,Symbol6,Symbol2,Symbol2,Symbol2,Symbol2,Symbol9,Symbol4,Symbol6
				},
				new string[]{Symbol4,Symbol9,Symbol5,Symbol6,Symbol4,Symbol9,Symbol10,Symbol5,Symbol1,Symbol8,Symbol11,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol8,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol7,Symbol5,Symbol10,Symbol9,Symbol4,Symbol6,Symbol8,Symbol2,Symbol2,Symbol2,Symbol2,Symbol9,Symbol6,Symbol7,Symbol4,Symbol8,Symbol5,Symbol11,Symbol9,Symbol4,Symbol4,Symbol8,Symbol7,Symbol4,Symbol9,Symbol11,Symbol5,Symbol4,Symbol10,Symbol3,Symbol3,Symbol3,Symbol3,Symbol3
				}
			};
		}
		// The first reel here matches the first reel of MachineTag6 and MachineTag7; those two
		// sets differ from this one mainly by putting Symbol13 in places where this set has other
		// symbols.
		if (machineTag == MachineTag5)
		{
			return new string[][]
			{
				new string[]{Symbol5,Symbol1,Symbol1,Symbol1,Symbol1,Symbol7,Symbol5,Symbol9,Symbol3,Symbol3,Symbol3,Symbol3,Symbol3,Symbol10,Symbol5,Symbol7,Symbol12,Symbol10,Symbol2,Symbol2,Symbol2,Symbol2,Symbol2,Symbol2,Symbol6,Symbol10,Symbol12,Symbol11,Symbol4,Symbol9,Symbol6,Symbol5,Symbol7,Symbol12,Symbol11,Symbol4,Symbol5,Symbol10,Symbol8,Symbol4,Symbol11,Symbol10,Symbol5,Symbol4,Symbol6,Symbol2,Symbol2,Symbol2,Symbol2,Symbol2,Symbol2,Symbol5,Symbol11,Symbol12,Symbol6,Symbol7,Symbol4,Symbol10
				},
				new string[]{
					Symbol2,Symbol2,Symbol2,Symbol2,Symbol9,Symbol5,Symbol8,Symbol12,Symbol9,Symbol11,Symbol13,Symbol5,Symbol9,Symbol8,Symbol6,Symbol4,Symbol10,Symbol8,Symbol12,Symbol9,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol8,Symbol5,Symbol9,Symbol4,Symbol6,Symbol8,Symbol5,Symbol9,Symbol12,Symbol8,Symbol5,Symbol10,Symbol9,Symbol4,Symbol7,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol10,Symbol8,Symbol12,Symbol9,Symbol5,Symbol11,Symbol8,Symbol4
				},
				new string[]{
					Symbol13,Symbol7,Symbol4,Symbol8,Symbol12,Symbol9,Symbol4,Symbol6,Symbol1,Symbol8,Symbol10,Symbol12,Symbol6,Symbol11,Symbol4,Symbol7,Symbol8,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol11,Symbol8,Symbol5,Symbol6,Symbol12,Symbol9,Symbol8,Symbol5,Symbol6,Symbol9,Symbol13,Symbol8,Symbol7,Symbol4,Symbol11,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol7,Symbol8,Symbol4,Symbol2,Symbol2,Symbol2,Symbol2,Symbol8,Symbol4,Symbol11,Symbol7,Symbol12,Symbol8,Symbol13,Symbol13,Symbol13,Symbol13
				},
				new string[]{
					Symbol9,Symbol13,Symbol5,Symbol7,Symbol9,Symbol4,Symbol11,Symbol9,Symbol5,Symbol6,Symbol8,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol7,Symbol5,Symbol9,Symbol8,Symbol4,Symbol6,Symbol2,Symbol2,Symbol2,Symbol2,Symbol9,Symbol4,Symbol6,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol9,Symbol5,Symbol8,Symbol1,Symbol6,Symbol4,Symbol7,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol11,Symbol4,Symbol1,Symbol10,Symbol6,Symbol5,Symbol7,Symbol2,Symbol6,Symbol7
				},
				new string[]{
					Symbol11,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol8,Symbol4,Symbol9,Symbol5,Symbol6,Symbol4,Symbol9,Symbol10,Symbol5,Symbol1,Symbol8,Symbol7,Symbol4,Symbol9,Symbol11,Symbol5,Symbol4,Symbol10,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol6,Symbol7,Symbol4,Symbol8,Symbol5,Symbol11,Symbol9,Symbol4,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol7,Symbol5,Symbol10,Symbol9,Symbol4,Symbol6,Symbol8,Symbol2,Symbol2,Symbol2,Symbol2,Symbol9,Symbol4,Symbol8
				}
			};
		}
		// Compared with MachineTag5, several runs of Symbol2 or Symbol1 on reels two to five are
		// replaced with Symbol13 here, while reel one is unchanged.
		if (machineTag == MachineTag6)
		{
			return new string[][]
			{
				new string[]{Symbol5,Symbol1,Symbol1,Symbol1,Symbol1,Symbol7,Symbol5,Symbol9,Symbol3,Symbol3,Symbol3,Symbol3,Symbol3,Symbol10,Symbol5,Symbol7,Symbol12,Symbol10,Symbol2,Symbol2,Symbol2,Symbol2,Symbol2,Symbol2,Symbol6,Symbol10,Symbol12,Symbol11,Symbol4,Symbol9,Symbol6,Symbol5,Symbol7,Symbol12,Symbol11,Symbol4,Symbol5,Symbol10,Symbol8,Symbol4,Symbol11,Symbol10,Symbol5,Symbol4,Symbol6,Symbol2,Symbol2,Symbol2,Symbol2,Symbol2,Symbol2,Symbol5,Symbol11,Symbol12,Symbol6,Symbol7,Symbol4,Symbol10
				},
				new string[]{Symbol13,Symbol13,Symbol13,Symbol13,Symbol9,Symbol5,Symbol8,Symbol12,Symbol9,Symbol11,Symbol13,Symbol5,Symbol9,Symbol8,Symbol6,Symbol4,Symbol10,Symbol8,Symbol12,Symbol9,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol8,Symbol5,Symbol9,Symbol4,Symbol6,Symbol8,Symbol5,Symbol9,Symbol12,Symbol8,Symbol5,Symbol10,Symbol9,Symbol4,Symbol7,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol10,Symbol8,Symbol12,Symbol9,Symbol5,Symbol11,Symbol8,Symbol4
				},
				new string[]{Symbol13,Symbol7,Symbol4,Symbol8,Symbol12,Symbol9,Symbol4,Symbol6,Symbol1,Symbol8,Symbol10,Symbol12,Symbol6,Symbol11,Symbol4,Symbol7,Symbol8,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol11,Symbol8,Symbol5,Symbol6,Symbol12,Symbol9,Symbol8,Symbol5,Symbol6,Symbol9,Symbol13,Symbol8,Symbol7,Symbol4,Symbol11,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol7,Symbol8,Symbol4,Symbol13,Symbol13,Symbol13,Symbol13,Symbol8,Symbol4,Symbol11,Symbol7,Symbol12,Symbol8,Symbol13,Symbol13,Symbol13,Symbol13
				},
				new string[]{
					Symbol9,Symbol13,Symbol5,Symbol7,Symbol9,Symbol4,Symbol11,Symbol9,Symbol5,Symbol6,Symbol8,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol7,Symbol5,Symbol9,Symbol8,Symbol4,Symbol6,Symbol13,Symbol13,Symbol13,Symbol13,Symbol9,Symbol4,Symbol6,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol9,Symbol5,Symbol8,Symbol1,Symbol6,Symbol4,Symbol7,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol11,Symbol4,Symbol1,Symbol10,Symbol6,Symbol5,Symbol7,Symbol13,Symbol6,Symbol7
				},
				new string[]{
					Symbol11,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol8,Symbol4,Symbol9,Symbol5,Symbol6,Symbol4,Symbol9,Symbol10,Symbol5,Symbol1,Symbol8,Symbol7,Symbol4,Symbol9,Symbol11,Symbol5,Symbol4,Symbol10,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol6,Symbol7,Symbol4,Symbol8,Symbol5,Symbol11,Symbol9,Symbol4,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol1,Symbol7,Symbol5,Symbol10,Symbol9,Symbol4,Symbol6,Symbol8,Symbol13,Symbol13,Symbol13,Symbol13,Symbol9,Symbol4,Symbol8
				}
			};
		}
		// Goes further than MachineTag6: more Symbol1 positions on reels two to five become
		// Symbol13, which gives longer Symbol13 runs. Reel one is still the shared sequence.
		if (machineTag == MachineTag7)
		{
			return new string[][]{
				new string[]{
					Symbol5,Symbol1,Symbol1,Symbol1,Symbol1,Symbol7,Symbol5,Symbol9,Symbol3,Symbol3,Symbol3,Symbol3,Symbol3,Symbol10,Symbol5,Symbol7,Symbol12,Symbol10,Symbol2,Symbol2,Symbol2,Symbol2,Symbol2,Symbol2,Symbol6,Symbol10,Symbol12,Symbol11,Symbol4,Symbol9,Symbol6,Symbol5,Symbol7,Symbol12,Symbol11,Symbol4,Symbol5,Symbol10,Symbol8,Symbol4,Symbol11,Symbol10,Symbol5,Symbol4,Symbol6,Symbol2,Symbol2,Symbol2,Symbol2,Symbol2,Symbol2,Symbol5,Symbol11,Symbol12,Symbol6,Symbol7,Symbol4,Symbol10
				},
				new string[]{
					Symbol13,Symbol13,Symbol13,Symbol13,Symbol9,Symbol5,Symbol8,Symbol12,Symbol9,Symbol11,Symbol13,Symbol5,Symbol9,Symbol8,Symbol6,Symbol4,Symbol10,Symbol8,Symbol12,Symbol9,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol8,Symbol5,Symbol9,Symbol4,Symbol6,Symbol8,Symbol5,Symbol9,Symbol12,Symbol8,Symbol5,Symbol10,Symbol9,Symbol4,Symbol7,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol10,Symbol8,Symbol12,Symbol9,Symbol5,Symbol11,Symbol8,Symbol4
				},
				new string[]{Symbol13,Symbol7,Symbol4,Symbol8,Symbol12,Symbol9,Symbol4,Symbol6,Symbol13,Symbol8,Symbol10,Symbol12,Symbol6,Symbol11,Symbol4,Symbol7,Symbol8,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol11,Symbol8,Symbol5,Symbol6,Symbol12,Symbol9,Symbol8,Symbol5,Symbol6,Symbol9,Symbol13,Symbol8,Symbol7,Symbol4,Symbol11,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol7,Symbol8,Symbol4,Symbol13,Symbol13,Symbol13,Symbol13,Symbol8,Symbol4,Symbol11,Symbol7,Symbol12,Symbol8,Symbol13,Symbol13,Symbol13,Symbol13
				},
				new string[]{
					Symbol9,Symbol13,Symbol5,Symbol7,Symbol9,Symbol4,Symbol11,Symbol9,Symbol5,Symbol6,Symbol8,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol7,Symbol5,Symbol9,Symbol8,Symbol4,Symbol6,Symbol13,Symbol13,Symbol13,Symbol13,Symbol9,Symbol4,Symbol6,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol9,Symbol5,Symbol8,Symbol13,Symbol6,Symbol4,Symbol7,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol11,Symbol4,Symbol13,Symbol10,Symbol6,Symbol5,Symbol7,Symbol13,Symbol6,Symbol7
				},
				new string[]{
					Symbol11,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol8,Symbol4,Symbol9,Symbol5,Symbol6,Symbol4,Symbol9,Symbol10,Symbol5,Symbol13,Symbol8,Symbol7,Symbol4,Symbol9,Symbol11,Symbol5,Symbol4,Symbol10,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol6,Symbol7,Symbol4,Symbol8,Symbol5,Symbol11,Symbol9,Symbol4,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol13,Symbol7,Symbol5,Symbol10,Symbol9,Symbol4,Symbol6,Symbol8,Symbol13,Symbol13,Symbol13,Symbol13,Symbol9,Symbol4,Symbol8
				}
			};
		}
		// Reached only when no tag matched; the unknown tag is logged by the shared log manager
		// before the method gives up.
		MelriRia.LogManager.sharedManager.LogError(InvalidMachineTagMessage + machineTag);
		// Callers must check for null. Passing this null on to assignVariableSymbols with the same
		// unknown tag does no harm, because that method returns before touching the array when the
		// tag has no variable symbols.
		return null;
	}

	/// <summary>
	/// Candidate symbols for the variable slots, index-aligned with getVariablesProbabilities: the
	/// weight at position i belongs to the symbol at position i.
	/// </summary>
	private static string[] GetVariablesArray(string machineTag)
	{
		if (machineTag == MachineTag3)
		{
			// Ten candidates, matching the ten weights below; adding or removing one here needs
			// the same change there, or the pick loop in getVariableSymbol can run past the end of
			// this array.
			return new string[]{Symbol1,Symbol2,Symbol3,Symbol4,Symbol5,Symbol6,Symbol7,Symbol8,Symbol9,Symbol10};
		}
		return null;
	}
		
	/// <summary>
	/// Integer weights rather than percentages: a symbol's chance is its weight divided by the sum
	/// of all weights.
	/// </summary>
	private static int[] getVariablesProbabilities(string machineTag)
	{
		if (machineTag == MachineTag3)
		{
			// Weights sum to 45, so for example Symbol7 through Symbol9 (weight 6 each) are picked
			// with chance 6/45 each and Symbol10 (weight 2) with 2/45.
			return new int[]{3,5,4,4,4,5,6,6,6,2};
		}
		return null;
	}

	/// <summary>
	/// Per-tag setting read by callers; any tag, including an unknown one, gives true unless it is
	/// MachineTag4.
	/// </summary>
	public static bool ShouldResetReelAfterSpin(string machineTag)
	{
		// MachineTag4 is the single exception that keeps its reel state after a spin.
		if (machineTag == MachineTag4)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Changes reelArray in place and returns nothing. The array must come from
	/// getConstantReelsDefinitions for the same tag, because the tag decides both whether a pick
	/// happens and which candidates are used.
	/// </summary>
	public static void assignVariableSymbols(string[][] reelArray, string machineTag)
	{
		// One pick per call, done before the loops, so every marked slot on every reel gets the
		// same symbol. Calling again on an already filled array does nothing, because no markers
		// are left.
		string variableSymbolName = getVariableSymbol(machineTag);

		//since this machine does not have variable symbols
		if (variableSymbolName == null)
			return;

		// Full scan of every reel and every position; unmarked entries are left unchanged.
		for (int i = 0; i < reelArray.Length; i++) 
		{
			for (int j = 0; j < reelArray[i].Length; j++) 
			{
				// Value comparison against the marker string, so only slots built from
				// VariableSymbol match.
				if (reelArray[i][j].Equals(VariableSymbol)) 
				{
					// Writing into the caller's array is what makes the pick visible on the strips
					// that were returned earlier.
					reelArray[i][j] = variableSymbolName;
				}
			}
		}

	}

	/// <summary>
	/// Weighted random choice: a number from 1 to the total weight is drawn, and weights are
	/// subtracted in order until the remainder reaches zero or below, and the symbol at that index
	/// wins.
	/// </summary>
	private static string getVariableSymbol(string machineTag)
	{
		string[] variablesArray = GetVariablesArray(machineTag);
		int[] probabilityArray = getVariablesProbabilities(machineTag);

		// Both tables are null for every tag except MachineTag3, and the null result tells
		// assignVariableSymbols to skip the array.
		if (variablesArray == null || probabilityArray == null)
			return null;

		// Running sum of all weights; for MachineTag3 this is 3+5+4+4+4+5+6+6+6+2 = 45.
		int totalProbability = 0;
		for (int i = 0; i < probabilityArray.Length; i++) 
		{
			totalProbability = totalProbability + probabilityArray [i];
		}

		// With integer arguments, UnityEngine.Random.Range leaves out the upper bound, so adding 1
		// gives a draw from 1 to totalProbability inclusive, here 1 to 45, and every unit of
		// weight has an equal chance.
		int rand = UnityEngine.Random.Range (1, totalProbability+1);

		// Walks the weights in the same order as the candidates. Example: a draw of 10 becomes 7
		// after weight 3, then 2 after weight 5, then -2 after weight 4, so index 2 (Symbol3) is
		// returned.
		for (int i = 0; i < probabilityArray.Length; i++) 
		{
			// Subtracting before the test means a draw exactly equal to the running total is given
			// to the current index; a draw of 45 reaches 0 only at the last weight and returns
			// Symbol10.
			rand -= probabilityArray [i];
			if (rand <= 0)
				return variablesArray [i];
		}

		// Returned only if no subtraction brings the remainder to zero or below, in which case the
		// first candidate is used.
		return variablesArray [0];
	}
}
