using System.Collections.Generic;

/// <summary>One set of odds: one OddsData per reel, the sack odds, and how long an overriding set lasts.</summary>
public class OddsTypeData {
	public OddsType Type { get; set; }
	public List<OddsData> Odds { get; set; }
	public int MaxSpinsDuration { get; set; }
	public int CurrentSpinCount { get; set; }
	public FlyingSackData FlyingSackOdds { get; set; }
}
