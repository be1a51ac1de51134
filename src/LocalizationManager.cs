/* sample string xml -
	<ROOT>
	  <LOCALIZATION_SETTINGS>
	    <LANG ID="en" FONT_SCALE="1" />
	    <LANG ID="fr" FONT_SCALE="1" />
	    <LANG ID="it" FONT_SCALE="1" />
	    <LANG ID="de" FONT_SCALE="1" />
	    <LANG ID="es" FONT_SCALE="1" />
	    <LANG ID="jp" FONT_SCALE="1" />
	    <LANG ID="sv" FONT_SCALE="1" />
  	</LOCALIZATION_SETTINGS>
	  <STRING ID="upgradepopup.title">
	    <LANG ID="en" FONT_SIZE="70">OK</LANG>
	    <LANG ID="fr" FONT_SIZE="25">Bof</LANG>
	    <LANG ID="es" FONT_SIZE="70">OK</LANG>
	  </STRING>
	  <STRING ID="upgradepopup.ok">
	    <LANG ID="en" FONT_SIZE="65">French</LANG>
	    <LANG ID="jp" FONT_SIZE="65">Eh?</LANG>
	  </STRING>
	  <STRING ID="upgradepopup.cancel">
	    <LANG ID="en" FONT_SIZE="30">Cancel</LANG>
	    <LANG ID="de" FONT_SIZE="30">Absagen</LANG>
	    <LANG ID="es" FONT_SIZE="25">Cancelar</LANG>
	  </STRING>
	  <STRING ID="upgradepopup.buttontitle">
	    <LANG ID="en" FONT_SIZE="30">English Test</LANG>
	    <LANG ID="de" FONT_SIZE="30">German Test</LANG>
	  </STRING>
	  <STRING ID="upgradepopup.buttonsubtitle">
	    <LANG ID="en" FONT_SIZE="25">Subtitle English</LANG>
	    <LANG ID="de" FONT_SIZE="25">Subtitle German</LANG>
	    <LANG ID="jp" FONT_SIZE="12">Ef</LANG>
	  </STRING>
	  <STRING ID="upgradepopup.text">
	    <LANG ID="en" FONT_SIZE="30">Unlock new levels worth ^ 5.99 by exploring more packs.|Explore more packs.</LANG>
	    <LANG ID="de" FONT_SIZE="25">Mit zusätzlichen Packs warten auf dich völlig neue Level im Wert von ^ 5.99. Entdecke mehr!</LANG>
	    <LANG ID="jp" FONT_SIZE="20">Eh</LANG>
	  </STRING>
	</ROOT>
*/
using UnityEngine;
using System.Collections.Generic;
using DaltaRa.XML;
using Serialization;

public partial class LocalizationManager {

	private const string STRINGS_XML_FILE = "strings";

	public const char LINE_BREAK_CHARACTER_INDICATOR = '|';
	public const char LINE_BREAK_CHARACTER_REPLACEMENT = '\n';

	public const char CURRENCY_COMMA_CHARACTER_INDICATOR = '^';
	public const char CURRENCY_COMMA_CHARACTER_REPLACEMENT = ',';

	private const string REPLACEMENT_VALUE = "#VALUE#";

	private const string VALUE_CHAPTER_NUMBER = "#CHAPTER_NUMBER#";
	private const string VALUE_NUM_SKIPS_AVAILABLE = "#NUM_SKIPS_AVAILABLE#";
	private const string VALUE_AD_WATCH_REWARD_NUM_SKIPS = "#AD_WATCH_REWARD_NUM_SKIPS#";
	private const string VALUE_AD_WATCH_REWARD_NUM_LEVELS = "#AD_WATCH_REWARD_NUM_LEVELS#";

	private Dictionary<string, LocalizationNode> localizedStrings = null; // list of string xml nodes indexed by stringID
	private Dictionary<SystemLanguage, float> languageFontScales = null; // global font scale by language indexed by SystemLanguage
	private Dictionary<SystemLanguage, float> languageLineSpacing = null; // global line spacing (distance between lines) by language indexed by SystemLanguage

	private SystemLanguage currentLanguage;
	private Dictionary<string, string> stringValueMapping;

	public LocalizationManager(SystemLanguage defaultLanguage) {
		currentLanguage = defaultLanguage;

		if (IsFrenchCanadian()) {
			currentLanguage = SystemLanguage.Faroese;
		}

		if (currentLanguage.Equals(SystemLanguage.Korean)) {
			currentLanguage = SystemLanguage.English;
		}
	}

	public SystemLanguage CurrentLanguage {
		get {
			return currentLanguage;
		}
	}

