/*
 * The language a LANG id of the strings table names: a SystemLanguage name in any case
 * ("english", "faroese") or a two-letter code as in the sample table ("en", "jp"). Any other id
 * is Unknown.
 */
using System;
using UnityEngine;

public partial class LocalizationManager {

	internal static SystemLanguage StringToLanguageCode(string id) {
		SystemLanguage language;
		if (Enum.TryParse(id, true, out language)) {
			return language;
		}
		switch (id.ToLower()) {
			case "en": return SystemLanguage.English;
			case "fr": return SystemLanguage.French;
			case "de": return SystemLanguage.German;
			case "it": return SystemLanguage.Italian;
			case "es": return SystemLanguage.Spanish;
			case "sv": return SystemLanguage.Swedish;
			case "nl": return SystemLanguage.Dutch;
			case "jp":
			case "ja": return SystemLanguage.Japanese;
			case "ko": return SystemLanguage.Korean;
			case "zh": return SystemLanguage.Chinese;
			default: return SystemLanguage.Unknown;
		}
	}
}
