namespace MelriRia.Bonuses {
	/// <summary>Sprite names of the bubble game. A regular sprite is regular_bubble + 1..4 + regular_bubble_S.</summary>
	public static class Tags {
		public const string special_bubble_4 = "special_bubble_4";
		public const string special_bubble_5 = "special_bubble_5";
		public const string special_bubble_6 = "special_bubble_6";
		public const string regular_bubble = "regular_bubble";
		public const string regular_bubble_S = "_S";
	}
}
