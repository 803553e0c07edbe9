namespace MelriRia {
	/// <summary>A bet label that shows whether the balance covers the bet.</summary>
	public interface ILabelFontChanger {
		void ChangeColorToDisabledBet();
		void RevertColorToEnabledBet();
	}
}
