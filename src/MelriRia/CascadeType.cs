/*
 * Three cascade kinds: REGULAR, MATCH_ANY and BURSTING, valued 0 to 2.
 */
namespace MelriRia {
	public enum CascadeType {
		REGULAR,
		MATCH_ANY,
		BURSTING
	}
}
