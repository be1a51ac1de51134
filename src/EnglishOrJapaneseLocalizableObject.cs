/*
 * Hides its GameObject in Awake when AssociatedLanguage does not suit the system language. ENGLISH
 * objects are hidden on Japanese systems, and JAPANESE objects are hidden on every other system.
 */
using UnityEngine;

public class EnglishOrJapaneseLocalizableObject : MonoBehaviour {


	public EnglishOrJapanese AssociatedLanguage = EnglishOrJapanese.ENGLISH;
	
	void Awake () 
	{
		CheckToShow();
	}

	void Start () {
	
	}
	
	void OnDestroy() 
	{
	
	}

	protected void CheckToShow() 
	{
		SystemLanguage language = ColorZenGameEngine.Instance.GetSystemLanguage();

		bool bShouldHide = false;
		if (language == SystemLanguage.Japanese) {
			if (AssociatedLanguage == EnglishOrJapanese.ENGLISH) {
				bShouldHide = true;
			}
		} else {
			if (AssociatedLanguage == EnglishOrJapanese.JAPANESE) {
				bShouldHide = true;
			}
		}

		if (bShouldHide) {
			this.gameObject.SetActive(false);
		}
	}
}
