/*
 * Win record of type JACKPOT that also carries the jackpot tier that paid out.
 */
namespace MelriRia {
	public class JackpotWin : IWin {
		private WIN_TYPE winType;
		private long winAmount;
		private eJackpotType jackpotType;

		/// <summary>
		/// The amount arrives as an int and is stored widened to long.
		/// </summary>
		public JackpotWin(int winAmount, eJackpotType jackpotType) {
			this.winType = WIN_TYPE.JACKPOT;
			this.winAmount = winAmount;
			this.jackpotType = jackpotType;
		}

		public eJackpotType JackpotType {
			get {
				return this.jackpotType;
			}
		}

		public WIN_TYPE getWinType () {
			return this.winType;
		}

		public long getWinAmount () {
			return this.winAmount;
		}
	}
	
}