	public void Initialize() {

		TextAsset xmlTextAsset = Resources.Load(STRINGS_XML_FILE) as TextAsset;

		if (xmlTextAsset != null) {
			XMLParser xmlParser = new XMLParser();
			XMLNode rootNode = xmlParser.Parse(xmlTextAsset.text);
			XMLNode settingsNode = rootNode.GetNode("ROOT>0>LOCALIZATION_SETTINGS>0"); // note: grab the first language settings node (should only be one)
			ParseLocalizationSettings(settingsNode);
			XMLNodeList stringNodeList = rootNode.GetNodeList("ROOT>0>STRING");
			ParseLocalizationNodes(stringNodeList); // build localized strings dictionary
		}
		else {
			DebugUtils.LogError("Could not find strings xml file.");
		}
	}

	public void SetCurrentLanguage(SystemLanguage newLang) {
		currentLanguage = newLang;
	}

	private void ParseLocalizationSettings(XMLNode settings) {
		this.languageFontScales = new Dictionary<SystemLanguage, float>(); // reinitialize to empty if we've already loaded data once
		this.languageLineSpacing = new Dictionary<SystemLanguage, float>(); // reinitialize to empty if we've already loaded data once

		if (settings != null) {
			XMLNodeList nodeList = settings.GetNodeList("LANG");

			if (nodeList != null) {
				foreach (XMLNode node in nodeList) {
					string lang = node.GetValue("@ID");
					string fontScaleStr = node.GetValue("@FONT_SCALE");
					string lineSpacingStr = node.GetValue("@LINE_SPACING");
					float scale = 0;
					float lineSpacing = 0;
					bool isScaleParsedOK = float.TryParse(fontScaleStr, out scale);
					bool isLineSpacingParsedOK = float.TryParse(lineSpacingStr, out lineSpacing);

					if (!isScaleParsedOK) {
						scale = 1f; // default font scale is 1.0 -- i.e., no scaling; default to full-size font
						DebugUtils.LogError("Failed to parse a font scale for lang: " + lang);
					}

					if (!isLineSpacingParsedOK) {
						lineSpacing = 1f; // default line spacing is 1.0 -- i.e., no adjust to padding between lines due to font scaling; standard line height
						DebugUtils.LogError("Failed to parse a line spacing for lang: " + lang);
					}

					SystemLanguage langCode = StringToLanguageCode(lang);

					if (!languageFontScales.ContainsKey(langCode)) {
						languageFontScales.Add(langCode, scale);
					}
					else {
						DebugUtils.LogError("Duplicate localization setting found for language: " + langCode.ToString());
					}

					if (!languageLineSpacing.ContainsKey(langCode)) {
						languageLineSpacing.Add(langCode, lineSpacing);
					}
					else {
						DebugUtils.LogError("Duplicate line spacing localization setting found for language: " + langCode.ToString());
					}
				}
			}
		}
	}

	// Creates a new string Dictionary indexed by stringID. Used to keep track of localized
	// string values and their associated language-specific details.
	private void ParseLocalizationNodes(XMLNodeList nodeList) {
		localizedStrings = new Dictionary<string, LocalizationNode>(nodeList.Count);

		foreach (XMLNode node in nodeList) {
			string stringID = node.GetValue("@ID").ToLower(); // pk ID

			if (!localizedStrings.ContainsKey(stringID)) {
				LocalizationNode strNode = new LocalizationNode(currentLanguage, node);
				localizedStrings.Add(stringID, strNode);
			} else {
				DebugUtils.LogError ("Duplicate string id found - " + stringID);
			}
		}
	}

	// Looks up parsed string data in the string/language dictionary and retrieves appropriate font size.
	// Precedence: Per-string font size override for given language as the first choice, followed
	// by a global font scale applied to original font size for a given language, followed by original base font size.
	public int GetFontSizeForStringId(string stringId, int originalFontSize) {
		string useKey = stringId.ToLower();
		int size = originalFontSize;
		bool isSizeSet = false;

		if (localizedStrings.ContainsKey(useKey)) {
			LocalizationNode node = localizedStrings[useKey];
			int perLanguageSize = node.GetFontSizeForLanguage(currentLanguage);

			if (perLanguageSize > -1) {
				size = perLanguageSize;
				isSizeSet = true;
			}
		}

		if (!isSizeSet && languageFontScales.ContainsKey(currentLanguage)) {
			float scale = languageFontScales[currentLanguage];
			size = Mathf.RoundToInt(scale * originalFontSize);
		}

		return size;
	}

	public float GetGlobalLineSpacingForLanguage(SystemLanguage language) {
		float spacing = -1;
		bool spacingValFound = languageLineSpacing.TryGetValue(language, out spacing);

		if (!spacingValFound) {
			// default if no value specified
			spacing = 1f;
		}

		return spacing;
	}

	// Get the text value for a given string ID and language, if it has been specified in the strings xml file. Otherwise, return empty string.
	public string GetTextForStringId(string stringId, string optionalValueReplacement = "") {
		string useKey = stringId.ToLower();
		string locText = string.Empty;

		if (localizedStrings.ContainsKey(useKey)) {
			LocalizationNode node = localizedStrings[useKey];
			locText = node.GetTextForLanguage(currentLanguage);
		}
		else if (useKey != string.Empty) {
			DebugUtils.LogError("Could not find string id: " + useKey);
		}

		updateStringValueSubstitutes(optionalValueReplacement);

		locText = ProcessLocalizedString(locText, stringValueMapping);

		return locText;
	}

