namespace MelriRia.Bonuses {
	/// <summary>One share of a bonus score, as a bonus game shows it (a chest, a room).</summary>
	public class BonusResultEntry {
		public long EntryValue { get; private set; }

		public BonusResultEntry(long entryValue) {
			EntryValue = entryValue;
		}
	}
}
