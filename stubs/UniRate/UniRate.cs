// Stand-in for the UniRate rate-my-app prompt: only what the game calls, written from its callers.
// It counts the significant events the game logs, in PlayerPrefs so that the count survives a restart; when an event
// that may prompt brings the count to eventsUntilPrompt, it prompts (OnPromptedForRating) and starts counting again.
// It opens no store page.
using System;
using UnityEngine;

public class UniRate {
	const string EVENT_COUNT_KEY = "UniRateEventCount";

	static UniRate instance;

	// A new run of the game (the engine's reset) finds a new prompt, with no listeners.
	static UniRate() {
		EngineLoop.onQuit += () => instance = null;
	}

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
	public int eventsUntilPrompt = 3;

	public event Action OnPromptedForRating;

	public void LogEvent(bool canPrompt) {
		int count = PlayerPrefs.GetInt(EVENT_COUNT_KEY) + 1;
		bool prompt = canPrompt && count >= eventsUntilPrompt;
		PlayerPrefs.SetInt(EVENT_COUNT_KEY, prompt ? 0 : count);
		PlayerPrefs.Save();
		if (prompt && OnPromptedForRating != null) {
			OnPromptedForRating();
		}
	}
}
