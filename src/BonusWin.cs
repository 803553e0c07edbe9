/*
 * Holds a bonus win: the constructor always sets the win type to BONUS and stores the amount,
 * bonus score and multiplier, which the getters return exactly as given.
 */
using UnityEngine;

public class BonusWin : IWin {
	
	private WIN_TYPE m_winType;
	private long m_winAmount;
	
	private int m_bonusScore;
	private int m_bonusMultiplyer;
	
	public BonusWin (long winAmount, int score, int multiplyer) {
		m_winType = WIN_TYPE.BONUS;
		m_winAmount = winAmount;
		m_bonusScore = score;
		m_bonusMultiplyer = multiplyer;
	}
	
	public int getBonusScore () {
		return m_bonusScore;
	}
	
	public int getBonusMultiplyer () {
		return m_bonusMultiplyer;
	}

	public WIN_TYPE getWinType ()
	{
		return m_winType;
	}

	public long getWinAmount ()
	{
		return m_winAmount;
	}
}
