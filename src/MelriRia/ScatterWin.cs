namespace MelriRia {
	/// <summary>
	/// Scatter win record; it can also carry free-spin changes set after construction.
	/// </summary>
	public class ScatterWin : IWin {

		private WIN_TYPE winType;
		private long winAmount;
		private int additionalFreeSpins;
		private int decreaseFreeSpins;

		public ScatterWin(long winAmount) {
			this.winType = WIN_TYPE.SCATTER;
			this.winAmount = winAmount;
		}

		/// <summary>
		/// A negative stored value is clamped to 0 the first time it is read.
		/// </summary>
		public int AdditionalFreeSpins
		{
			get {
				if (this.additionalFreeSpins < 0)
					this.additionalFreeSpins = 0;
				return this.additionalFreeSpins;
			}

			set {
				this.additionalFreeSpins = value;
			}
		}

		public int DecreaseFreeSpins
		{
			get {
				return this.decreaseFreeSpins;
			} 
			set {
				this.decreaseFreeSpins = value;
			} 
		}

		public WIN_TYPE getWinType () {
			return this.winType;
		}

		/// <summary>
		/// The win amount is the free spins awarded; the additional free spins, clamped at 0 like
		/// their property, are added to it, e.g. 10 spins plus 3 reports 13.
		/// </summary>
		public long getWinAmount () {
			return this.winAmount + this.AdditionalFreeSpins;
		}
	}
}
