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
		/// Free spins are added straight onto the coin amount, e.g. 500 coins plus 3 spins reports
		/// 503.
		/// </summary>
		public long getWinAmount () {
			return this.winAmount + this.additionalFreeSpins;
		}
	}
}
