namespace MelriRia.Bonuses {
	/// <summary>What BonusResultsGeneratorFactory makes. Each kind takes its own parameters, so callers cast to the kind they asked for.</summary>
	public interface IBonusResultsGenerator {
	}
}
