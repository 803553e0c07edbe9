using System.Collections.Generic;

/// <summary>The outcome of one spin (or one cascade step), as the services fill it and the machine shows it.</summary>
public interface ISpinResult {
	MelriRia.ResultSet resultSet { get; }
	int bet { get; set; }
	int lines { get; set; }
	bool isFreeSpin { get; set; }
	string odds_id { get; set; }
	/// <summary>Everything paid on this spin: line, special, jackpot, side-experience and, once settled, bonus and sack wins.</summary>
	long winAmount { get; set; }
	long lineWinAmount { get; set; }
	List<LineWinData> lineWinsList { get; }
	bool hasSpecailSymbols { get; set; }
	bool hasScatter { get; set; }
	int freeSpins { get; set; }
	bool hasBonus { get; set; }
	BonusResult bonusResult { get; set; }
	bool hasJackpot { get; set; }
	int jackpotWin { get; set; }
	MelriRia.eJackpotType jackpotType { get; set; }
	long flyingSackWinAmount { get; set; }
	SackWinType sackWinType { get; set; }
	BIG_WIN_TYPE bigWinType { get; set; }
	long sideExperincesWins { get; set; }
	long score { get; set; }
	bool hasLevelUp { get; set; }
	int levelUpAmount { get; set; }
	int lowPayoutThreshold { get; set; }
	int highPayoutThreshold { get; set; }
	/// <summary>The stake taken for this spin: 0 on a free spin.</summary>
	long getReportTotalBetAmount();
}