	public void updateStringValueSubstitutes(string optionalValueReplacement) {
		stringValueMapping = new Dictionary<string, string>();
		stringValueMapping[VALUE_CHAPTER_NUMBER] = LevelPackDataManager.GetPlayerFacingChapterNumberByChapterPrefix(PlayerDataManager.CurrentChapter.ToString()).ToString();
		stringValueMapping[VALUE_NUM_SKIPS_AVAILABLE] = PlayerDataManager.DataManager.AvailableSkips.ToString();
		stringValueMapping[VALUE_AD_WATCH_REWARD_NUM_SKIPS] = PlayerDataManager.NUM_SKIPS_TO_AWARD_FOR_AD_WATCH.ToString();
		stringValueMapping[VALUE_AD_WATCH_REWARD_NUM_LEVELS] = PlayerDataManager.NUM_LEVELS_UNLOCKED_BY_AD_WATCH.ToString();

		if (optionalValueReplacement != null && optionalValueReplacement.Length > 0) {
			stringValueMapping[REPLACEMENT_VALUE] = optionalValueReplacement;
		}
	}

	public string ProcessLocalizedString( string textToProcess, Dictionary<string, string> valueMapping ) {
		textToProcess = replaceSpecialCharacters(textToProcess);
		textToProcess = insertValuesIntoText(textToProcess, valueMapping);

		return textToProcess;
	}

	public string replaceSpecialCharacters( string textToProcess ) {
		textToProcess = textToProcess.Replace(LINE_BREAK_CHARACTER_INDICATOR, LINE_BREAK_CHARACTER_REPLACEMENT);
		textToProcess = textToProcess.Replace(CURRENCY_COMMA_CHARACTER_INDICATOR, CURRENCY_COMMA_CHARACTER_REPLACEMENT);
		return textToProcess;
	}

	public string insertValuesIntoText( string textToProcess, Dictionary<string, string> valueMapping ) {
		foreach( KeyValuePair<string, string> kvp in valueMapping )
		{
			textToProcess = textToProcess.Replace(kvp.Key, kvp.Value);
		}
		return textToProcess;
	}

	public static bool IsFrenchCanadian() {
		bool result = false;
		bool localeIsCanadian = false;
		string deviceLocale = NativeUtils.GetDeviceLocale();

		if (deviceLocale.ToLower().Equals("fr_CA".ToLower()) || deviceLocale.ToLower().Equals("en_CA".ToLower())) {
			localeIsCanadian = true;
		}


		if (Application.systemLanguage == SystemLanguage.French && localeIsCanadian) {
			result = true;
		}

		return result;
	}
}

public class LocalizationNode {

	private string localizedTxt;
	private int fontSize;

	public LocalizationNode(SystemLanguage lang, XMLNode data) {
		XMLNodeList localizedNodes = data.GetNodeList("LANG");
		SystemLanguage defLang = SystemLanguage.Unknown;
		XMLNode tmpNode = null;
		string defTxt = string.Empty;
		int defaultFontSize = -1;

		for (int i = 0; i < localizedNodes.Count; i++) {
			tmpNode = localizedNodes[i] as XMLNode;
			defLang = LocalizationManager.StringToLanguageCode(tmpNode.GetValue("@ID"));

			if (defLang == lang) {
				localizedTxt = tmpNode["_text"] as string; // retrieve localized text value for this node
				fontSize = TryParseFontSize(tmpNode);
			}
			else if (defLang == SystemLanguage.English) {
				defTxt = tmpNode["_text"] as string;
				defaultFontSize = TryParseFontSize(tmpNode);
			}
		}

		// no localization data was found, use default English if available
		if (string.IsNullOrEmpty(localizedTxt)) {
			localizedTxt = defTxt;
			fontSize = defaultFontSize;
			// by specification, lang="en" is the default for those languages not otherwise defined (If not found, always use the English default)
		}
	}

	private int TryParseFontSize(XMLNode node) {
		int size = -1;
		string sizeStr = node.GetValue("@FONT_SIZE");

		if (!string.IsNullOrEmpty(sizeStr)) {
			int parsedSize = 0;
			bool isOK = int.TryParse(sizeStr, out parsedSize);

			if (isOK) {
				size = parsedSize;
			}
			else {
				DebugUtils.LogError("Failed to convert font size" + node.toJson());
			}
		}

		return size;
	}

	public int GetFontSizeForLanguage(SystemLanguage language) {
		return fontSize;
	}

	public string GetTextForLanguage(SystemLanguage language) {
		string txt = string.Empty;

		txt = localizedTxt;

		return txt;
	}
}
