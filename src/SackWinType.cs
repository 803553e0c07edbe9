/// <summary>
/// The size of a spin's sack win: none, small or big.
/// </summary>
public enum SackWinType {
	NONE,
	SMALL,
	BIG
}
