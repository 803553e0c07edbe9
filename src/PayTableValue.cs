/// <summary>One pay table row of a symbol: values[n] is for n+1 symbols.</summary>
public class PayTableValue {
	public enum PayTableValueType {
		/// <summary>Coins = value times the bet per line.</summary>
		BET_MULTIPLIER,
		/// <summary>Special symbols: free spins (scatter), bonus multiplier (bonus), jackpot halves (jackpot).</summary>
		WIN_AMOUNT,
		/// <summary>values[0] is the shortest winning match-any run; 0 never wins.</summary>
		MIN_MATCH
	}

	public int[] values;
	public PayTableValueType type;

	public PayTableValue(int[] values, PayTableValueType type) {
		this.values = values;
		this.type = type;
	}
}
