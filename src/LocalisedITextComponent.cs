/*
 * Keeps an ITextComponent's text translated. It remembers the English source text and shows the
 * localised value, falling back to the English when the lookup returns null or empty. It
 * translates again whenever the language changes. The language event is subscribed only while the
 * component is enabled. Awake must run before SetText, because it fetches the text and scaler
 * components.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalisedITextComponent : MonoBehaviour, ILocalisedText {

	/// <summary>
	/// Found by interface, so any component on this object that implements ITextComponent works.
	/// </summary>
	private ITextComponent iTextMesh;
	
	private string englishText;

	private IScaledText scaler;
	
	void Awake() {
		iTextMesh = this.GetComponent(typeof(ITextComponent)) as ITextComponent;
		
		// Captured before TranslateText overwrites the text, so the authored text becomes the
		// lookup key.
		englishText = iTextMesh.text;
		
		TranslateText();
		
		// Fetched after the first translation, so that translation is not scaled here. Only
		// SetText rescales.
		scaler = GetComponent(typeof(IScaledText)) as IScaledText;
		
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
	
	private void TranslateText() {
		string translatedText = MelriRia.LocalizationManager.sharedManager.GetTextValue(englishText);
		if(string.IsNullOrEmpty(translatedText))
			iTextMesh.text = englishText;
		else
			iTextMesh.text = translatedText;	
	}
	
	/// <summary>
	/// Replaces the key and translates it, then rescales only if an IScaledText sits on the same
	/// object.
	/// </summary>
	public void SetText(string newEnglishText) {
		englishText = newEnglishText;
		TranslateText();

		//scale text to fit.
		if (scaler != null)
			scaler.ScaleText ();
	}
	
	//ILocalisedText
	GameObject ILocalisedText.gameObject {
		get { return this.gameObject; }
	}
	
	Transform ILocalisedText.transform {
		get { return this.transform; }
	}
}
