/// <summary>The bonus won on a spin: the score of the bonus game, the pay table's multiplier and, once paid, the win.</summary>
public class BonusResult {
	public int bonusScore;
	public int bonusMultiplier;
	public long bonusWin;
}
