namespace MelriRia {
	/// <summary>Why a stage is opened.</summary>
	public enum StageOpenTriggerType {
		AppStart,
		OpenedFromAnotherStage
	}
}
