/*
 * Holds a flying-sack win: the type is not stored, since getWinType always returns FLYING_SACK,
 * while the amount and sack kind come from the constructor.
 */
using UnityEngine;

public class FlyingSackWin : IWin {
	private SackWinType sackWinType;
	private long winAmount;

	public FlyingSackWin (long winAmount, SackWinType sackWinType) {
		this.sackWinType = sackWinType;
		this.winAmount = winAmount;
	}

	public WIN_TYPE getWinType () {
		return WIN_TYPE.FLYING_SACK;
	}

	public SackWinType getSackWinType () {
		return sackWinType;
	}

	public long getWinAmount () {
		return winAmount;
	}
	
}
