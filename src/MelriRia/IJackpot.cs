/*
 * Gives a jackpot's type and the amount it pays for a number of matches.
 */
namespace MelriRia {
	public interface IJackpot {
		long getWinAmountByNumOfMatches(int numOfMatches);
		eJackpotType JackpotType { get; }
	}
}
