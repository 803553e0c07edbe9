/*
 * Gathers what one spin produced around its ResultSet: bet and lines, each kind of win, special
 * features, big-win and level-up data, and payout thresholds. The caller fills the settable
 * properties. The result set and the win list are fixed at construction, and line and special wins
 * share that list in the order they are added.
 */
using System.Collections.Generic;

public class SpinResult : ISpinResult {
	public MelriRia.ResultSet resultSet { get; private set; }
	public int bet { get; set; }
	public int lines { get; set; }
	public bool isFreeSpin { get; set; }
	public string odds_id { get; set; }
	public long winAmount { get; set; }
	public long lineWinAmount { get; set; }
	public List<LineWinData> lineWinsList { get; private set; }
	public bool hasSpecailSymbols { get; set; }
	public bool hasScatter { get; set; }
	public int freeSpins { get; set; }
	public bool hasBonus { get; set; }
	public BonusResult bonusResult { get; set; }
	public bool hasJackpot { get; set; }
	public int jackpotWin { get; set; }
	public MelriRia.eJackpotType jackpotType { get; set; }
	public long flyingSackWinAmount { get; set; }
	public SackWinType sackWinType { get; set; }
	public BIG_WIN_TYPE bigWinType { get; set; }
	public long sideExperincesWins { get; set; }
	public long score { get; set; }
	public bool hasLevelUp { get; set; }
	public int levelUpAmount { get; set; }
	public int lowPayoutThreshold { get; set; }
	public int highPayoutThreshold { get; set; }

	public SpinResult(MelriRia.ResultSet resultSet) {
		this.resultSet = resultSet;
		lineWinsList = new List<LineWinData>();
	}

	public void addLineWin(LineWinData lineWin) {
		lineWinsList.Add(lineWin);
	}

	/// <summary>Special wins (scatter, bonus, jackpot) are listed with the line wins; their symbol tells them apart.</summary>
	public void addSpecialWin(LineWinData specialWin) {
		lineWinsList.Add(specialWin);
	}

	/// <summary>
	/// A free spin reports 0; otherwise the cost is bet times lines, so a bet of 20 on 25 lines
	/// gives 500, multiplied as long so large products do not wrap.
	/// </summary>
	public long getReportTotalBetAmount() {
		return isFreeSpin ? 0 : (long)bet * lines;
	}
}
