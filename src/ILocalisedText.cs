using UnityEngine;

/// <summary>A label whose text is given in English and shown in the loaded language.</summary>
public interface ILocalisedText {
	GameObject gameObject { get; }
	Transform transform { get; }
	void SetText(string englishText);
}
