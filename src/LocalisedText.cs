/*
 * Same flow as LocalisedITextComponent, but for a tk2dTextMesh assigned in the inspector. The
 * authored text becomes the English key in Awake. It is shown translated, or as English when the
 * lookup is null or empty. It is translated again on each language change while the component is
 * enabled.
 */
using UnityEngine;

public class LocalisedText : MonoBehaviour, ILocalisedText {

	/// <summary>
	/// Must be assigned before Awake, which reads its text immediately.
	/// </summary>
	public tk2dTextMesh localisedMesh;
	
	private string englishText;

	private ScaledText scale;

	void Awake() {
		englishText = localisedMesh.text;
		
		TranslateText();

		// Optional. SetText rescales only when a ScaledText is present, and Awake's first
		// translation is never scaled.
		scale = this.GetComponent<ScaledText>();
	}

	void OnEnable() {
		MelriRia.ResourceManager.sharedManager.onLanguageChange += HandleOnChangeLanguage;
	}
	
	void HandleOnChangeLanguage (object sender, System.EventArgs e) {
		TranslateText();
	}
	
	void OnDisable() {
		MelriRia.ResourceManager.sharedManager.onLanguageChange -= HandleOnChangeLanguage;
	}
	
	public void SetText(string newEnglishText) {
		englishText = newEnglishText;

		TranslateText();
		if(scale != null) scale.ScaleText();
	}

	/// <summary>
	/// The English key is kept separately, so repeated translations never feed translated text back
	/// in as a key.
	/// </summary>
	private void TranslateText() {
		string translatedText = MelriRia.LocalizationManager.sharedManager.GetTextValue(englishText);
		
		if(string.IsNullOrEmpty(translatedText))
			localisedMesh.text = englishText;
		else
			localisedMesh.text = translatedText;
	}


	//ILocalisedText
	GameObject ILocalisedText.gameObject {
		get { return this.gameObject; }
	}
	
	Transform ILocalisedText.transform {
		get { return this.transform; }
	}
}
