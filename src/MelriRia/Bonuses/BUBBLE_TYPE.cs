namespace MelriRia.Bonuses {
	/// <summary>
	/// The kinds of bubble. A kind's value is the points its pop scores (BUBBLE_S, _M and _L are the regular sizes).
	/// Bombs and hourglasses leave without scoring, so their values only keep them apart.
	/// </summary>
	public enum BUBBLE_TYPE {
		BOMB = -2,
		FREEZE_TIME = -1,
		BUBBLE_S = 1,
		BUBBLE_M = 2,
		BUBBLE_L = 3,
		GEM = 10
	}
}
