/// <summary>
/// Sack odds: the chance in percent per spin, the spins that must pass since the last sack, and the prize range as
/// a multiple of the total bet. A new instance has all zero (no sacks) until LoadDefaults or the server fills it.
/// </summary>
public class FlyingSackData {
	public int probability;
	public int minIntervalBetweenSacks;
	public int minWinAmount;
	public int maxWinAmount;
	public int diamond_probability;
	public int diamond_minIntervalBetweenSacks;
	public int diamond_minWinAmount;
	public int diamond_maxWinAmount;

	public void LoadDefaults() {
		probability = 5;
		minIntervalBetweenSacks = 10;
		minWinAmount = 2;
		maxWinAmount = 10;
		diamond_probability = 1;
		diamond_minIntervalBetweenSacks = 30;
		diamond_minWinAmount = 10;
		diamond_maxWinAmount = 50;
	}
}
