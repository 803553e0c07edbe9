/*
 * Holds a big win: the constructor always sets the win type to BIG_WIN and stores the amount and
 * big-win category, which the getters return unchanged.
 */
using UnityEngine;

public class BigWin : IWin {
	
	private WIN_TYPE m_winType;
	private long m_winAmount;
	
	private BIG_WIN_TYPE m_bigWinType;
	
	public BigWin (long winAmount, BIG_WIN_TYPE bigWinType) {
		m_winType = WIN_TYPE.BIG_WIN;
		m_winAmount = winAmount;
		m_bigWinType = bigWinType;
	}

	public BIG_WIN_TYPE getBigWinType () {
		return m_bigWinType;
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
