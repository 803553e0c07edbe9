/// <summary>What the machine asks of its spin service (SpinService, or CascadingSpinService on cascade machines).</summary>
public interface ISpinService {
	int lineNumberScoreFactor { get; set; }
	void setPlayer(MelriRia.IPlayer player);
	ISpinResult spin(int bet, int lines);
	bool hasFollowUpSpin();
	bool isFollowUpSpinScatter();
	int getCurrentFreeSpins();
	ISpinResult addBonusToSpinResult(int bonusScore);
	ISpinResult addFlyingSackToSpinResult(bool didCatchSack, long win);
	void addFreeSpinsToSpinResult(int freeSpins);
	void decreaseFreeSpinsFromSpinResult(int freeSpins);
	MelriRia.ResultSet getResultSet(int columns, int rows);
	void addInitialSideExperienceData(MelriRia.ResultSet result);
}
