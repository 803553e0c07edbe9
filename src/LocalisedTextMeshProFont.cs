using UnityEngine;
using TMPro;
using MelriRia;
using System.Collections.Generic;

/// <summary>
/// Localised text mesh pro font. Allow for two configurations of fonts, latin, and CJK.
/// Latin being used for all language except japanese, chinese, and korean
/// CJK being used for the above. This allows us to change fonts and material dynamically
/// depending on the selected language.
/// </summary>
public class LocalisedTextMeshProFont : MonoBehaviour {

	public List<IrregularLanguageTMPFontData> irregularLanguages = new List<IrregularLanguageTMPFontData>(); 

	public TextMeshProFont LatinFont;
	public Material LatinMaterial;
	
	public TextMeshProFont CJKFont;
	public Material CJKMaterial;

	private IScaledText scaler;
	private TextMeshPro textMesh;

	/// <summary>
	/// Finds the components before setting the font, so both must be on this object.
	/// </summary>
	private void Start() {
		scaler = GetComponent(typeof(IScaledText)) as IScaledText;
		textMesh = GetComponent(typeof(TextMeshPro)) as TextMeshPro;
		setCorrectFont();
	}

	private void setCorrectFont()
	{
		// CJK languages use the CJK font; without one, the current font and material stay.
		if(isLanguageCJK()) {
			if(CJKFont != null)
			{
				textMesh.font = CJKFont;

				if(CJKMaterial != null)
					textMesh.fontMaterial = CJKMaterial;
			}
		} else {
			string selectedLanguage = MelriRia.LocalizationManager.sharedManager.LoadedLanguage;
			IrregularLanguageTMPFontData languageData = getDataForLang(selectedLanguage);
			// An irregular-language entry wins over the Latin defaults and sets both font and
			// material, even if they are null.
			if(languageData != null) {
				textMesh.font = languageData.font;
				textMesh.fontMaterial = languageData.material;
			} else {
				if(LatinFont != null)
					textMesh.font = LatinFont;

				if(LatinMaterial != null)
					textMesh.fontMaterial = LatinMaterial;
			}
		}

		
		// Rescale after any font swap, since glyph widths change.
		if (scaler != null)
			scaler.ScaleText();			

	}

	private void HandleOnChangeLanguage (object sender, System.EventArgs e) {
		setCorrectFont();
	}
	
	/// <summary>
	/// Subscribes on enable and unsubscribes on disable to avoid duplicate or dangling handlers.
	/// </summary>
	private void OnEnable() {
		ResourceManager.sharedManager.onLanguageChange += HandleOnChangeLanguage;
	}
	
	private void OnDisable() {
		ResourceManager.sharedManager.onLanguageChange -= HandleOnChangeLanguage;
	}
	
	/// <summary>
	/// Only the exact codes jp, zh and kr (ResourceManager's codes) count; regional codes such as zh-TW do not match.
	/// </summary>
	bool isLanguageCJK () {
		string language = MelriRia.LocalizationManager.sharedManager.LoadedLanguage;
		return language.Equals("jp") || language.Equals("zh") || language.Equals("kr");
	}

	/// Gets the data for lang.
	/// <returns>The data for lang.</returns>
	/// <param name="lang">Lang.</param>
	IrregularLanguageTMPFontData getDataForLang(string lang) {
		// The first entry with a matching code wins.
		foreach(IrregularLanguageTMPFontData data in irregularLanguages) {
			if(lang.Equals(data.langauge))
				return data;
		}

		return null;
	}
}
