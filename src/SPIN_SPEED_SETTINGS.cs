/// <summary>How fast the reels spin: QUICK runs them for half the time.</summary>
public enum SPIN_SPEED_SETTINGS {
	DEFAULT,
	QUICK
}
