namespace MelriRia {
	/// <summary>The menu prefab machines use instead of their own GUI prefab (useMenuPrefab).</summary>
	public static class SpinMenu {
		public static readonly string MENU_PREFAB_PATH = "SpinMenu";
	}
}
