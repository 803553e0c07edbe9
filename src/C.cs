/// <summary>
/// The game's hidden strings. Each number stands for a string that is not written here: R returns an opaque key
/// made from the number alone, the same key every time. The game's data and the server stand-in use these keys.
/// </summary>
public static class C {
	public static string R(int n) {
		return "c" + n;
	}
}
