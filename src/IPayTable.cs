using System.Collections.Generic;

public interface IPayTable {
	/// <summary>The rows of each symbol; every symbol type has an entry, empty when it pays nothing.</summary>
	Dictionary<OddsData.SYMBOLS, List<PayTableValue>> tableData { get; }
	/// <summary>values[index] of the symbol's row of that type; 0 without such a row or index.</summary>
	long getPayTableValue(OddsData.SYMBOLS symbol, PayTableValue.PayTableValueType type, int index);
	/// <summary>Line wins up to this many bets paid sound small, up to the high one medium, above it large.</summary>
	int lowPayoutThreshold { get; }
	int highPayoutThreshold { get; }
}
