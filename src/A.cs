/// <summary>
/// The game's hidden strings, second table: j.vg returns an opaque key made from the number alone (see C).
/// </summary>
public static class A {
	public static readonly Table j = new Table();

	public class Table {
		public string vg(int n) {
			return "a" + n;
		}
	}
}
