/// <summary>
/// Win record of type LINE. It holds a long amount that getWinAmount returns unchanged.
/// </summary>
public class LineWin : IWin {

	WIN_TYPE winType;
	long winAmount;

	public LineWin(long winAmount) {
		this.winType = WIN_TYPE.LINE;
		this.winAmount = winAmount;
	}

	public WIN_TYPE getWinType () {
		return this.winType;
	}

	public long getWinAmount () {
		return this.winAmount;
	}
}
