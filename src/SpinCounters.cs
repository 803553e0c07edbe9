/// <summary>
/// Spin counts: all spins, spins between flying sacks, current free spins.
/// </summary>
public class SpinCounters {
	public int NumOfSpins { get; set; }
	public int NumOfSpinsBetweenFlyingSack { get; set; }
	public int CurrentFreeSpins { get; set; }
}
