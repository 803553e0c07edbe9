/// <summary>The member names are the odds types the server sends.</summary>
public enum OddsType {
	RegularSpinsOdds,
	FreeSpinsOdds,
	OverridingOdds
}
