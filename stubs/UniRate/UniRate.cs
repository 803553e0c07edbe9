// Stand-in for the UniRate rate-my-app prompt: only what the game calls, written from its callers.
// It records what the game tells it and never prompts nor opens a store page.
using System;

public class UniRate {
	static UniRate instance;

	// Nothing destroys this stand-in, so it stays false.
	public static bool wasDestroyed;

	public static UniRate Instance {
		get {
			if (instance == null) {
				instance = new UniRate();
			}
			return instance;
		}
	}

	public string cancelButtonLabel;
	public string remindButtonLabel;
	public string rateButtonLabel;
	public string messageTitle;
	public string message;

	// Never raised here.
	public event Action OnPromptedForRating;

	public void LogEvent(bool canPrompt) {
	}
}
