namespace MelriRia {
	/// <summary>A cascade machine's pay table: each step is paid by the machine's table (the free-spin one in free spins).</summary>
	public class CascadingPayTable : PayTable {
		public CascadingPayTable(MachineSettings settings, bool freeSpins) : base(settings, freeSpins) {
		}
	}
}
