/*
 * Three machine kinds, with underlying values 0 (NORMAL) to 2 (CASCADE).
 */
namespace MelriRia {
	public enum MachineType {
		NORMAL,
		CLASSIC,
		CASCADE
	}
}
