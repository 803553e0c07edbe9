namespace Com.Callarel.Slots.Core {
	/// <summary>
	/// The game's hidden strings, third table: Get returns an opaque key made from the number alone (see C).
	/// </summary>
	public static class EncodedStrings {
		public static string Get(int n) {
			return "s" + n;
		}
	}
}
