/// <summary>
/// Win record of type LEVEL_UP. The constructor takes an int amount and stores it widened to long.
/// </summary>
public class LevelUp : IWin {
	private WIN_TYPE winType;
	private long winAmount;

	public LevelUp(int winAmount) {
		this.winType = WIN_TYPE.LEVEL_UP;
		this.winAmount = winAmount;
	}

	public WIN_TYPE getWinType () {
		return this.winType;
	}

	public long getWinAmount () {
		return this.winAmount;
	}
}
