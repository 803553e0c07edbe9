/*
 * Builds each symbol's pay rows from the machine settings' pay table data, with every symbol
 * starting on an empty list so lookups never miss a key. Outside free spins, or when
 * useScatterTableData is off, every row of data is kept. Otherwise scatter and bonus rows come
 * only from scatterData and all other rows from data.
 */
using System;
using System.Collections.Generic;
using MelriRia;

/// <summary>
/// A machine's pay table from its PayTableData. The free-spin table takes its scatter and bonus rows from the second
/// (scatter) table when the data says so.
/// </summary>
public class PayTable : IPayTable {
	public Dictionary<OddsData.SYMBOLS, List<PayTableValue>> tableData { get; private set; }
	public int lowPayoutThreshold { get { return 5; } }
	public int highPayoutThreshold { get { return 20; } }

	public PayTable(MachineSettings settings, bool freeSpins) {
		tableData = new Dictionary<OddsData.SYMBOLS, List<PayTableValue>>();
		foreach (OddsData.SYMBOLS symbol in Enum.GetValues(typeof(OddsData.SYMBOLS))) {
			tableData[symbol] = new List<PayTableValue>();
		}
		PayTableData data = settings.payTableData;
		bool scatterTable = freeSpins && data.useScatterTableData;
		foreach (SymbolPayData row in data.data) {
			if (!scatterTable || !isScatterTableSymbol(row.symbolIdentifier)) {
				tableData[row.symbolIdentifier].Add(new PayTableValue(row.pay, row.valueType));
			}
		}
		if (scatterTable) {
			foreach (SymbolPayData row in data.scatterData) {
				if (isScatterTableSymbol(row.symbolIdentifier)) {
					tableData[row.symbolIdentifier].Add(new PayTableValue(row.pay, row.valueType));
				}
			}
		}
	}

	static bool isScatterTableSymbol(OddsData.SYMBOLS symbol) {
		return symbol == OddsData.SYMBOLS.SCATTER || symbol == OddsData.SYMBOLS.BONUS;
	}

	/// <summary>
	/// Uses the symbol's first row of the requested type and returns 0 when there is no such row or
	/// the index is out of range; with values {0,2,5}, index 2 gives 5 and index 3 gives 0.
	/// </summary>
	public long getPayTableValue(OddsData.SYMBOLS symbol, PayTableValue.PayTableValueType type, int index) {
		PayTableValue row = tableData[symbol].Find(x => x.type == type);
		if (row == null || index < 0 || index >= row.values.Length) {
			return 0;
		}
		return row.values[index];
	}
}
