using UnityEngine;

/// <summary>
/// A win whose type is always FLYING_SACK.
/// </summary>
public class FlyingSackWin : IWin {
	private SackWinType sackWinType;
	private long winMultiplyer;

	public FlyingSackWin (long winAmount, SackWinType sackWinType) {
		this.sackWinType = sackWinType;
		// The constructor's amount is stored here and returned as it is by getWinAmount.
		this.winMultiplyer = winAmount;
	}

	public WIN_TYPE getWinType () {
		return WIN_TYPE.FLYING_SACK;
	}

	public SackWinType getSackWinType () {
		return sackWinType;
	}

	public long getWinAmount () {
		return winMultiplyer;
	}
	
}
