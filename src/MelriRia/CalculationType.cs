/*
 * Three calculation kinds: LINES, MATCH_ANY and WAYS, valued 0 to 2.
 */
namespace MelriRia {
	public enum CalculationType {
		LINES,
		MATCH_ANY,
		WAYS
	}
}
