using MelriRia;

/// <summary>The odds a spin service reads, polled from the server.</summary>
public interface IOddsService {
	void addSideExperienceParser(ISideExperienceOdds sideExperienceOdds);
	void pollOdds(IPlayer player, int lines);
	OddsTypeData getCurrentOdds(SpinCounters spinCounters);
	FlyingSackData getSackOdds();
	string getOddsId();
	void IncrementSpin();
}
