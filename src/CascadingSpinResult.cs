using System.Reflection;

/// <summary>One step of a cascade sequence: a copy of the step's result, and where the step stands in its sequence.</summary>
public class CascadingSpinResult : SpinResult {
	/// <summary>The step's wins will be removed and another step follows.</summary>
	public bool hasCascade { get; set; }
	/// <summary>No cascade and no free spin follows; winAmount is then the whole sequence's win.</summary>
	public bool isLastInSequence { get; set; }

	public CascadingSpinResult(ISpinResult result) : base(result.resultSet) {
		foreach (PropertyInfo property in typeof(ISpinResult).GetProperties()) {
			if (property.CanWrite) {
				property.SetValue(this, property.GetValue(result));
			}
		}
		lineWinsList.AddRange(result.lineWinsList);
	}
}
